using System;

namespace dalvaLin.DCA.Domain.Extensions;

public static class StringExtensions
{
    public static string GetLeftPartOfUrl(this string url)
    {
        // Null or empty gives an empty string; any other input must be an absolute URI or the Uri
        // constructor throws.
        if (string.IsNullOrEmpty(url)) return string.Empty;
        var validUrl = new Uri(url);
        return validUrl.GetLeftPart(UriPartial.Authority);
    }
}
