/*
 * Exposes the root installation folder by returning the shared Paths.RootFolder value unchanged.
 */
using dalvaLin.DCA.Domain.Commons;
using dalvaLin.DCA.Domain.Features.Resolvers;

namespace dalvaLin.DCA.Application.Features.Resolvers;

public class PathResolver : IPathResolver
{
    public string GetRootInstallationFolder()
    {
        return Paths.RootFolder;
    }
}
