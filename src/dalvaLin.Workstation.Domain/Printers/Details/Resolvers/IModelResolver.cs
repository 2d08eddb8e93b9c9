/*
 * Maps a model string to a resolved model string.
 */
namespace dalvaLin.Workstation.Domain.Printers.Details.Resolvers;

public interface IModelResolver
{
    string ResolveModel(string model);
}
