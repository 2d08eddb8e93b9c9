/*
 * Runs printer monitoring over the stored network addresses and forwards the collected device data
 * through DataCollectorSdk, keeping readings that fail to send so they can be resent later.
 * DoMonitorAllPrinters starts one DoMonitorSinglePrinter per address, each with its own
 * communication service from the factory. A single-printer pass reads the device properties and
 * matches them to a stored printer. It then applies the MonitorService serial, IP and model rules
 * and, when collection is due, loads counters and supplies, sends them and saves the printer.
 * After a round with any success, the private SendReadingsAsync replays stored readings printer by
 * printer under a process-wide semaphore and deletes each reading once it has been sent.
 */
using dalvaLin.Infra.Results;
using dalvaLin.PrinterDataCollector.Application.Features.AddressesToMonitor.Interfaces;
using dalvaLin.PrinterDataCollector.Application.Features.Printers;
using dalvaLin.PrinterDataCollector.Application.Features.Printers.Readings;
using dalvaLin.PrinterDataCollector.Domain.Exceptions.Monitoring;
using dalvaLin.PrinterDataCollector.Domain.Features.AddressesToMonitor;
using dalvaLin.PrinterDataCollector.Domain.Features.Printers;
using dalvaLin.PrinterDataCollector.Domain.Features.Printers.PrinterProperties;
using dalvaLin.PrinterDataCollector.Domain.Features.Printers.PrinterReadings;
using dalvaLin.PrinterDataCollector.Domain.Features.SnmpEntries;
using dalvaLin.PrinterDataCollector.Infra;
using dalvaLin.Workstation.Infra.Helper;
using dalvaLin.PrinterDataCollector.Infra.Settings;
using dalvaLin.Sdk.DataCollector;
using dalvaLin.Sdk.DataCollector.Domain.Payload;
using torrelio.SharedKernel.Exceptions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace dalvaLin.PrinterDataCollector.Application.Features.AddressesToMonitor;

public class AddressToMonitorService : IAddressToMonitorService
{
    /// <summary>
    /// Static, so every instance of the service shares it: only one resend pass can walk the stored
    /// readings at a time, and a pass started by a later round waits for the earlier one to finish.
    /// </summary>
    private static readonly SemaphoreSlim _sendReadingsLock = new(initialCount: 1, maxCount: 1);
    private readonly IAddressToMonitorRepository _addressesToMonitorRepository;
    private readonly IPrinterService _printerService;
    private readonly IPrinterCommunicationServiceFactory _printerCommunicationServiceFactory;
    private readonly ISnmpEntryRepository _snmpEntryRepository;
    private readonly IRemoteLogger _logger;
    private readonly IReadingsService _readingsService;
    private readonly IMonitorService _monitorService;

    public AddressToMonitorService(IAddressToMonitorRepository addressesToMonitorRepository,
        IPrinterService printerService,
        IPrinterCommunicationServiceFactory printerCommunicationServiceFactory,
        ISnmpEntryRepository snmpEntryRepository,
        IRemoteLogger logger,
        IReadingsService readingsService,
        IMonitorService monitorService)
    {
        _addressesToMonitorRepository = addressesToMonitorRepository;
        _printerService = printerService;
        _printerCommunicationServiceFactory = printerCommunicationServiceFactory;
        _snmpEntryRepository = snmpEntryRepository;
        _logger = logger;
        _readingsService = readingsService;
        _monitorService = monitorService;
    }

    public async Task<Result<Exception, AddressToMonitor>> Add(AddressToMonitor address)
    {
        return await _addressesToMonitorRepository.AddAsync(address);
    }

    public async Task<Result<Exception, Unit>> AddRange(List<AddressToMonitor> addressList)
    {
        // An empty list returns success without calling the repository.
        if (addressList?.Count != 0)
        {
            return await _addressesToMonitorRepository.AddRangeAsync(addressList);
        }

        return Unit.Successful;
    }

    public async Task<Result<Exception, IEnumerable<AddressToMonitor>>> GetAll()
    {
        return await _addressesToMonitorRepository.GetAll();
    }

