/*
 * Reads and writes JSON settings files through an IFileSystem abstraction with Newtonsoft.Json. It
 * handles the main file at Paths.AppSettings and one file per service type. The static DcaPaths
 * table maps each service type to its file path and the concrete settings type to deserialize
 * into, and the generic load, the generic save and the path lookup all depend on it. The load and
 * save methods return failed checks and caught exceptions as the failure side of a Result, using
 * its implicit conversions from an exception or a value.
 */
using dalvaLin.DCA.Domain.Features.Services;
using System.IO.Abstractions;
using dalvaLin.DCA.Domain.Commons;
using dalvaLin.DCA.Domain.Features.Services.Appsettings;
using dalvaLin.DCA.Infra.Logging;
using dalvaLin.DCA.Domain.Features.Services.Appsettings.PrinterNetwork;
using dalvaLin.DCA.Domain.Features.Services.Appsettings.PrinterUsb;
using dalvaLin.DCA.Domain.Features.Services.Appsettings.SoftwareMonitor;
using dalvaLin.DCA.Domain.Features.Services.Appsettings.SupplyWatch;
using dalvaLin.DCA.Domain.Features.Services.Appsettings.PrintQueue;
using dalvaLin.DCA.Domain.Features.Services.Appsettings.Computer;
using dalvaLin.DCA.Domain.Features.Services.Appsettings.QueuesMonitor;
using dalvaLin.DCA.Domain.Features.Services.Appsettings.ThermalMonitor;
using dalvaLin.DCA.Domain.Features.Services.Appsettings.ThermalMonitorUsb;
using Newtonsoft.Json;
using System.Diagnostics.CodeAnalysis;
using dalvaLin.Infra.Results;
using dalvaLin.DCA.Application.Features.Services.Factory;
using dalvaLin.Sdk.DataCollector.Exceptions.Specifics;

namespace dalvaLin.DCA.Application.Features.Settings;

[ExcludeFromCodeCoverage(Justification = "Não é possível testar sem abstrair dependências")]
public class AppsettingsHelper : IAppsettingsHelper
{
    private readonly IFileSystem _fileSystem;
    private readonly ILog _log;

    public AppsettingsHelper(IFileSystem fileSystem, ILog log)
    {
        _fileSystem = fileSystem;
        _log = log;
        _log.Dbg("AppsettingsHelper instantiated.");
    }

    /// <summary>
    /// Keys are matched by exact type, so T must be one of the nine registered concrete service
    /// types. For an unregistered type the generic methods return a failure and
    /// GetDcaAppsettingsPath returns null.
    /// </summary>
    public static Dictionary<Type, DcaMap> DcaPaths { get; } = new()
    {
        { typeof(PrinterService), new(dcaAppsettingsPath: Paths.PrinterAppsettings, dcaAppsettingsType: typeof(PrinterAppsettings)) },
        { typeof(PrinterUsbService), new(dcaAppsettingsPath: Paths.PrinterUsbAppsettings, dcaAppsettingsType: typeof(PrinterUsbAppsettings)) },
        { typeof(SoftwareService), new(dcaAppsettingsPath: Paths.SoftwareMonitorAppsettings, dcaAppsettingsType: typeof(SoftwareMonitorAppsettings)) },
        { typeof(SupplyWatchService), new(dcaAppsettingsPath: Paths.SupplyWatchAppsettings, dcaAppsettingsType: typeof(SupplyWatchAppsettings)) },
        { typeof(PrintQueueService), new(dcaAppsettingsPath: Paths.PrintQueueAppsettings, dcaAppsettingsType: typeof(PrintQueueAppsettings)) },
        { typeof(ComputerService), new(dcaAppsettingsPath: Paths.ComputerAppsettings, dcaAppsettingsType: typeof(ComputerAppsettings)) },
        { typeof(QueuesMonitorService), new(dcaAppsettingsPath: Paths.QueuesMonitorAppsettings, dcaAppsettingsType: typeof(QueuesMonitorAppsettings)) },
        { typeof(ThermalMonitorService), new(dcaAppsettingsPath: Paths.ThermalAppsettings, dcaAppsettingsType: typeof(ThermalMonitorAppsettings)) },
        { typeof(ThermalMonitorUsbService), new(dcaAppsettingsPath: Paths.ThermalMonitorUsbAppsettings, dcaAppsettingsType: typeof(ThermalMonitorUsbAppsettings)) }
    };

    public Result<Exception, Appsettings> LoadAppsettings()
    {
        try
        {
            // The checks run in order (missing file, blank text, JSON null), and each gives its
            // own AppsettingsException. Parse and I/O errors fall to the catch.
            if (!_fileSystem.File.Exists(Paths.AppSettings))
            {
                return new AppsettingsException($"Appsettings file not found at: '{Paths.AppSettings}'.");
            }

            string appsettings = _fileSystem.File.ReadAllText(Paths.AppSettings);
            if (string.IsNullOrWhiteSpace(appsettings))
            {
                return new AppsettingsException($"Appsettings file is empty at: '{Paths.AppSettings}'.");
            }

            // DeserializeObject yields null when the file holds the JSON literal null, which the
            // next check reports.
            Appsettings? deserializedApsettings = JsonConvert.DeserializeObject<Appsettings>(appsettings);
            if (deserializedApsettings is null)
            {
                return new AppsettingsException($"Deserialization returned null for appsettings.json located at: '{Paths.AppSettings}'.");
            }

            return deserializedApsettings;
        }
        catch (Exception ex)
        {
            return new AppsettingsException($"Failed to load appsettings.json from: '{Paths.AppSettings}'.", ex);
        }
    }

