/*
 * Collects USB printer data on Windows by enumerating PnP entities and loading details for each
 * one while the print queues on its port are paused. Each entity is handled on its own: an
 * exception is logged and the loop goes on to the next entity, so one failing device does not stop
 * the others. The _isRunning flag is static, so IsRunning reflects a collection started by any
 * instance.
 */
using System.Diagnostics.CodeAnalysis;
using torrelio.SharedKernel.Exceptions;
using dalvaLin.Workstation.Application.Spool;
using dalvaLin.Workstation.Domain.Exceptions;
using dalvaLin.Workstation.Domain.Printers;
using dalvaLin.Workstation.Domain.Printers.Details.Loaders;
using dalvaLin.Workstation.Domain.Printers.Collectors;
using dalvaLin.Workstation.Domain.Printers.PnPEntities;
using FensaTra.SDK.Setup;

namespace dalvaLin.Workstation.Application.Features.Collectors;

    [ExcludeFromCodeCoverage]
public class WinUSBPrinterCollector : IUSBPrinterCollector
{
    private readonly IPnPEntitiesEnumerator _pnpEntitiesEnumerator;
    private readonly IUSBPrinterDetailsLoader _usbPrinterDetailsLoader;
    private readonly IPrintQueuePauser _printQueuePauser;
    private static bool _isRunning;


    public WinUSBPrinterCollector(IPnPEntitiesEnumerator pnpEntitiesEnumerator, IUSBPrinterDetailsLoader usbPrinterDetailsLoader, IPrintQueuePauser printQueuePauser)
    {
        _pnpEntitiesEnumerator = pnpEntitiesEnumerator;
        _usbPrinterDetailsLoader = usbPrinterDetailsLoader;
        _printQueuePauser = printQueuePauser;
    }

    /// <summary>
    /// Returns an already completed task; the cancellation token is never consulted.
    /// </summary>
    public Task<List<USBPrinter>> CollectDataAsync(CancellationToken cToken = default)
    {
        _isRunning = true;

        var listPrinter = new List<USBPrinter>();

        var pnpEntities = _pnpEntitiesEnumerator.Enumerate();


        foreach (var pnpEntity in pnpEntities)
        {
            try
            {
                var printer = CollectPrinterData(pnpEntity);
                if (printer != null)
                    listPrinter.Add(printer);

            }
            catch (DiscoveryException ex)
            {
                _isRunning = false;
                AgentSDK.Log.Error(
                    $"Printer discovery failed. Reason: {ex.Message}. Error code: {ex.ErrorCode}.");
            }
            catch (PauseQueueException ex)
            {
                _isRunning = false;
                AgentSDK.Log.Error(
                    $"Failed to manipulate printer queues. Reason: {ex.Message}. Error code: {ex.ErrorCode}");
            }
            catch (Exception ex)
            {
                _isRunning = false;
                // For an exception that is not a BusinessException, the message and error code in
                // this log line come out empty.
                var businessException = ex as BusinessException;
                AgentSDK.Log.Error(
                    $"Failed to capture data printer. Reason: {businessException?.Message}. Error code: {businessException?.ErrorCode}");
                AgentSDK.Log.Debug(
                    $"Exception: {(object?)businessException?.InnerException ?? "No inner exception"}");
            }
        }
        // An empty list is logged once at information level and still returned as a normal result.
        if (listPrinter.Count.Equals(0))
            AgentSDK.Log.Information("No USB devices found on this machine");

        _isRunning = false;
        return Task.FromResult(listPrinter);
    }

    /// <summary>
    /// The pause guard is disposed on every exit: a returned printer, a null, or a throw. A loaded
    /// printer that lacks a manufacturer, model or serial number throws DiscoveryException, which
    /// the loop logs as a discovery failure.
    /// </summary>
    private USBPrinter CollectPrinterData(PnPEntity pnpEntity)
    {
        using (_printQueuePauser.PauseAssociatedQueues(pnpEntity.PortName))
        {
            var printer = _usbPrinterDetailsLoader.LoadPrinterDetails(pnpEntity);
            // Null means the loader skipped the device, and the caller leaves it out of the list.
            if (printer is null)
                return null!;

            if (string.IsNullOrEmpty(printer.Manufacturer)
                || string.IsNullOrEmpty(printer.Model)
                || string.IsNullOrEmpty(printer.SerialNumber))
            {
                throw new DiscoveryException("One or more required fields are missing");
            }
            
            return printer;
        }
    }

    public bool IsRunning()
    {
        return _isRunning;
    }
}
