/*
 * Polls every monitored address for its printer, matches it to a stored printer record, then
 * reconciles the events the device reports now against the open events stored for it.
 * DoEventCollectorAllPrinters loads the addresses and starts EventCollector for each one in
 * parallel, each with its own communication service built by the factory. EventCollector resolves
 * the printer through the printer service, loads its stored open events, adds codes that are newly
 * reported, and marks codes no longer reported as solved. It then dispatches unsent events whose
 * raised time is old enough and deletes solved events once they are sent or once they clear before
 * their wait ends. Events are matched by DescriptionCode only.
 */
using dalvaLin.Infra.Results;
using dalvaLin.PrinterDataCollector.Application.Features.AddressesToMonitor.Interfaces;
using dalvaLin.PrinterDataCollector.Application.Features.Printers;
using dalvaLin.PrinterDataCollector.Domain.Exceptions.Monitoring;
using dalvaLin.PrinterDataCollector.Domain.Features.Printers;
using Event = dalvaLin.PrinterDataCollector.Domain.Features.Events.Event;
using FensaTra.SDK.Setup;
using dalvaLin.PrinterDataCollector.Domain.Features.AddressesToMonitor;
using dalvaLin.PrinterDataCollector.Domain.Features.Events;
using dalvaLin.PrinterDataCollector.Domain.Features.SnmpEntries;
using EventInfo = dalvaLin.Sdk.DataCollector.Domain.Events.EventInfo;
using dalvaLin.Sdk.DataCollector;
using dalvaLin.PrinterDataCollector.Infra.Settings;
using FensaTra.SDK.Modules.Event;

namespace dalvaLin.PrinterDataCollector.Application.Features.Events;

public class DeviceEventsCollectorService : IDeviceEventsCollectorService
{
    private IPrinterService _printerService;
    private readonly IAddressToMonitorRepository _addressesToMonitorRepository;
    private IPrinterCommunicationServiceFactory _printerCommunicationServiceFactory;
    private IEventRepository _eventRepository;
    private ISnmpEntryRepository _snmpEntryRepository;

    private bool _noPaperCollected;

    public DeviceEventsCollectorService(IPrinterService printerService,
        IPrinterCommunicationServiceFactory printerCommunicationServiceFactory,
        IAddressToMonitorRepository addressesToMonitorRepository, IEventRepository eventRepository,
        ISnmpEntryRepository snmpEntryRepository)
    {
        _printerService = printerService;
        _printerCommunicationServiceFactory = printerCommunicationServiceFactory;
        _addressesToMonitorRepository = addressesToMonitorRepository;
        _eventRepository = eventRepository;
        _snmpEntryRepository = snmpEntryRepository;
    }

    /// <summary>
    /// Returns a failure only when the address list cannot be loaded; the per-printer results,
    /// failures included, are not inspected, so the method reports success once the wait ends.
    /// </summary>
    public async Task<Result<Exception, Unit>> DoEventCollectorAllPrinters(CancellationToken cancellationToken)
    {
        var getAll = await _addressesToMonitorRepository.GetAll();
        // Cancellation is checked only after the address load has completed.
        cancellationToken.ThrowIfCancellationRequested();
        if (getAll.IsFailure)
        {
            return getAll.Failure;
        }

        // The selector starts one asynchronous collection per address, and ToArray materializes
        // all the started tasks before they are waited on.
        var taskList = getAll.Success.AsParallel().Select(async addressToMonitor =>
        {
            return await EventCollector(
                    _printerCommunicationServiceFactory.Create(addressToMonitor, _snmpEntryRepository),
                    cancellationToken);
        }).ToList().ToArray();

        // Blocks for up to 300000 ms (five minutes) or until the token is cancelled, which throws
        // OperationCanceledException here; WaitAll returns true only if all tasks finished, and
        // that value is not used.
        Task.WaitAll(taskList, 300000, cancellationToken);

        return Unit.Successful;
    }

