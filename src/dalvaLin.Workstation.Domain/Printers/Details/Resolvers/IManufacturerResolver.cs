/*
 * Maps a manufacturer string to a resolved form and offers a boolean check on a manufacturer
 * string.
 */
namespace dalvaLin.Workstation.Domain.Printers.Details.Resolvers;

public interface IManufacturerResolver
{
    string ResolveManufacturer(string manufacturer);
    bool IsKonicaManufacturer(string manufacturer);
}
