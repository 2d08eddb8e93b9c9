/*
 * Declares one trigger method whose void return leaves callers nothing to await.
 */
namespace dalvaLin.PrinterDataCollector.Application.Features.AddressesToMonitor.Interfaces
{
    public interface IForceMonitorService
    {
        void ForceMonitoringAsync();
    }
}