    /// <summary>
    /// Monitors every stored address in parallel and waits up to
    /// MonitorationSettings.MonitorationCompleteInterval seconds; a printer not done by then counts
    /// as an error and finishes on its own. If at least one printer succeeded, it starts a resend
    /// of stored readings, then logs totals and per-printer results.
    /// Any exception, including cancellation, becomes a MonitorAllPrintersException failure.
    /// </summary>
    public async Task<Result<Exception, Unit>> DoMonitorAllPrinters(CancellationToken cancellationToken, int intervalCollectInformation = 30)
    {
        try
        {
            var addressesToMonitorResult = await _addressesToMonitorRepository.GetAll();
            // Checked once the address list is loaded, so a cancelled run stops before any printer
            // is contacted; the OperationCanceledException lands in the catch below.
            cancellationToken.ThrowIfCancellationRequested();
            if (addressesToMonitorResult.IsFailure) return addressesToMonitorResult.Failure;

            // Each element is a Task run on the thread pool, so a printer that is slow to answer
            // holds up neither the others nor the wait below. ToList makes sure every monitoring
            // task has started before the wait below.
            var monitorTasksResultList = addressesToMonitorResult.Success
                .Select(addressToMonitor => Task.Run(async () =>
                {
                    return await DoMonitorSinglePrinter(
                        printerCommunicationService: _printerCommunicationServiceFactory
                            .Create(addressToMonitor,
                            _snmpEntryRepository),
                        cancellationToken,
                        intervalCollectInformation,
                        isForcedMonitoring: false);
                }))
                .ToList();

            // The setting is in seconds; a value of 120 caps the wait below at 120000 ms.
            int totalTimeoutMiliSeconds = MonitorationSettings.MonitorationCompleteInterval * 1000;
            // The boolean that WaitAll returns on timeout is not used; unfinished tasks are found
            // by IsCompleted below instead. A cancelled token makes WaitAll throw
            // OperationCanceledException, which the catch turns into a failure result.
            Task.WaitAll(monitorTasksResultList.ToArray(), totalTimeoutMiliSeconds, cancellationToken);

            // IsCompleted is tested first, so Result is read only on finished tasks and never
            // blocks. A printer turned away by a filter, or one whose collection is not due,
            // returns a successful result and is counted here.
            int totalAddressesMonitoredWithSuccess = monitorTasksResultList
                .Where(r => r.IsCompleted && r.Result.IsSuccess)
                .Count();

            // This test is the exact negation of the success test, so the two counts always add up
            // to the number of tasks: 10 addresses with 7 successes, 2 failures and 1 still
            // running give 7 and 3.
            int totalAddressesMonitoredWithError = monitorTasksResultList
                .Where(r => !r.IsCompleted || r.Result.IsFailure)
                .Count();

            if (totalAddressesMonitoredWithSuccess > 0)
            {
                // The returned task is not awaited, so totals and per-printer results are logged
                // while stored readings may still be going out.
                SendReadingsAsync();
            }

            _logger.Log($"Total addresses monitored: {addressesToMonitorResult.Success.Count()}. " +
                $"Of these, with success: {totalAddressesMonitoredWithSuccess}, " +
                $"and with error: {totalAddressesMonitoredWithError}", LogLevel.Information);

            // Per-printer results are logged in parallel, so their log lines can appear in any
            // order; a cancellation thrown inside reaches the catch wrapped in an
            // AggregateException.
            System.Threading.Tasks.Parallel.ForEach(monitorTasksResultList, (monitorResult) =>
            {
                cancellationToken.ThrowIfCancellationRequested();
                if (!monitorResult.IsCompleted)
                {
                    _logger.Log("Monitoring did not complete within the configured interval", LogLevel.Error);
                    return;
                }
                if (monitorResult.Result.IsFailure)
                {
                    DisplayErrorMessage(monitorResult.Result.Failure as BusinessException, "monitor all found printers");
                    return;
                }
                string monitoringResultSerialized = JsonHelper.Serialize(monitorResult.Result.Success);
                // A null Success marks a printer that a serial, IP or model rule turned away, so
                // the serialized text null is replaced with a readable note.
                _logger.Log("Monitoring result: " + (monitoringResultSerialized is not "null" ? monitoringResultSerialized : "Printer not monitored due to filters applied"), LogLevel.Verbose);
                return;
            });

            return Unit.Successful;
        }
        catch (Exception ex)
        {
            return new MonitorAllPrintersException("Something went wrong while monitoring all printers", ex);
        }
    }

    private async Task SendReadingsAsync()
    {
        // The printer list is requested before the lock is taken, so the resend works on the
        // printers stored at that moment; reading Result blocks until the list has loaded.
        var getallResult = _printerService.GetAll();
       
        if (getallResult.Result.IsSuccess)
        {
            try
            {
                await _sendReadingsLock.WaitAsync();

                IEnumerable<Printer> printersList = getallResult.Result!.Success;
                // Printers are handled one after another while the lock is held; a failed send
                // stops only that printer's remaining readings, and the loop moves on to the next
                // printer.
                foreach (Printer printer in printersList)
                {
                    await SendReadingsAsync(printer);
                }
            }           
            finally
            {
                _sendReadingsLock.Release();
            }                    
        }           
    }