    /// <summary>
    /// Loads T's file in two stages: the text is first parsed into an untyped JSON object, then
    /// ToObject converts it into the DcaAppsettingsType registered for T. The target type therefore
    /// comes from DcaPaths at run time, not from T itself.
    /// </summary>
    public Result<Exception, IDcaAppsettings> LoadAppsettings<T>() where T : IDcaService
    {
        try
        {
            Type dcaType = typeof(T);

            // On a miss, dcaMap holds default values with null members, so the method must return
            // before using it.
            if (!DcaPaths.TryGetValue(dcaType, out DcaMap dcaMap))
            {
                return new AppsettingsException($"No appsettings path configured for service type '{dcaType.Name}'.");
            }

            string path = dcaMap.DcaAppsettingsPath;

            if (!_fileSystem.File.Exists(path))
            {
                return new AppsettingsException($"Appsettings file not found at: '{path}'.");
            }

            string appsettings = _fileSystem.File.ReadAllText(path);

            if (string.IsNullOrWhiteSpace(appsettings))
            {
                return new AppsettingsException($"The appsettings.json located at '{path}' is empty.");
            }

            dynamic? deserializedApsettings = JsonConvert.DeserializeObject(appsettings);

            if (deserializedApsettings is null)
            {
                return new AppsettingsException($"Deserialization returned null for appsettings.json located at: '{path}'.");
            }

            // If the registered type does not implement IDcaAppsettings, the conversion on the
            // return line throws and the catch turns that into an AppsettingsException.
            dynamic appSettingsJson = deserializedApsettings!.ToObject(dcaMap.DcaAppsettingsType);

            _log.Trace("Appsettings content for '{dcaType}': {content}.", dcaType.Name, appSettingsJson);

            // Converted at run time from the concrete type: C# applies no implicit conversion from
            // an interface-typed value to the Result.
            return (Result<Exception, IDcaAppsettings>)appSettingsJson;
        }
        catch (Exception ex)
        {
            return new AppsettingsException($"Failed to load appsettings.json for '{typeof(T).Name}'.", ex);
        }
    }

    /// <summary>
    /// Serializes with indentation and overwrites the whole main file. A null argument becomes a
    /// failed Result carrying ArgumentNullException, and success is the value true.
    /// </summary>
    public Result<Exception, bool> SaveChanges(IAppsettings appsettings)
    {
        try
        {
            if (appsettings is null)
            {
                return new ArgumentNullException(nameof(appsettings), "Appsettings cannot be null.");
            }

            string jsonContent = JsonConvert.SerializeObject(appsettings, Formatting.Indented);

            _fileSystem.File.WriteAllText(Paths.AppSettings, jsonContent);

            return true;
        }
        catch (Exception e)
        {
            return new AppsettingsException($"Couldn't save changes for the appsettings.json located at '{Paths.AppSettings}'.", e);
        }
    }

    /// <summary>
    /// The object is serialized by its runtime type and is not checked against the registered
    /// DcaAppsettingsType. The null check runs before the map lookup, so a null argument reports
    /// ArgumentNullException even for an unregistered T.
    /// </summary>
    public Result<Exception, bool> SaveChangesFor<T>(IDcaAppsettings dcaAppsettings) where T : IDcaService
    {
        try
        {
            Type type = typeof(T);

            if (dcaAppsettings is null)
            {
                return new ArgumentNullException(nameof(dcaAppsettings), "DCA appsettings cannot be null.");
            }

            if (!DcaPaths.TryGetValue(type, out DcaMap dcaMap))
            {
                return new AppsettingsException($"No appsettings path configured for service type '{type.Name}'.");
            }

            string jsonContent = JsonConvert.SerializeObject(dcaAppsettings, Formatting.Indented);

            _fileSystem.File.WriteAllText(dcaMap.DcaAppsettingsPath, jsonContent);

            return true;
        }
        catch (Exception e)
        {
            // dcaMap is scoped to the try block, so the path for the message is looked up again,
            // with unknown used when T has no entry.
            string path;
            if (DcaPaths.TryGetValue(typeof(T), out var map))
                path = map.DcaAppsettingsPath;
            else
                path = "unknown";

            return new AppsettingsException($"Couldn't save changes for the appsettings.json located at '{path}'.", e);
        }
    }


    /// <summary>
    /// Returns null for an unregistered type instead of a Result.
    /// </summary>
    public string? GetDcaAppsettingsPath(Type type)
    {
        if (!DcaPaths.TryGetValue(type, out var map)) return null;
        return map.DcaAppsettingsPath;
    }
}

/// <summary>
/// An immutable pair stored as each DcaPaths value: the file location and the type that
/// LoadAppsettings&lt;T&gt; converts its JSON into.
/// </summary>
public readonly struct DcaMap
{
    public string DcaAppsettingsPath { get; }
    public Type DcaAppsettingsType { get; }

    public DcaMap(string dcaAppsettingsPath, Type dcaAppsettingsType)
    {
        DcaAppsettingsPath = dcaAppsettingsPath;
        DcaAppsettingsType = dcaAppsettingsType;
    }
}
