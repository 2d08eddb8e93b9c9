/*
 * Declares discovery runs and the registering of Broadcast and Unicast targets; DoDiscovery yields
 * an int, and IsRunning is a plain synchronous check rather than a Result.
 */
using dalvaLin.Infra.Results;
using dalvaLin.PrinterDataCollector.Domain.Features.Discovery;

namespace dalvaLin.PrinterDataCollector.Application.Features.Discovery
{
    public interface IDiscoveryService
    {
        Task<Result<Exception, int>> DoDiscovery(CancellationToken cancellationToken);

        Task<Result<Exception, Broadcast>> AddBroadcastToSearch(Broadcast broadcast);

        Task<Result<Exception, Unicast>> AddUnicastToSearch(Unicast unicast);

        bool IsRunning();
    }
}
