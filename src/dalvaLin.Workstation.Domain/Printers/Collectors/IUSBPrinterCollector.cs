/*
 * Collects USBPrinter data asynchronously with optional cancellation and exposes a synchronous
 * IsRunning check.
 */
namespace dalvaLin.Workstation.Domain.Printers.Collectors;

public interface IUSBPrinterCollector
{
    Task<List<USBPrinter>> CollectDataAsync(CancellationToken cToken = default);
    bool IsRunning();
}