    /// <summary>
    /// Returns the stored printer, whose EventsList reflects this run's reconciliation; any
    /// exception inside the try, cancellation included, comes back wrapped in a
    /// GenericEventException. When event monitoring is disabled, only the printer lookup or
    /// registration happens.
    /// </summary>
    public async Task<Result<Exception, Printer>> EventCollector(IPrinterCommunicationService printerCommunicationService,
        CancellationToken cancellationToken)
    {
        try
        {
            _noPaperCollected = false;
            var collectedPrinterResult = await printerCommunicationService.GetPrinterProperties();
            cancellationToken.ThrowIfCancellationRequested();
            if (collectedPrinterResult.IsFailure)
            {
                return collectedPrinterResult.Failure;
            }

            // GetPrinter either finds the stored record by serial number or MAC address or adds
            // the collected printer as new, so the printer returned here carries a database Id.
            var dbPrinterResult = await _printerService.GetPrinter(collectedPrinterResult.Success);

            if (dbPrinterResult.IsFailure)
            {
                return dbPrinterResult.Failure;
            }

            var printer = dbPrinterResult.Success;

            if (EventSettings.EventsMonitorEnabled)
            {
                AgentSDK.Log.Information($"Starting to get events for printer: {printer}.");

                // The printer's open events from the repository replace its EventsList and become
                // the baseline for comparison.
                var openEventsResult = _eventRepository.GetAllOpenEventsByPrinter(printer.Id).Result;
                if (openEventsResult.IsFailure)
                {
                    return openEventsResult.Failure;
                }

                printer.EventsList = openEventsResult.Success.ToList();

                cancellationToken.ThrowIfCancellationRequested();
                var printerEventsResult = await printerCommunicationService.LoadPrinterEvents(printer);
                if (printerEventsResult.IsFailure)
                {
                    return printerEventsResult.Failure;
                }

                var notRepeatedEvent = printerEventsResult.Success;

                //Saving new events
                foreach (var eventOnPrinter in notRepeatedEvent)
                {
                    // Example: stored codes {A, B}, device reports {B, C}: C is not in the list,
                    // so it is saved and appended, giving {A, B, C}; B only logs that nothing new
                    // was found.
                    if (!printer.EventsList.Exists(e => e.DescriptionCode.Equals(eventOnPrinter.DescriptionCode)))
                    {
                        AgentSDK.Log.Information(
                            $"New event found. Code: {eventOnPrinter.DescriptionCode} Desc.: {eventOnPrinter.Description}");
                        _eventRepository.AddAsync(eventOnPrinter);
                        printer.EventsList.Add(eventOnPrinter);
                        AgentSDK.Log.Information($"Added event for {printer} current events.");
                    }
                    else
                    {
                        AgentSDK.Log.Information($"No new events found for {printer}.");
                    }
                }

                //Searching for resolved events
                foreach (var databaseEvent in printer.EventsList)
                {
                    // Continuing the example, A is no longer reported, so it is marked solved and
                    // unsent. B and C are still reported; if B had already been sent, its
                    // DateRaised restarts at now and it becomes unsent again, so it is sent again
                    // after the wait. C is new and already unsent.
                    if (!notRepeatedEvent.Exists(e => e.DescriptionCode.Equals(databaseEvent.DescriptionCode)))
                    {
                        AgentSDK.Log.Information(
                            $"Event Resolved. Code: {databaseEvent.DescriptionCode} Desc.: {databaseEvent.Description}. It'll be sent to Orbix to resolve it");
                        databaseEvent.IsSolved = true;
                        databaseEvent.IsSent = false;
                    }
                    else if (databaseEvent.IsSent)
                    {
                        // DateRaised is stored as a string in the current culture's format, and
                        // EventLastedTimeToEffectivation and ConvertToEventInfo parse it back.
                        databaseEvent.DateRaised = DateTime.Now.ToString();
                        databaseEvent.IsSent = false;
                        _eventRepository.UpdateAsync(databaseEvent);
                    }
                }

                cancellationToken.ThrowIfCancellationRequested();
                // ToList takes a snapshot, so removing solved events from printer.EventsList
                // inside the loop below does not disturb the iteration.
                var notSentEvents = printer.EventsList.Where(e => !e.IsSent).ToList();

                foreach (var notSentEvent in notSentEvents)
                {
                    // Events younger than the configured threshold are held back, and an event
                    // whose DateRaised cannot be parsed never passes this check.
                    if (EventLastedTimeToEffectivation(notSentEvent))
                    {
                        var eventInfo = ConvertToEventInfo(notSentEvent, printer);

                        var eventDispatchResult = await DataCollectorSdk.Instance.DispatcherEventInformationAsync(eventInfo);

                        // A failed dispatch leaves the event unsent, so it is tried again on a
                        // later run.
                        if (eventDispatchResult.IsFailure)
                        {
                            AgentSDK.Log.Critical(
                                $"An critical error occurred while trying to send this {printer}'s event to Orbix.");
                            AgentSDK.Log.Debug("Exception: " + eventDispatchResult.Failure.Message);
                        }
                        else
                        {
                            AgentSDK.Log.Information(
                                $"Event: {notSentEvent.Description} sent for printer: {printer}");
                            notSentEvent.IsSent = true;
                            _eventRepository.UpdateAsync(notSentEvent);
                            // A solved event is deleted only after its resolution has been
                            // dispatched.
                            if (notSentEvent.IsSolved)
                            {
                                AgentSDK.Log.Information(
                                    $"Event: {notSentEvent.DescriptionCode} sent was solved, deleting event.");
                                printer.EventsList.Remove(notSentEvent);
                                _eventRepository.DeleteAsync(notSentEvent);
                            }
                        }
                    }
                    else if (notSentEvent.IsSolved)
                    {
                        // An event that cleared before its threshold elapsed is dropped without
                        // ever being dispatched.
                        AgentSDK.Log.Information(
                            $"Event: {notSentEvent.DescriptionCode} was solved before expiring, removing event.");
                        printer.EventsList.Remove(notSentEvent);
                        _eventRepository.DeleteAsync(notSentEvent);
                    }
                    else
                    {
                        AgentSDK.Log.Information(
                            $"Effective time not reached for event: {notSentEvent.Description} on printer: {printer}");
                    }
                }
            }

            return printer;
        }
        catch (Exception ex)
        {
            return new GenericEventException("An error occurred while trying to collect events.", ex);
        }
    }

