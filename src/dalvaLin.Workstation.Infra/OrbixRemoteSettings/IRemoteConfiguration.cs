/*
 * Contract for asynchronously downloading configuration, with failure reported as an Exception.
 */
using dalvaLin.Infra.Results;

namespace dalvaLin.Workstation.Infra.OrbixRemoteSettings
{
    public interface IRemoteConfiguration
    {
        Task<Result<Exception, Unit>> DownloadConfigurationAsync();
    }
}
