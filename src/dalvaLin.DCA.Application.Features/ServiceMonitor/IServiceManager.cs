/*
 * Asynchronously lists Service entries from a configuration section, with cancellation, returning
 * an exception as failure.
 */
using Microsoft.Extensions.Configuration;
using dalvaLin.DCA.Domain.Features.ServiceMonitor;
using dalvaLin.Infra.Results;

namespace dalvaLin.DCA.Application.Features.ServiceMonitor
{
    public interface IServiceManager
    {
        Task<Result<Exception, IList<Service>>> GetServicesAsync(CancellationToken cancellationToken, IConfiguration serviceSettingsSection);
    }
}
