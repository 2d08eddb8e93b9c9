/*
 * Downloads configuration asynchronously; the Result carries an exception on failure or Unit on
 * success.
 */
using dalvaLin.Infra.Results;

namespace dalvaLin.DCA.Application.Features.Configuration
{
    public interface IConfigurationServices
    {
        Task<Result<Exception, Unit>> DownloadConfigurationAsync();
    }
}