    public async Task<Result<Exception, Printer>> DoMonitorSinglePrinter(
            IPrinterCommunicationService printerCommunicationService,
            CancellationToken cancellationToken,
            int intervalCollectInformation = 30,
            bool isForcedMonitoring = false)
    {
        try
        {
            var printerPropertiesResult = await printerCommunicationService.GetPrinterProperties();
            cancellationToken.ThrowIfCancellationRequested();
            if (printerPropertiesResult.IsFailure) return printerPropertiesResult.Failure;

            // Matches the properties reported by the device to a stored printer record, whose
            // address can differ from the one the device answered on.
            var printerResult = await _printerService.GetPrinter(printerPropertiesResult.Success);
            if (printerResult.IsFailure) return printerResult.Failure;
            var printer = printerResult.Success;

            // The device now answers on a different address from the stored printer: the address
            // entry kept under the old name is renamed to the new one, and the printer takes the
            // new name before the IP rule below checks it.
            if (printer.AddressName != printerPropertiesResult.Success.AddressName)
            {
                var addressToMonitor = _addressesToMonitorRepository.GetByAddressName(printer.AddressName).Result;
                if (addressToMonitor.Success is not null)
                {
                    addressToMonitor.Success.AddressName = printerPropertiesResult.Success.AddressName;
                    _addressesToMonitorRepository.UpdateAsync(addressToMonitor.Success);
                }
                printer.AddressName = printerPropertiesResult.Success.AddressName;
            }

            // Rules are checked in this order: serial, address, model (a model rule wins over its
            // manufacturer's rule). The first rule that rejects the printer ends monitoring with a
            // null result.
            if (!_monitorService.ShouldMonitorSerial(printer.SerialNumber))
            {
                _logger.Log($"Printer {printer} will not be monitored due to its serial number is on Orbix's serial number block list.", LogLevel.Information);
                return (Printer)null;
            }

            if (!_monitorService.ShouldMonitorIp(printer.AddressName))
            {
                _logger.Log($"Printer {printer} will not be monitored due to its ip is on Orbix's ip block list.", LogLevel.Information);
                return (Printer)null;
            }

            if (!ShouldMonitorModel(printer))
            {
                return (Printer)null;
            }

            // Forced runs skip the interval check; otherwise the printer decides from its last
            // collection time and intervalCollectInformation (default 30) whether data is due.
            if (isForcedMonitoring || printer.ShouldCollectInformation(intervalCollectInformation))
            {
                if (MonitorationSettings.CountersSuppliesMonitorEnabled)
                {
                    _logger.Log("(" + printer.AddressName + ") - its monitoring of counters and supplies is enabled!", LogLevel.Verbose);
                    cancellationToken.ThrowIfCancellationRequested();
                    // Counters are loaded first because the supplies query takes the counters
                    // result as its input.
                    var countersResult = await printerCommunicationService.LoadPrinterCounters(printerPropertiesResult.Success);
                    if (countersResult.IsFailure) return countersResult.Failure;
                    printer.CountersList = countersResult.Success.CountersList;
                    cancellationToken.ThrowIfCancellationRequested();
                    var suppliesResult = await printerCommunicationService.LoadPrinterSupplies(countersResult.Success);
                    if (suppliesResult.IsFailure) return suppliesResult.Failure;
                    printer.SuppliesList = suppliesResult.Success.SuppliesList;
                    cancellationToken.ThrowIfCancellationRequested();
                }
                else
                {
                    _logger.Log("(" + printer.AddressName + ") - its monitoring of counters and supplies is disabled!", LogLevel.Verbose);
                    // Emptying the lists keeps earlier counters and supplies from being sent
                    // again; with both lists empty, ConvertToDevice sends no RawData.
                    printer.SuppliesList?.Clear();
                    printer.CountersList?.Clear();
                }
                cancellationToken.ThrowIfCancellationRequested();

                // The timestamp and the reported properties are set just before sending, so the
                // payload and the saved printer both carry the values read in this pass.
                printer.LastDataCollected = DateTime.Now;
                printer.Model = printerPropertiesResult.Success.Model;
                printer.SerialNumber = printerPropertiesResult.Success.SerialNumber;
                printer.FirmwareVersion = printerPropertiesResult.Success.FirmwareVersion;
                printer.PrinterNameFromMib = printerPropertiesResult.Success.PrinterNameFromMib;
                printer.Location = printerPropertiesResult.Success.Location;

                var sendDataCollectorResult = await DataCollectorSdk.Instance.DispatcherDeviceInformationAsync(ConvertToDevice(printer!));

                if (sendDataCollectorResult.IsFailure)
                {
                    // On a failed send, the printer's current values are kept as a reading for the
                    // next resend pass and the printer is saved, then the failure is returned so
                    // this address counts as an error.
                    _logger.Log($"Printer: {printer} data collected was not send, saving readings. Error {sendDataCollectorResult.Failure.Message} ", LogLevel.Error);
                    _readingsService.AddReading(printer);
                    _printerService.Update(printer);
                    return sendDataCollectorResult.Failure;
                }
                else
                {
                    _logger.Log($"Printer: {printer} data collected sent successfully.", LogLevel.Information);
                }

                // After a successful send the printer is saved; if the save fails, the address
                // still counts as an error even though its data went out.
                Result<Exception, Printer> updateResult = await _printerService.Update(printer);
                if (updateResult.IsFailure) return updateResult.Failure;
            }
            else
            {
                // When collection is not due, the printer is returned without new data and counts
                // as a success.
                _logger.Log($"Not performing monitoring to Printer: {printer}, intervals not reached..", LogLevel.Verbose);
            }

            return printer;

        }
        catch (Exception ex)
        {            
            // AddressToMonitor is read with ?. so the message can still be built when the service
            // has no address; concatenating a null string adds nothing.
            return new MonitorSinglePrinterException("Something went wrong while trying to monitor printer for " + printerCommunicationService.AddressToMonitor?.AddressName, ex);
        }
    }

