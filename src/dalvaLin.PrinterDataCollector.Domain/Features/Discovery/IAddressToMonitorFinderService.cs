/*
 * Contract for a synchronous discovery pass that returns the addresses found and accepts a
 * cancellation token.
 */
using dalvaLin.PrinterDataCollector.Domain.Features.AddressesToMonitor;

namespace dalvaLin.PrinterDataCollector.Domain.Features.Discovery
{
    public interface IAddressToMonitorFinderService
    {
        List<AddressToMonitor> DoSearch(CancellationToken cancellationToken);
    }
}
