/*
 * Supplies the root installation folder as a plain string, without a Result.
 */
using dalvaLin.Infra.Results;

namespace dalvaLin.DCA.Domain.Features.Resolvers;

public interface IPathResolver
{
    string GetRootInstallationFolder();
}
