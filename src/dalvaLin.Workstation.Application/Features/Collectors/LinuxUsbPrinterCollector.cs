/*
 * Collects USB printer data on Linux by running an external helper executable and parsing the JSON
 * it writes to standard output. CollectDataAsync first calls Discovery, which runs the helper with
 * --discovery, then passes each discovered printer to LoadPrinterDetails. That method resolves
 * names, applies the model/manufacturer filter and the serial block list, and, when the
 * counter-and-supply setting lookup succeeds, calls CollectPrinterData to run the helper again
 * with --collect for that one device. Both helper runs go through ExecuteCaller, and the
 * _isRunning flag is set only around the collect run. Most failures inside a helper run are logged
 * and become empty or null results, but a missing helper executable surfaces as an exception.
 */
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Text.Json;
using dalvaLin.Workstation.Domain.FilterRules;
using dalvaLin.Workstation.Domain.Linux;
using dalvaLin.Workstation.Domain.Printers;
using dalvaLin.Workstation.Domain.Printers.Collectors;
using dalvaLin.Workstation.Domain.Printers.Details.Resolvers;
using FensaTra.SDK.Setup;
using dalvaLin.Workstation.Domain.Exceptions;
using dalvaLin.Workstation.Domain.Serial;
using dalvaLin.Workstation.Domain.Settings;
using dalvaLin.Workstation.Infra.Helper;

namespace dalvaLin.Workstation.Application.Features.Collectors;

public class LinuxUsbPrinterCollector : IUSBPrinterCollector
{
    /// <summary>
    /// The helper is looked for first under this name in the application's base directory, then at
    /// the fixed path below.
    /// </summary>
    private const string CallerExecutableName = "torrelio.UsbHomologLib.Caller";
    private const string CallerExecutablePath = "/usr/bin/torrelio.UsbHomologLib.Caller";

    private readonly IManufacturerResolver _manufacturerResolver;
    private readonly IModelResolver _modelResolver;
    private readonly IRemoteLogger _remoteLogger;
    private readonly IMonitoringFilterService _monitoringFilterService;
    private readonly IBlockSerialService _blockSerialService;
    private readonly IAppSettingsHelper _appSettingsHelper;
    /// <summary>
    /// Set and cleared by CollectPrinterData around its helper run; IsRunning reports it.
    /// </summary>
    private bool _isRunning;

    public LinuxUsbPrinterCollector(IManufacturerResolver manufacturerResolver, IModelResolver modelResolver, IRemoteLogger remoteLogger, IMonitoringFilterService monitoringFilterService, IBlockSerialService blockSerialService, IAppSettingsHelper appSettingsHelper)
    {
        _manufacturerResolver = manufacturerResolver;
        _modelResolver = modelResolver;
        _remoteLogger = remoteLogger;
        _monitoringFilterService = monitoringFilterService;
        _blockSerialService = blockSerialService;
        _appSettingsHelper = appSettingsHelper;
    }

    /// <summary>
    /// Runs synchronously and returns an already completed task. The token is checked only between
    /// printers, so cancelling throws OperationCanceledException before the next printer but does
    /// not stop a helper process already running.
    /// </summary>
    public Task<List<USBPrinter>> CollectDataAsync(CancellationToken cToken = default)
    {
        var printers = new List<USBPrinter>();
        // Discovery resolves the helper path before its try block, so a FileNotFoundException for
        // a missing helper propagates out of this method.
        var discovery = Discovery();

        foreach (var printer in discovery.Printers)
        {
            cToken.ThrowIfCancellationRequested();

            var usbPrinter = LoadPrinterDetails(printer);

            if (usbPrinter == null)
            {
                continue;
            }

            printers.Add(usbPrinter);
        }

        return Task.FromResult(printers);
    }

    public bool IsRunning()
    {
        return _isRunning;
    }

