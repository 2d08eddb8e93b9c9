/*
 * Finds USB printers on Linux and builds monitoring records for them by running an external helper
 * program and reading the JSON it writes to standard output. CollectDataAsync first calls
 * Discovery, which runs the helper with "--discovery". It then passes each discovered printer to
 * LoadPrinterDetails. That method resolves the names, applies the manufacturer, model and serial
 * filters and a settings switch, and only then calls CollectPrinterData, which runs the helper
 * again with "--collect" to read counters and supplies. The only shared state is _isRunning, which
 * guards the collect run. Anything the helper writes to standard error goes to the agent log.
 */
using System.Diagnostics;
using System.Text.Json;
using dalvaLin.Workstation.Domain.Exceptions;
using dalvaLin.Workstation.Domain.Linux;
using dalvaLin.Workstation.Domain.Printers;
using dalvaLin.Workstation.Domain.Printers.Collectors;
using dalvaLin.Workstation.Domain.Printers.Details.Resolvers;
using dalvaLin.Workstation.Domain.FilterRules;
using dalvaLin.Workstation.Domain.Serial;
using dalvaLin.Workstation.Infra.Helper;
using torrelio.SharedKernel.Exceptions;
using FensaTra.SDK.Setup;

namespace dalvaLin.Workstation.Application.Features.Collectors;

public class LinuxUSBPrinterCollector : IUSBPrinterCollector
{
    private readonly IManufacturerResolver _manufacturerResolver;
    private readonly IModelResolver _modelResolver;
    private readonly IRemoteLogger _remoteLogger;
    private readonly IMonitoringFilterService _monitoringFilterService;
    private readonly IBlockSerialService _blockSerialService;
    private readonly IAppSettingsHelper _appSettingsHelper;

    /// <summary>
    /// Set just before the collect helper starts and cleared in CollectPrinterData's finally block.
    /// A call to CollectPrinterData while it is set throws MonitoringException instead of starting
    /// a second helper.
    /// </summary>
    bool _isRunning = false;

    public LinuxUSBPrinterCollector(
        IManufacturerResolver manufacturerResolver,
        IModelResolver modelResolver,
        IRemoteLogger remoteLogger,
        IMonitoringFilterService monitoringFilterService,
        IBlockSerialService blockSerialService,
        IAppSettingsHelper appSettingsHelper)
    {
        _manufacturerResolver = manufacturerResolver;
        _modelResolver = modelResolver;
        _remoteLogger = remoteLogger;
        _monitoringFilterService = monitoringFilterService;
        _blockSerialService = blockSerialService;
        _appSettingsHelper = appSettingsHelper;
    }

    /// <summary>
    /// Exceptions from LoadPrinterDetails are not caught here, so one failing printer ends the
    /// whole collection and no partial list is returned.
    /// </summary>
    public async Task<List<USBPrinter>> CollectDataAsync(CancellationToken cToken)
    {
        List<USBPrinter> printersList = new List<USBPrinter>();

        var discoveredPrinters = Discovery();

        foreach (var item in discoveredPrinters.Printers)
        {
            // A null result means the printer was filtered out or has no identity, so it is simply
            // left out of the list.
            USBPrinter? printer = LoadPrinterDetails(item);
            if (printer is not null)
            {
                printersList.Add(printer);
            }
        }
        return printersList;

    }

    /// <summary>
    /// Reports true only while CollectPrinterData has a helper process in flight.
    /// </summary>
    public bool IsRunning()
    {
        return _isRunning;
    }


