/*
 * Wraps a device-monitoring engine for one monitored address and converts its results into the
 * domain Printer, Counter, Supply and Event types. GetPrinterProperties loads SNMP entries from
 * the repository, decrypts V3 credentials in place, builds a PrinterDevice and stores the engine's
 * Statistic instance in _statistic. LoadPrinterCounters and LoadPrinterSupplies depend on that
 * stored instance, so GetPrinterProperties must succeed first. LoadPrinterEvents does not use
 * _statistic; it rebuilds a device from the Printer passed in. The load methods return failures as
 * the exception side of a Result instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Counter = dalvaLin.PrinterDataCollector.Domain.Features.Counters.Counter;
using torrelio.SharedKernel.Exceptions;
using dalvaLin.Infra.Results;
using dalvaLin.PrinterDataCollector.Domain.Exceptions.Argument;
using dalvaLin.PrinterDataCollector.Domain.Exceptions.Communication;
using dalvaLin.PrinterDataCollector.Domain.Exceptions.InvalidOperation;
using dalvaLin.PrinterDataCollector.Domain.Exceptions.Monitoring;
using dalvaLin.PrinterDataCollector.Domain.Features.AddressesToMonitor;
using dalvaLin.PrinterDataCollector.Domain.Features.Printers;
using dalvaLin.PrinterDataCollector.Domain.Features.SnmpEntries;
using dalvaLin.PrinterDataCollector.Domain.Features.SnmpEntries.Enums;
using dalvaLin.PrinterDataCollector.Domain.Features.Supplies;
using dalvaLin.PrinterDataCollector.Domain.Features.Events;
using dalvaLin.PrinterDataCollector.Infra.Helper;
using CriptographyHelper = dalvaLin.Workstation.Infra.Communication.Proxies.Helper.CriptographyHelper;
using dalvaLin.PrinterDataCollector.Infra.PrinterEvents;
using dalvaLin.PrinterDataCollector.Infra.Settings;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics;
using dalvaLin.Monitor.Business;
using Event = dalvaLin.PrinterDataCollector.Domain.Features.Events.Event;
using dalvaLin.PrintersMonitor.Business;

namespace dalvaLin.PrinterDataCollector.Infra.CommunicationHelper
{
    public class PrinterCommunicationService : IPrinterCommunicationService
    {
        /// <summary>
        /// Null until GetPrinterProperties reaches Statistic.GetInstance. It is shared by the
        /// counter and supply loaders, and each later GetPrinterProperties call replaces it.
        /// </summary>
        private Statistic? _statistic;
        private readonly AddressToMonitor _addressToMonitor;
        private readonly ISnmpEntryRepository _snmpEntryRepository;
        public AddressToMonitor AddressToMonitor => _addressToMonitor;


        public PrinterCommunicationService(AddressToMonitor addressToMonitor, ISnmpEntryRepository snmpEntryRepository)
        {
            _addressToMonitor = addressToMonitor;
            _snmpEntryRepository = snmpEntryRepository;
        }


        /// <summary>
        /// Returns the failure early when the repository read fails. Otherwise it prepares the SNMP
        /// configuration for the device, asks the engine for a Statistic, and maps the engine's
        /// device into a Printer.
        /// </summary>
        public async Task<Result<Exception, Printer>> GetPrinterProperties()
        {
            if (_addressToMonitor == null)
            {
                return new AddressToMonitorNullException("There's no address to monitor.");
            }

            var printerDevice = new PrinterDevice() { AddressName = _addressToMonitor.AddressName };

            var entryResult = await _snmpEntryRepository.GetAll();
            if(entryResult.IsFailure)
            {
                return entryResult.Failure;
            }

            // This is a direct cast, so the repository's success value must be a List<SnmpEntry>
            // itself, not just any sequence.
            List<SnmpEntry>? snmpEntries = (List<SnmpEntry>)entryResult.Success;

            if (snmpEntries != null && snmpEntries.Count > 0)
            {
                try
                {
                    foreach (var snmpEntry in snmpEntries)
                    {
                        // Only V3 entries hold encrypted passwords here. They are decrypted in
                        // place, so the entry objects from the repository end up holding plain
                        // values. The key is read again for each V3 entry.
                        if(snmpEntry.Version == SnmpVersion.V3)
                        {
                            string key = AppDataHelper.GetAppDatakey();
                            snmpEntry.PrivacyPassword = CriptographyHelper.Decrypt(snmpEntry.PrivacyPassword, key);
                            snmpEntry.PassWordUserReadV3 = CriptographyHelper.Decrypt(snmpEntry.PassWordUserReadV3, key);
                        }
                    }
                    // The device is passed by ref, so LoadSnmpEntry may hand back a different
                    // PrinterDevice instance. The ping-test setting is forwarded along with all
                    // entries.
                    DataInformation.LoadSnmpEntry(ref printerDevice, snmpEntries, MonitorationSettings.EnablePingTest);
                }
                catch (Exception e)
                {
                    return new SnmpEntryException($"Failed to load snmp entry for {_addressToMonitor.AddressName}", e);
                }
            }
            else
            {
                // When the repository has no entries, the device still gets a default SnmpEntry
                // rather than a null one.
                printerDevice.SnmpEntry = new SnmpEntry();
            }

            try
            {
                // The returned Statistic is kept so the counter and supply loaders can reuse it.
                // The Printer is built from the Statistic's device, which may differ from the
                // local printerDevice.
                _statistic = Statistic.GetInstance(printerDevice);
                return ConvertToPrinter(_statistic.PrinterDevice);
            }
            catch (BusinessException e)
            {
                // BusinessException and ThreadAbortException are returned unwrapped. Every other
                // exception is wrapped with the address name.
                return e;
            }
            catch (ThreadAbortException e)
            {
                return e;
            }
            catch (Exception e)
            {
                return new PrinterCommunicationException($"Failed to get instance for: {_addressToMonitor.AddressName}", e);
            }
        }

        /// <summary>
        /// Requires a prior successful GetPrinterProperties. Mutates and returns the same Printer
        /// instance that was passed in; nothing is awaited, so it runs synchronously.
        /// </summary>
        public async Task<Result<Exception, Printer>> LoadPrinterCounters(Printer printer)
        {
            if (printer == null)
            {
                return new PrinterNullException("Printer object is null");
            }

            if (_statistic == null)
            {
                return new StatisticsNotCalledException("Need to call first the GetPrinterProperties() to load communication object with printer correctly");
            }

            try
            {
                // This fills the engine device's CountersList, which is then read on the next
                // line. Each engine counter becomes one domain Counter, and any previous
                // CountersList on the printer is replaced.
                _statistic.LoadCountersList();
                printer.CountersList = _statistic.PrinterDevice.CountersList.Select(c => ConvertToCounter(c)).ToList();
                return printer;
            }
            catch (ThreadAbortException e)
            {
                return e;
            }
            catch (Exception e)
            {
                return new LoadCountersException($"Failed to load counters for {printer.Model} ({_addressToMonitor.AddressName})", e);
            }
        }

        public async Task<Result<Exception, Printer>> LoadPrinterSupplies(Printer printer)
        {
            if (printer == null)
            {
                return new PrinterNullException("Printer object is null");
            }

            if (_statistic == null)
            {
                return new StatisticsNotCalledException("Need to call first the GetPrinterProperties() to load communication object with printer correctly");
            }

            try
            {
                // Same pattern as the counters: the engine fills SuppliesList first, then it is
                // mapped one-to-one onto the printer, replacing any earlier list.
                _statistic.LoadSuppliesList();
                printer.SuppliesList = _statistic.PrinterDevice.SuppliesList.Select(s => ConvertToSupply(s)).ToList();
                return printer;
            }
            catch (ThreadAbortException e)
            {
                return e;
            }
            catch (Exception e)
            {
                return new LoadSuppliesException($"Failed to load supplies for {printer.Model} ({_addressToMonitor.AddressName})", e);
            }
        }

        /// <summary>
        /// Builds events from the device's alerts. Alerts that produce events sharing a
        /// DescriptionCode collapse into one event whose descriptions are joined. Unlike the other
        /// loaders, it works without GetPrinterProperties having run.
        /// </summary>
        public async Task<Result<Exception, List<Event>>> LoadPrinterEvents(Printer printer)
        {
            if (printer == null)
            {
                return new PrinterNullException("Printer object is null");
            }

            try
            {
                // Only SnmpEntry, AddressName and Id are copied from the printer. The alert
                // collector works from the SNMP settings carried on the Printer, typically the
                // ones set by ConvertToPrinter.
                var printerDevice = new PrinterDevice();
                printerDevice.SnmpEntry = printer.Snmpentry;
                printerDevice.AddressName = printer.AddressName;
                printerDevice.Id = printer.Id;

                var alertsCollector = new AlertsCollector();
                var alerts = alertsCollector.GetAlerts(printerDevice);

                EventGenerator generator = new EventGenerator(printerDevice);
                List<Event> events = new List<Event>();

                foreach (Alert alert in alerts)
                {
                    // GetEvent can return null for an alert; such alerts are skipped.
                    Event? currentEvent = generator.GetEvent(alert);
                    if (currentEvent != null)
                    {
                        // Matches by DescriptionCode against events already collected in this
                        // call, so the first event with a given code is kept and later ones only
                        // extend its text.
                        var eventExist = events.Where(e => e.DescriptionCode.Equals(currentEvent.DescriptionCode)).FirstOrDefault();
                        string eventDescription = currentEvent.Description;
                        if (eventExist != null)
                        {
                            eventDescription = eventExist.Description + ' ' + currentEvent.Description;
                            // Appended text is joined with a single space and capped. A merged
                            // description longer than 254 characters is cut to its first 253; for
                            // example, 150 + 1 + 150 = 301 characters becomes 253, while exactly
                            // 254 is kept as is.
                            eventExist.Description = eventDescription.Length > 254 ? eventDescription.Substring(0, 253) : eventDescription;
                            continue;
                        }

                        // The same cap applies to a new event's own description before it is
                        // added.
                        currentEvent.Description = eventDescription.Length > 254 ? eventDescription.Substring(0, 253) : eventDescription;
                        events.Add(currentEvent);
                    }
                }
                return events;
            }
            catch (ThreadAbortException e)
            {
                return e;
            }
            catch (Exception e)
            {
                return new LoadEventsException($"Failed to load events for {printer.Model} ({_addressToMonitor.AddressName})", e);
            }
        }

        /// <summary>
        /// A null or empty colorant maps to the literal "NoApply". StatusRemain becomes LoadStatus,
        /// and the engine's Type is stored as its string form.
        /// </summary>
        private Supply ConvertToSupply(dalvaLin.Monitor.Business.Supplies.Supply printerDeviceSupply)
        {
            return new Supply()
            {
                Color = string.IsNullOrEmpty(printerDeviceSupply.ColorantValue) ? "NoApply" : printerDeviceSupply.ColorantValue,
                Description = printerDeviceSupply.Description,
                MaxCapacity = printerDeviceSupply.MaxCapacity,
                PartNumber = printerDeviceSupply.PartNumber,
                SerialNumber = printerDeviceSupply.SerialNumber,
                LoadStatus = printerDeviceSupply.StatusRemain,
                Type = printerDeviceSupply.Type.ToString(),
            };
        }

        /// <summary>
        /// Copies the color, mono and total values unchanged; Type is stored as its string form.
        /// </summary>
        private Counter ConvertToCounter(dalvaLin.Monitor.Business.Counters.Counter printerDeviceCounter)
        {
            return new Counter()
            {
                Color = printerDeviceCounter.Color,
                Mono = printerDeviceCounter.Mono,
                Total = printerDeviceCounter.Total,
                Type = printerDeviceCounter.Type.ToString()
            };
        }

        /// <summary>
        /// Some fields are renamed: Manufacturer becomes Brand and MibPrinterDeviceName becomes
        /// PrinterNameFromMib. The SnmpEntry is carried over so LoadPrinterEvents can later rebuild
        /// a device from the Printer alone.
        /// </summary>
        private Printer ConvertToPrinter(PrinterDevice printerDevice)
        {
            return new Printer()
            {
                AddressName = printerDevice.AddressName,
                Brand = printerDevice.Manufacturer,
                Contact = printerDevice.Contact,
                FirmwareVersion = printerDevice.FirmwareVersion,
                IsColor = printerDevice.IsColor,
                IsCopier = printerDevice.IsCopier,
                IsDuplex = printerDevice.IsDuplex,
                IsFax = printerDevice.IsFax,
                IsPrint = printerDevice.IsPrint,
                IsScan = printerDevice.IsScan,
                Location = printerDevice.Location,
                Macaddress = printerDevice.MacAddress,
                Model = printerDevice.Model,
                PrinterNameFromMib = printerDevice.MibPrinterDeviceName,
                SerialNumber = printerDevice.SerialNumber,
                Tag = printerDevice.Tag,
                Snmpentry = printerDevice.SnmpEntry
            };
        }
    }
}