    /// <summary>
    /// Rejected devices are logged and returned as null, checked in this order: no manufacturer and
    /// no model, then the model/manufacturer rule, then the serial block list. A device that passes
    /// always yields a printer, with counters and supplies only when the setting lookup succeeds
    /// and the helper returns data.
    /// </summary>
    public USBPrinter? LoadPrinterDetails(LibHomologDiscoveryPrinter discoveryPrinter)
    {
        try
        {
            var manufacturer = _manufacturerResolver.ResolveManufacturer(discoveryPrinter.Manufacturer);
            var model = _modelResolver.ResolveModel(discoveryPrinter.Model);
            var serial = _modelResolver.ResolveModel(discoveryPrinter.SerialNumber);
            
            // Only a device missing both values is dropped; one with just a manufacturer or just a
            // model goes on to the filter.
            if (string.IsNullOrEmpty(manufacturer) && string.IsNullOrEmpty(model))
            {
                _remoteLogger.Log("An unknown device was found. It has no information about model or manufacturer. This device will not be monitored.", Infra.Helper.LogLevel.Warning);
                return null;
            }

            if (!_monitoringFilterService.ShouldMonitorModel(model, manufacturer))
            {
                _remoteLogger.Log($"Found printer: {manufacturer} - {model} and it will not be monitored", Infra.Helper.LogLevel.Information);
                return null;
            }

            if (!_blockSerialService.ShouldMonitorSerial(serial))
            {
                _remoteLogger.Log($"Found printer serial number: {serial} and it will not be monitored", Infra.Helper.LogLevel.Information);
                return null;
            }

            var monitoringCounterAndSupplies =
                _appSettingsHelper.GetDynamic<bool>(AgentSettingsKeys.EnableCounterSupplyMonitoring);

            // When the setting lookup does not report success, the printer is returned with
            // identity fields only and no --collect run happens.
            if (!monitoringCounterAndSupplies.Success)
            {
                _remoteLogger.Log($"Counters and supplies disabled for: {manufacturer} - {model}",
                    Infra.Helper.LogLevel.Information);

                return new USBPrinter
                {
                    PortName = "LinuxPort",
                    Manufacturer = manufacturer,
                    Model = model,
                    SerialNumber = serial,
                    LastDataCollected = DateTime.Now
                };
            }
            
            _remoteLogger.Log($"Monitoring counters and supplies for: {manufacturer} - {model}",
                Infra.Helper.LogLevel.Information);
            
            var printer = CollectPrinterData(discoveryPrinter);
            // A null from the helper, whether from an unsupported printer or a caught failure,
            // still yields an identity-only printer instead of dropping the device.
            if (printer == null)
            {
                return new USBPrinter
                {
                    PortName = "LinuxPort",
                    Manufacturer = manufacturer,
                    Model = model,
                    SerialNumber = serial,
                    LastDataCollected = DateTime.Now
                };
            }

            // Here the serial number comes from the helper's data rather than from discovery, and
            // null supply strings are replaced with empty strings.
            return new USBPrinter
            {
                PortName = "LinuxPort",
                Manufacturer = manufacturer,
                Model = model,
                SerialNumber = printer.SerialNumber,
                Firmware = printer.Firmware,
                LastDataCollected = DateTime.Now,
                CountersList = printer.Counters
                    .Select(c => new Counter
                    {
                        Color = c.NumberColor,
                        Mono = c.NumberBlack,
                        Total = c.Number,
                        Type = c.Type,
                        ReadAt = c.DateTimeRead
                    }).ToList(),
                SuppliesList = printer.Supplies
                    .Select(s => new Supply
                    {
                        Color = s.ColorType ?? string.Empty,
                        LoadStatus = s.StatusPercent,
                        MaxCapacity = s.MaxCapacity,
                        ReadAt = s.DateTimeRead,
                        Type = s.Type ?? string.Empty,
                        Description = s.ModelName??string.Empty,
                        PartNumber = s.PartNumber??string.Empty,
                        SerialNumber = s.SerialNumber??string.Empty
                    }).ToList()
            };
        }
        catch (AppsettingsException)
        {
            // Settings failures propagate unchanged; every other exception is wrapped in
            // LoadPrinterDetailsException with the original as its inner exception.
            throw;
        }
        catch (Exception ex)
        {
            throw new LoadPrinterDetailsException("Failed to capture printer details", ex);
        }
    }

