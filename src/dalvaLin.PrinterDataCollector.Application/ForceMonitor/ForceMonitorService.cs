/*
 * Runs a forced monitoring pass on demand. Unless a discovery is already running, it runs
 * discovery, reads every stored address to monitor, monitors each printer once and reports
 * progress through SendMonitoringStatusAsync. The shared CancellationTokenSource is checked
 * between steps and before each printer, so a cancellation ends the pass at the next check. Each
 * exit path sends a final status carrying the count reached. Errors are logged rather than
 * returned.
 */
using dalvaLin.PrinterDataCollector.Application.Features.AddressesToMonitor.Interfaces;
using dalvaLin.PrinterDataCollector.Application.Features.Discovery;
using dalvaLin.PrinterDataCollector.Domain.Exceptions.Monitoring;
using dalvaLin.PrinterDataCollector.Domain.Features.AddressesToMonitor;
using dalvaLin.PrinterDataCollector.Domain.Features.SnmpEntries;
using dalvaLin.Sdk.DataCollector;

namespace dalvaLin.PrinterDataCollector.Application.Features.ForceMonitor;

public class ForceMonitorService : IForceMonitorService
{
    private readonly CancellationTokenSource _cancellationTokenSource;
    private readonly IDiscoveryService _discoveryService;
    private readonly IAddressToMonitorService _addressToMonitorService;
    private readonly IAddressToMonitorRepository _addressesToMonitorRepository;
    private readonly IPrinterCommunicationServiceFactory _printerCommunicationServiceFactory;
    private readonly ISnmpEntryRepository _snmpEntryRepository;


    public ForceMonitorService(CancellationTokenSource cancellationTokenSource,
        IDiscoveryService discoveryService,
        IAddressToMonitorService addressToMonitorService,
        IAddressToMonitorRepository addressesToMonitorRepository,
        IPrinterCommunicationServiceFactory printerCommunicationServiceFactory,
        ISnmpEntryRepository snmpEntryRepository)
    {
        _cancellationTokenSource = cancellationTokenSource;
        _discoveryService = discoveryService;
        _addressToMonitorService = addressToMonitorService;
        _addressesToMonitorRepository = addressesToMonitorRepository;
        _printerCommunicationServiceFactory = printerCommunicationServiceFactory;
        _snmpEntryRepository = snmpEntryRepository;
    }

    /// <summary>
    /// Being async void, the method cannot be awaited by callers, and they cannot see its
    /// exceptions; it returns to them at its first incomplete await. Statuses sent are (count,
    /// false, false) for progress, (count, true, false) at the end or on error, and (0, true, true)
    /// when discovery is already running.
    /// </summary>
    public async void ForceMonitoringAsync()
    {
        var printerCounter = 0;
        try
        {
            _cancellationTokenSource.Token.ThrowIfCancellationRequested();

            FensaTra.SDK.Setup.AgentSDK.Log.Information("Starting a new forced monitoring.");

            // When discovery is already in progress, no monitoring happens: the method sends (0,
            // true, true) and returns, and this is the only place the third argument is true.
            if (_discoveryService.IsRunning())
            {
                await DataCollectorSdk.Instance.SendMonitoringStatusAsync(0, true, true);
                return;
            }

            await DataCollectorSdk.Instance.SendMonitoringStatusAsync(printerCounter, false, false);

            _cancellationTokenSource.Token.ThrowIfCancellationRequested();
            // Discovery is waited on synchronously, blocking the thread. A failure is only logged,
            // and monitoring then continues with whatever addresses are stored.
            var discoveryResult = _discoveryService.DoDiscovery(_cancellationTokenSource.Token).GetAwaiter().GetResult();
            if (discoveryResult.IsFailure)
                DisplayErrorMessage(discoveryResult.Failure as torrelio.SharedKernel.Exceptions.BusinessException, "discover printer");
            else
                FensaTra.SDK.Setup.AgentSDK.Log.Information("Printers discovery finished.");

            _cancellationTokenSource.Token.ThrowIfCancellationRequested();
            var addressesToMonitorResult = await _addressesToMonitorRepository.GetAll();

            _cancellationTokenSource.Token.ThrowIfCancellationRequested();

            if (addressesToMonitorResult.IsFailure)
            {
                DisplayErrorMessage(addressesToMonitorResult.Failure as torrelio.SharedKernel.Exceptions.BusinessException, "get addresses to monitor");
            }
            else
            {
                foreach (var item in addressesToMonitorResult.Success)
                {
                    _cancellationTokenSource.Token.ThrowIfCancellationRequested();
                    var printerCommunication = _printerCommunicationServiceFactory.Create(item, _snmpEntryRepository);
                    // Each printer is monitored with a value of 30 as a forced monitoring, which
                    // ignores that interval; only a success with a non-null value advances the
                    // counter.
                    var singlePrinterResult = _addressToMonitorService.DoMonitorSinglePrinter(printerCommunication, _cancellationTokenSource.Token, 30, isForceMonitor: true);
                    // Blocking on .Result monitors the printers one after another. Example: for
                    // three addresses where the second returns success with null, the progress
                    // statuses are 1 and 2, and the final status is (2, true, false).
                    if (singlePrinterResult.Result.IsSuccess)
                    {
                        if(singlePrinterResult.Result.Success != null)
                        {
                            await DataCollectorSdk.Instance.SendMonitoringStatusAsync(++printerCounter, false, false);
                        }
                    }
                    else
                    {
                        DisplayErrorMessage(singlePrinterResult.Result.Failure as torrelio.SharedKernel.Exceptions.BusinessException, "monitoration single printer");
                    }
                }
            }

            await DataCollectorSdk.Instance.SendMonitoringStatusAsync(printerCounter, true, false);
        }
        catch (OperationCanceledException oce)
        {
            // The final status is sent without await here, so logging goes on without waiting for
            // the send.
            DataCollectorSdk.Instance.SendMonitoringStatusAsync(printerCounter, true, false);

            FensaTra.SDK.Setup.AgentSDK.Log.Information("Printers monitor execution cancelled by user, on forced monitoring step.");
            FensaTra.SDK.Setup.AgentSDK.Log.Debug("Exception: " + oce.Message);
        }
        catch (Exception ex)
        {
            DataCollectorSdk.Instance.SendMonitoringStatusAsync(printerCounter, true, false);

            // The original exception is wrapped as the inner exception, so the debug log prints
            // it.
            DisplayErrorMessage(new ForceMonitorException("Failed to perform a forced monitoring", ex), "force monitoring");
        }
        finally
        {
            FensaTra.SDK.Setup.AgentSDK.Log.Information("Forced monitor finished.");
        }
    }

    /// <summary>
    /// The message is a verb phrase completing "trying to". A null exception logs an empty reason
    /// and code, plus "No inner exception".
    /// </summary>
    private void DisplayErrorMessage(torrelio.SharedKernel.Exceptions.BusinessException businessException, string message)
    {
        FensaTra.SDK.Setup.AgentSDK.Log.Error($"An error occurred while trying to {message}. Reason: {businessException?.Message}. Error code: {businessException?.ErrorCode}");

        FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Exception: {(object)businessException?.InnerException ?? "No inner exception"}");
    }
}
