/*
 * Maps raw manufacturer names to short display names. Comparisons are case-insensitive, match the
 * whole string and are checked in order. The input comes back unchanged when no rule matches; for
 * example "HEWLETT-PACKARD" gives "HP" and "Kodak" gives "Alaris". The input must not be null,
 * since Equals is called on it.
 */
namespace dalvaLin.Workstation.Domain.Printers.Details.Resolvers;

public class ManufacturerResolver : IManufacturerResolver
{
    public string ResolveManufacturer(string? manufacturer)
    {
        if (manufacturer.Equals("Hewlett-Packard", StringComparison.OrdinalIgnoreCase))
        {
            return "HP";
        }

        if (IsKonicaManufacturer(manufacturer))
        {
            return "Konica Minolta";
        }

        if (manufacturer.Equals("Lexmark International", StringComparison.OrdinalIgnoreCase))
        {
            return "Lexmark";
        }

        if (manufacturer.Equals("Kodak", StringComparison.OrdinalIgnoreCase))
        {
            return "Alaris";
        }

        if (manufacturer.Equals("OKI DATA CORP", StringComparison.OrdinalIgnoreCase))
        {
            return "OKIDATA";
        }

        return manufacturer!;
    }

    /// <summary>
    /// Matches the whole string, so "Minolta" counts but "Konica Minolta" does not.
    /// </summary>
    public bool IsKonicaManufacturer(string? manufacturer)
    {
        return new[] { "konica", "minolta", "generic", "ip", "bw" }
            .Contains(manufacturer, StringComparer.OrdinalIgnoreCase);
    }
}