    /// <summary>
    /// Runs the helper once for one device and deserializes its stdout. A call while another run is
    /// in progress throws MonitoringException instead of starting a second process.
    /// </summary>
    public virtual LibHomologPrinterData? CollectPrinterData(LibHomologDiscoveryPrinter discoveryPrinter)
    {
        if (_isRunning)
            throw new torrelio.SharedKernel.Exceptions.MonitoringException("Data collection is already running");
      
        var processStartInfo = new ProcessStartInfo
        {
            FileName = ResolveCallerExecutablePath(),
            RedirectStandardOutput = true,
            RedirectStandardError = true,
            UseShellExecute = false
        };
        // ArgumentList passes each value as a separate argument, so spaces in a manufacturer or
        // model do not split it.
        processStartInfo.ArgumentList.Add("--collect");
        processStartInfo.ArgumentList.Add(discoveryPrinter.Manufacturer ?? string.Empty);
        processStartInfo.ArgumentList.Add(discoveryPrinter.Model ?? string.Empty);
        // Vendor and product IDs go out as four-digit uppercase hex; a Vid of 1208 becomes 04B8.
        processStartInfo.ArgumentList.Add($"{discoveryPrinter.Vid:X4}");
        processStartInfo.ArgumentList.Add($"{discoveryPrinter.Pid:X4}");

        // Set only after path resolution, so a missing helper leaves the flag false; the finally
        // block clears it on every other path.
        _isRunning = true;

        try
        {
            (string result, string errors) = ExecuteCaller(processStartInfo);

            if (!string.IsNullOrWhiteSpace(errors))
            {
                LogDebug("LibHomolog logs: {0}", errors);
            }
            
            // Empty stdout is logged as an unsupported printer and returns null without attempting
            // to parse JSON.
            if (string.IsNullOrWhiteSpace(result))
            {
                LogWarning("Printer is not supported: " + discoveryPrinter.Manufacturer + " - " + discoveryPrinter.Model);
                return null;
            }
            
            return JsonSerializer.Deserialize<LibHomologPrinterData>(result);
        }
        catch (Exception ex)
        {
            // Process start failures and malformed JSON both land here; they are logged and the
            // method falls through to return null.
            LogError("Failed to start usb collector: {0}", ex.Message);
        }
        finally
        {
            _isRunning = false;
        }
        return null;
    }

    /// <summary>
    /// Empty stdout makes the deserializer throw, which is caught and logged, and a literal JSON
    /// null is replaced; either way the caller gets an empty result object rather than null.
    /// </summary>
    public virtual LibHomologDiscoveryResult Discovery()
    {
        var processStartInfo = new ProcessStartInfo
        {
            FileName = ResolveCallerExecutablePath(),
            Arguments = $"--discovery",
            RedirectStandardOutput = true,
            RedirectStandardError = true,
            UseShellExecute = false
        };

        try
        {
            //result armazena o conteúdo da saída padrão (stdout), onde o programa escreve seus resultados.
            //errors armazena o conteúdo da saída de erro padrão (stderr), onde o programa escreve mensagens de erro e logs.
           (string result, string errors) = ExecuteCaller(processStartInfo);

            if (!string.IsNullOrWhiteSpace(errors))
            {
                LogDebug("LibHomolog logs: {0}", errors);
            }

            return JsonSerializer.Deserialize<LibHomologDiscoveryResult>(result) ?? new LibHomologDiscoveryResult();
        }
        catch (Exception ex)
        {
            LogError("Failed to start discovery: {0}", ex.Message);
        }
        return new LibHomologDiscoveryResult();
    }

    protected virtual (string Output, string Errors) ExecuteCaller(ProcessStartInfo processStartInfo)
    {
        // A null from Process.Start becomes an InvalidOperationException, which both callers catch
        // and log.
        using var process = Process.Start(processStartInfo)
                            ?? throw new InvalidOperationException($"Failed to start process: {processStartInfo.FileName}");

        // Stderr is drained in the background while stdout is read, so neither pipe can fill up
        // and block the child.
        var errorsTask = process.StandardError.ReadToEndAsync();
        string output = process.StandardOutput.ReadToEnd();
        string errors = errorsTask.GetAwaiter().GetResult();

        // Called only after both streams reach end of file; the exit code is never read, so
        // callers judge a run only by its output.
        process.WaitForExit();

        return (output, errors);
    }

    /// <summary>
    /// Prefers the copy next to the application over the system path and throws
    /// FileNotFoundException when neither exists.
    /// </summary>
    protected virtual string ResolveCallerExecutablePath()
    {
        var localPath = Path.Combine(AppContext.BaseDirectory, CallerExecutableName);
        if (File.Exists(localPath))
            return localPath;

        if (File.Exists(CallerExecutablePath))
            return CallerExecutablePath;

        throw new FileNotFoundException($"Unable to locate {CallerExecutableName} in '{AppContext.BaseDirectory}' or at '{CallerExecutablePath}'.");
    }

    /// <summary>
    /// When AgentSDK.Log is null the message is dropped; these helpers are virtual, so a derived
    /// class can redirect logging.
    /// </summary>
    protected virtual void LogDebug(string message, params object[] args)
    {
        AgentSDK.Log?.Debug(message, args);
    }

    protected virtual void LogWarning(string message, params object[] args)
    {
        AgentSDK.Log?.Warning(message, args);
    }

    protected virtual void LogError(string message, params object[] args)
    {
        AgentSDK.Log?.Error(message, args);
    }
}
