/*
 * Turns null or empty strings into null; whitespace-only strings pass through unchanged.
 */
namespace dalvaLin.Workstation.Domain.Commons.Extensions;
public static class StringExtensions
{
    public static string AsNullIfEmpty(this string str)
    {
        return string.IsNullOrEmpty(str) ? null : str;
    }
}