    /// <summary>
    /// The checks run in a fixed order: unknown device, manufacturer and model filter, serial
    /// block, then the counters setting. Any of the first three ends the method with null before
    /// the costly helper run.
    /// </summary>
    public USBPrinter? LoadPrinterDetails(LibHomologDiscoveryPrinter discoveryPrinter)
    {
        try
        {
            string resolvedManufacturer = _manufacturerResolver.ResolveManufacturer(discoveryPrinter.Manufacturer);
            string resolvedModel = _modelResolver.ResolveModel(discoveryPrinter.Model);
            string deviceSerial = _modelResolver.ResolveModel(discoveryPrinter.SerialNumber);

            // A device is dropped here only when both names are empty. If just one is known, the
            // device still goes on to the filters.
            if (string.IsNullOrEmpty(resolvedManufacturer) && string.IsNullOrEmpty(resolvedModel))
            {
                _remoteLogger.Log("An unknown device was found. It has no information about model or manufacturer. This device will not be monitored.", LogLevel.Warn);
                return null;
            }

            // The manufacturer is checked first. The model check also gets the manufacturer, so
            // the same model name can be filtered differently per vendor.
            if (!_monitoringFilterService.ShouldMonitorManufacturer(resolvedManufacturer) ||
                !_monitoringFilterService.ShouldMonitorModel(resolvedModel, resolvedManufacturer))
            {
                _remoteLogger.Log($"Found printer: {resolvedManufacturer} - {resolvedModel} and it will not be monitored", LogLevel.Debug);
                return null;
            }

            if (!_blockSerialService.ShouldMonitorSerial(deviceSerial))
            {
                _remoteLogger.Log($"Found printer serial number: {deviceSerial} and it will not be monitored", LogLevel.Debug);
                return null;
            }

            // When the settings read does not report Success, a basic record with names and serial
            // is returned. Counters, supplies and firmware are left out, and no helper process is
            // started.
            if (!_appSettingsHelper.GetDynamic<bool>("MonitoringSettings:EnableCounterSupplyMonitoring").Success)
            {
                _remoteLogger.Log($"Counters and supplies disabled for: {resolvedManufacturer} - {resolvedModel}",
                    LogLevel.Debug);

                return new USBPrinter
                {
                    PortName = "LinuxPort",
                    Manufacturer = resolvedManufacturer,
                    Model = resolvedModel,
                    SerialNumber = deviceSerial,
                    LastDataCollected = DateTime.Now,
                };
            }

            _remoteLogger.Log($"Monitoring counters and supplies for: {resolvedManufacturer} - {resolvedModel}",
                LogLevel.Debug);

            // Null here covers both an unsupported printer (empty helper output) and any helper
            // failure, because CollectPrinterData logs and swallows its exceptions.
            var printerType = CollectPrinterData(discoveryPrinter);

            if (printerType == null)
            {
                // Printer is not supported by the agent
                return new USBPrinter
                {
                    PortName = "LinuxPort",
                    Manufacturer = resolvedManufacturer,
                    Model = resolvedModel,
                    SerialNumber = deviceSerial,
                    LastDataCollected = DateTime.Now
                };
            }

            // In this record the serial number and firmware come from the helper's data, not from
            // the resolved deviceSerial. Each helper counter and supply is copied field by field
            // into the agent's own types.
            return new USBPrinter
            {
                PortName = "LinuxPort",
                Manufacturer = resolvedManufacturer,
                Model = resolvedModel,
                SerialNumber = printerType.SerialNumber,
                Firmware = printerType.Firmware,
                LastDataCollected = DateTime.Now,
                CountersList = printerType.Counters.Select(c => new Counter
                {
                    Color = c.NumberColor,
                    Mono = c.NumberBlack,
                    Total = c.Number,
                    Type = c.Type,
                    ReadAt = c.DateTimeRead,
                }).ToList(),
                SuppliesList = printerType.Supplies.Select(s => new Supply
                {
                    Color = s.ColorType,
                    LoadStatus = s.StatusPercent,
                    MaxCapacity = s.MaxCapacity,
                    ReadAt = s.DateTimeRead,
                    Type = s.Type
                }).ToList()
            };
        }
        catch (AppsettingsException)
        {
            // Settings errors are rethrown unchanged so callers keep their type. Every other
            // exception below is wrapped in LoadPrinterDetailsException with the original as the
            // inner exception.
            throw;
        }
        catch (Exception ex)
        {
            throw new LoadPrinterDetailsException
                (message: "Failed to capture printer details", ex);
        }
    }

