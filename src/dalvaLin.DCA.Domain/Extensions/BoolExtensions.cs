/*
 * Maps true to "enabled" and false to "disabled" for status text.
 */
namespace dalvaLin.DCA.Domain.Extensions;

public static class BoolExtensions
{
    public static string ToStatusString(this bool value)
    {
        return value ? "enabled" : "disabled";
    }
}