    private async Task SendReadingsAsync(Printer printer)
    {
        _logger.Log($"Printer: {printer} checking for saved readings to send", LogLevel.Verbose);
        // Reading Result blocks until this printer's stored readings have loaded.
        var readingsResult = _readingsService.GetAllByPrinterID(printer.Id).Result;

        if (readingsResult.IsFailure)
        {
            DisplayErrorMessage(readingsResult.Failure as BusinessException, "Retrieve Readings");
            return;
        }

        _logger.Log($" {printer} have {readingsResult.Success.Count()} readings to send: ", LogLevel.Verbose);

        foreach (Reading reading in readingsResult.Success)
        {
            // The printer object is reused as the payload: each reading's time, counters and
            // supplies replace the current ones before sending, and they stay on the in-memory
            // printer afterwards.
            printer.LastDataCollected = reading.DataCollected;
            printer.CountersList = reading.CountersList;
            printer.SuppliesList = reading.SuppliesList;

            var sendDataCollectorResult = await DataCollectorSdk.Instance.DispatcherDeviceInformationAsync(ConvertToDevice(printer!));

            if (sendDataCollectorResult.IsFailure)
            {
                DisplayErrorMessage(sendDataCollectorResult.Failure as BusinessException, "Sending Readings");
                // Stopping at the first failed send leaves this reading and every later one stored
                // for the next pass.
                break;
            }
            else
            {
                _logger.Log($"{printer} Reading: {reading} sent successfully.", LogLevel.Verbose);
                // A reading is removed only after its send has succeeded.
                _readingsService.Remove(reading.Id);
            }
        }

        _logger.Log("End of sending readings", LogLevel.Verbose);
    }

    private bool ShouldMonitorModel(Printer printer)
    {
        // A null or empty Brand rejects the printer without consulting any filter rule.
        if (!string.IsNullOrEmpty(printer.Brand) && _monitorService.ShouldMonitorModel(printer.Model, printer.Brand))
        {
            _logger.Log("Found model " + printer.Model + " and it will be monitored", LogLevel.Verbose);
            return true;
        }
        _logger.Log("Found model " + printer.Model + " and it will not be monitored", LogLevel.Verbose);
        return false;
    }

    private static DeviceInfo ConvertToDevice(Printer printer)
    {
        return new DeviceInfo
        {
            Manufacturer = printer.Brand,
            MacAddress = printer.Macaddress,
            AddressName = printer.AddressName,
            Model = printer.Model,
            SerialNumber = printer.SerialNumber,
            DateTimeReadOffSet = printer.LastDataCollected,
            RawData = (printer.CountersList?.Any() != true && printer.SuppliesList?.Any() != true) ?
                null :
                JsonHelper.Serialize(new RawData { Counters = printer.CountersList, Supplies = printer.SuppliesList }),
            ExpertData = JsonHelper.Serialize(ExpertData.ConvertToExpertData(printer))
        };
    }

    /// <summary>
    /// Accepts a null exception, which the as casts at the call sites produce for errors that are
    /// not a BusinessException: the reason and code are then logged empty, and the inner exception
    /// line shows the fallback text.
    /// </summary>
    private void DisplayErrorMessage(BusinessException businessException, string message)
    {
        _logger.Log($"An error occurred while trying to {message}. Reason: {businessException?.Message} Error code: {businessException?.ErrorCode}", LogLevel.Error);
        _logger.Log($"Exception: {(object)businessException?.InnerException ?? "No inner exception"}", LogLevel.Verbose);
    }

    public void RemoveByAddressName(string addressName)
    {
        _addressesToMonitorRepository.RemoveByAddressName(addressName);
    }
}
