/*
 * Adapts the Thermal Monitor service to IDcaService. Appsettings loading, saving and the install
 * check go through the shared IAppsettingsHelper keyed by this class, and the exe path is derived
 * from the folder holding the service's appsettings file. Failures come back as a failed Result or
 * an empty string rather than being thrown.
 */
using dalvaLin.DCA.Domain.Features.Services;
using dalvaLin.DCA.Domain.Features.Services.Appsettings;
using dalvaLin.DCA.Domain.Features.Services.Appsettings.ThermalMonitor;
using dalvaLin.Sdk.DataCollector.Exceptions.Specifics;
using dalvaLin.Infra.Results;
using System.Diagnostics.CodeAnalysis;
using dalvaLin.DCA.Domain.Commons;
using dalvaLin.DCA.Domain.Features.Services.Appsettings.Commons;

namespace dalvaLin.DCA.Application.Features.Services.Factory;

/// <summary>
/// Adapter for the Thermal Monitor Windows service, built by ServiceFactory for the name
/// "TORRELIOThermalMonitor".
/// </summary>
public class ThermalMonitorService : IDcaService
{
    /// <summary>
    /// Helper that locates, loads and saves this service's appsettings; every member except
    /// GetDisplayName relies on it.
    /// </summary>
    private readonly IAppsettingsHelper _appsettingsHelper;

    public ThermalMonitorService(IAppsettingsHelper appSettingsHelper)
    {
        _appsettingsHelper = appSettingsHelper;
    }

    public Result<Exception, IDcaAppsettings> LoadAppsettings()
    {
        return _appsettingsHelper.LoadAppsettings<ThermalMonitorService>();
    }

    /// <summary>
    /// Checks the inputs, patches destination in place from source, then saves it; any exception,
    /// including one from PatchFrom or the save, is returned as the failure instead of propagating.
    /// </summary>
    public Result<Exception, bool> PatchAppsettings(Appsettings source, IDcaAppsettings destination)
    {
        try
        {
            if (source is null)
            {
                return new AppsettingsException("'source' is null. Can't map from it.");
            }

            // Only Thermal Monitor appsettings are accepted, so settings loaded for another
            // service cannot be saved under this one.
            if (destination is not ThermalMonitorAppsettings)
            {
                return new AppsettingsException("'destination' is not of type 'ThermalMonitorAppsettings'. Can't map to it.");
            }

            destination.PatchFrom(source);

            var configurationResult = _appsettingsHelper.SaveChangesFor<ThermalMonitorService>(destination);

            if (configurationResult.IsFailure)
            {
                return configurationResult.Failure;
            }
        }
        catch (Exception ex)
        {
            return ex;
        }

        return true;
    }


    [ExcludeFromCodeCoverage]
    public bool IsInstalled()
    {
        return IDcaService.IsInstalled<ThermalMonitorService>(_appsettingsHelper);
    }

    /// <summary>
    /// Return the path of a Windows Service .exe
    /// </summary>
    public string GetExePath()
    {
        // The path is the appsettings file's folder joined with ExeNames.ThermalMonitor, e.g.
        // <dir>\appsettings.json gives <dir>\ plus that name. A blank appsettings path, a missing
        // parent folder or any exception yields an empty string, which HandleNotFoundServiceAsync
        // treats as a failure.
        try
        {
            string appsettingsPath = _appsettingsHelper.GetDcaAppsettingsPath(typeof(ThermalMonitorService));

            if (string.IsNullOrWhiteSpace(appsettingsPath))
            {
                return string.Empty;
            }

            string? serviceDirectory = Directory.GetParent(appsettingsPath)?.FullName;

            if (string.IsNullOrWhiteSpace(serviceDirectory))
            {
                return string.Empty;
            }

            return Path.Combine(serviceDirectory, ExeNames.ThermalMonitor);
        }
        catch
        {
            return string.Empty;
        }
    }

    public string GetDisplayName()
    {
        return ServiceNames.ThermalDisplayName;
    }
}