    public LibHomologPrinterData? CollectPrinterData(
        LibHomologDiscoveryPrinter discoveryPrinter)
    {
        if (_isRunning)
        {
            throw new MonitoringException("Data collection is already running");
        }

        // Null manufacturer or model values are passed as empty strings so the positional
        // arguments keep their order. VID and PID are written as four-digit uppercase hex, so a
        // VID of 1193 becomes "04A9".
        ProcessStartInfo dataCollectionStart = new ProcessStartInfo
        {
            FileName = "torrelio.UsbHomologLib.Caller",
            ArgumentList =
            {
                "--collect",
                discoveryPrinter.Manufacturer ?? string.Empty,
                discoveryPrinter.Model ?? string.Empty,
                $"{discoveryPrinter.Vid:X4}",
                $"{discoveryPrinter.Pid:X4}"
            },
            RedirectStandardOutput = true,
            RedirectStandardError = true,
            UseShellExecute = false,
        };

        // The flag is raised before Process.Start, inside the span covered by the finally block,
        // so a failed start still clears it.
        _isRunning = true;

        try
        {
            using (Process process = Process.Start(dataCollectionStart))
            {
                // Standard error is read alongside standard output, and both are read before
                // WaitForExit, so the JSON is complete only once the helper has closed its
                // output.
                Task<string> errorTask = process.StandardError.ReadToEndAsync();
                // Standard error is read asynchronously while standard output is read here. If the
                // helper filled the stderr pipe while only stdout was being read, both processes
                // could block.
                string json = process.StandardOutput.ReadToEnd();
                // Blocks until the helper closes standard error.
                string logError = errorTask.Result;

                process.WaitForExit();

                if (!string.IsNullOrWhiteSpace(logError))
                {
                    // Logs are sent to the agent's log file
                    AgentSDK.Log.Debug("LibHomolog logs: {0}", logError);
                }

                // The helper's empty output is taken to mean the printer is not supported, which
                // is logged as a warning rather than an error.
                if (string.IsNullOrWhiteSpace(json))
                {
                    AgentSDK.Log.Warning("Printer is not supported: " +
                        discoveryPrinter.Manufacturer + " - " + discoveryPrinter.Model);
                    return null;
                }

                // Malformed JSON makes Deserialize throw. The catch below then logs the message
                // and the method returns null.
                return JsonSerializer.Deserialize<LibHomologPrinterData>(json);
            }
        }
        catch (Exception ex)
        {
            // Only the exception message is logged. The stack trace is dropped, and the caller
            // sees the same null as for an unsupported printer.
            AgentSDK.Log.Error("Failed to start usb collector: {0}", ex.Message);
        }
        finally
        {
            _isRunning = false;
        }
        return null;
    }

    /// <summary>
    /// Static and not guarded by _isRunning, so discovery can run while a collect helper is active.
    /// </summary>
    public static LibHomologDiscoveryResult Discovery()
    {
        ProcessStartInfo discoveryStart = new ProcessStartInfo
        {
            FileName = "torrelio.UsbHomologLib.Caller",
            Arguments = "--discovery",
            RedirectStandardOutput = true,
            RedirectStandardError = true,
            UseShellExecute = false,
        };

        try
        {
            using (Process process = Process.Start(discoveryStart))
            {
                // Uses the same pattern as CollectPrinterData: stderr is drained asynchronously
                // while stdout is read synchronously, so neither pipe fills and stalls the helper.
                Task<string> errorTask = process.StandardError.ReadToEndAsync();
                string json = process.StandardOutput.ReadToEnd();
                string logError = errorTask.Result;

                process.WaitForExit();

                if (!string.IsNullOrWhiteSpace(logError))
                {
                    // Logs are sent to the agent's log file
                    AgentSDK.Log.Debug("LibHomolog logs: {0}", logError);
                }

                // Empty or invalid output makes Deserialize throw, which falls through to the
                // empty result below.
                return JsonSerializer.Deserialize<LibHomologDiscoveryResult>(json);
            }
        }
        catch (Exception ex)
        {
            // Failures are logged and swallowed, so callers cannot tell a failed discovery from
            // one that found no printers.
            AgentSDK.Log.Error("Failed to start discovery: {0}", ex.Message);
        }

        // Return an empty object to avoid a null exception
        return new LibHomologDiscoveryResult();
    }

}