    /// <summary>
    /// Returns true once at least the configured number of minutes has passed since DateRaised. Now
    /// is round-tripped through a seconds-precision string, which drops fractional seconds. Example
    /// with a threshold of 5: raised at 10:00:00 and checked at 10:04:59 gives about 4.98 minutes,
    /// so false; at 10:05:00 it gives exactly 5, so true.
    /// </summary>
    private static bool EventLastedTimeToEffectivation(Event eventChanged)
    {
        var now = Convert.ToDateTime(DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss"));

        var isDateRaisedParsed = DateTime.TryParse(eventChanged.DateRaised, out var dateRaised);
        if (!isDateRaisedParsed)
        {
            return false;
        }

        var time = now - dateRaised;

        // The threshold comes from EventSettings.TimeToEfetivationEvent in minutes.
        return time.TotalMinutes >= EventSettings.TimeToEfetivationEvent;
    }

    /// <summary>
    /// Builds the dispatched payload from the event's date, criticality and code plus the printer's
    /// identifying fields. DateTimeOffset.Parse throws on an unparseable DateRaised, but the only
    /// caller reaches it after EventLastedTimeToEffectivation has already parsed that value
    /// successfully. A solved event gets the current time as its solved date.
    /// </summary>
    private static EventInfo ConvertToEventInfo(Event notSentEvent, Printer printer)
    {
        var date = DateTimeOffset.Parse(notSentEvent.DateRaised);
        CriticalityEnum criticality = GetCriticality(notSentEvent.Severity);

        var eventInfo = new EventInfo(date, criticality, notSentEvent.DescriptionCode)
        {
            AddressName = printer.AddressName,
            Model = printer.Model,
            Manufacturer = printer.Brand,
            MacAddress = printer.Macaddress,
            SerialNumber = printer.SerialNumber,
        };

        if (notSentEvent.IsSolved)
        {
            eventInfo.SetSolvedDate(DateTime.Now);
        }

        return eventInfo;
    }

    /// <summary>
    /// Maps severity 1 to Warning, 3 to Critical and 4 to Error; any other value, 0 and 2 included,
    /// falls back to Warning.
    /// </summary>
    private static CriticalityEnum GetCriticality(int severity)
    {
        return severity switch
        {
            1 => CriticalityEnum.Warning,
            3 => CriticalityEnum.Critical,
            4 => CriticalityEnum.Error,
            _ => CriticalityEnum.Warning
        };
    }
}
