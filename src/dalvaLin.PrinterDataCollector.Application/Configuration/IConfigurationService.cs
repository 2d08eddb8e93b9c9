/*
 * Declares one download step that returns Unit on success or the failing Exception.
 */
using dalvaLin.Infra.Results;

namespace dalvaLin.PrinterDataCollector.Application.Features.Configuration
{
    public interface IConfigurationService
    {
        Task<Result<Exception, Unit>> DownloadConfiguration();
    }
}
