/*
 * Brings each listed Windows service in line with the main appsettings. ConfigureAsync walks the
 * list and makes sure each service exists, creating it from its adapter's exe path and display
 * name when it does not. It then switches automatic startup to manual, compares the service's own
 * appsettings with the monitored main appsettings, and patches them when they diverge. Failures
 * from the process manager and the adapters arrive as Result values and are logged rather than
 * thrown. A running service whose settings diverged is marked restart-pending on the same Service
 * object the caller passed in, and that list is returned.
 */
using Microsoft.Extensions.Options;
using dalvaLin.DCA.Domain.Commons;
using dalvaLin.DCA.Domain.Extensions;
using dalvaLin.DCA.Domain.Features.Process;
using dalvaLin.DCA.Domain.Features.Services;
using dalvaLin.DCA.Domain.Features.Services.Appsettings;
using dalvaLin.DCA.Infra.Logging;

namespace dalvaLin.DCA.Application.Features.Services.Configuration;

public class ServiceConfigurator : IServiceConfigurator
{
    /// <summary>
    /// Shared log template for the Failure side of each failed Result below.
    /// </summary>
    private const string EXCEPTION_PATTERN = "Exception: {Exception}";
    private readonly IProcessManager _processManager;
    /// <summary>
    /// Source of the main appsettings; its CurrentValue is what each service's own appsettings are
    /// compared against and patched from.
    /// </summary>
    private readonly IOptionsMonitor<Appsettings> _appsettingsMonitor;
    private readonly ILog _log;

    public ServiceConfigurator(IProcessManager processManager, IOptionsMonitor<Appsettings> appsettingsMonitor, ILog log)
    {
        _processManager = processManager;
        _appsettingsMonitor = appsettingsMonitor;
        _log = log;
    }

    /// <summary>
    /// Configures the services in list order and returns the same list instance, so callers read
    /// outcomes such as the restart-pending mark from the returned Service objects.
    /// </summary>
    public async Task<List<Service>> ConfigureAsync(List<Service> services, CancellationToken cancellationToken = default)
    {
        if (services == null || services.Count == 0)
        {
            _log.Info("Services is null or empty. Returning empty list.");

            // A non-null empty list is handed back as is; only a null input gets a new empty list.
            return services ?? [];
        }

        _log.Info("Loaded appsettings for service configuration.");

        foreach (var service in services)
        {
            // Each service has its own try, so an exception in one is logged and the loop moves on
            // to the next service.
            try
            {
                _log.Info("Configuring '{ServiceName}' that is {ServiceIsEnabledOnOrbix} on Orbix.", service.GetServiceName(), service.IsEnableOnOrbix.ToStatusString());

                // A service that is missing and could not be created gets neither startup nor
                // appsettings changes.
                if (!await ValidateIfServiceIsInstalledAsync(service))
                {
                    continue;
                }

                // Startup type is handled before appsettings, and a failure there is only logged,
                // so appsettings are still compared and patched afterwards.
                await ConfigureServiceStartupTypeAsync(service, cancellationToken);

                if (!ConfigureAppsettings(service))
                {
                    continue;
                }
            }
            catch (Exception ex)
            {
                _log.Dbg("An error occurred while configuring service '{ServiceName}'.", service.GetServiceName());
                _log.Err("Exception: {Exception}.", ex);
            }
        }

        return services;
    }

    /// <summary>
    /// Returns true only when divergences were found and the patch was saved; false covers a load
    /// failure, no divergences and a patch failure alike.
    /// </summary>
    private bool ConfigureAppsettings(Service service)
    {
        var genericAppsettingsResult = service.DcaService.LoadAppsettings();

        if (genericAppsettingsResult.IsFailure)
        {
            _log.Dbg("Could not load '{ServiceName}''s appsettings.", service.GetServiceName());
            _log.Err(EXCEPTION_PATTERN, genericAppsettingsResult.Failure);
            return false;
        }
        _log.Dbg("Sucessfully loaded '{serviceName}''s appsettings.", service.GetServiceName());

        var genericAppsettings = genericAppsettingsResult.Success;  
        // Divergences are computed between the service's loaded appsettings and the main
        // appsettings as they are at this moment.
        var validationResult = genericAppsettings.DivergesFrom(_appsettingsMonitor.CurrentValue);

        if (!validationResult.HasDivergences)
        {
            _log.Info("'{ServiceName}''s appsettings is up to date. Its configuration will be skipped.", service.GetServiceName());

            return false;
        }

        // The restart mark is set before patching, so a running service stays marked even when the
        // patch below fails.
        if (service.IsRunning())
        {
            _log.Info("'{ServiceName}''s appsettings diverged from the main appsettings. It will be marked to be restarted because it is running.", service.GetServiceName());
            service.SetRestartPending();
        }
        else
        {
            _log.Info("'{serviceName}''s appsettings diverged from the main appsettings. Since it is stopped, it does not has to be marked to be restarted.", service.GetServiceName());
        }

        _log.Info("See the divergences in '{ServiceName}''s appsettings:", service.GetServiceName());
        // Divergences are logged before the patch changes the loaded appsettings.
        LogDivergencies(validationResult);

        if (!PatchAppsettings(service, genericAppsettings))
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// True when the service already exists, or when it was missing and HandleNotFoundServiceAsync
    /// managed to create it.
    /// </summary>
    private async Task<bool> ValidateIfServiceIsInstalledAsync(Service service)
    {
        if (!service.ServiceController.Exists)
        {
            if (!await HandleNotFoundServiceAsync(service))
            {
                return false;
            }
        }

        return true;
    }

    private async Task ConfigureServiceStartupTypeAsync(Service service, CancellationToken cancellationToken)
    {
        var serviceStartupTypeResult = await _processManager.GetServiceStartupTypeAsync(service.ServiceController.ServiceName, cancellationToken);

        if (serviceStartupTypeResult.IsFailure)
        {
            _log.Dbg("Failed to get startup type for '{ServiceName}'. Assuming automatic.", service.ServiceController.ServiceName);
        }

        // A failed lookup falls back to Automatic, so the switch to manual is still attempted.
        var serviceStartupType = serviceStartupTypeResult.IsSuccess ? serviceStartupTypeResult.Success : StartMode.Automatic;

        // Only Automatic is changed; any other start mode is left as it is.
        if (serviceStartupType == StartMode.Automatic)
        {
            _log.Dbg("Service '{ServiceName}' is set to automatic startup. Trying to set it to manual.", service.ServiceController.ServiceName);
            await SetServiceStartupTypeToManualAsync(service.ServiceController.ServiceName, cancellationToken);
        }
        else
        {
            _log.Dbg("Service '{ServiceName}' startup mode is already manual, no need to change.", service.GetServiceName());
        }
    }

    /// <summary>
    /// A failure is logged and swallowed; the caller gets no signal either way.
    /// </summary>
    private async Task SetServiceStartupTypeToManualAsync(string serviceName, CancellationToken cancellationToken)
    {
        var setStartupTypeResult = await _processManager.SetServiceStartupTypeToManualAsync(serviceName, cancellationToken);

        if (setStartupTypeResult.IsFailure)
        {
            _log.Dbg("Failed to set '{ServiceName}' startup type to manual.", serviceName);
            _log.Err(EXCEPTION_PATTERN, setStartupTypeResult.Failure);

            return;
        }

        _log.Info("Sucessfully changed '{ServiceName}' startup type to manual.", serviceName);
    }

    /// <summary>
    /// Creates a missing Windows service from the adapter's data and stops with false at the first
    /// step that fails. The steps run in this order: the adapter's installed check, a non-blank exe
    /// path, a non-blank display name, creation, and finally display name setup.
    /// </summary>
    private async Task<bool> HandleNotFoundServiceAsync(Service service)
    {
        _log.Info("Service '{ServiceName}' not found.", service.GetServiceName());

        if (!service.DcaService.IsInstalled())
        {
            _log.Info("Service '{ServiceName}' is not installed. Skipping its configuration.", service.GetServiceName());
            return false;
        }

        var exePath = service.DcaService.GetExePath();

        if (string.IsNullOrWhiteSpace(exePath))
        {
            _log.Dbg("Could not get .exe path for service '{ServiceName}'.", service.GetServiceName());
            return false;
        }

        var displayName = service.DcaService.GetDisplayName();

        if (string.IsNullOrWhiteSpace(displayName))
        {
            _log.Dbg("Could not get display name for service '{ServiceName}'.", service.GetServiceName());
            return false;
        }

        _log.Dbg("Trying to create Windows Service with name: '{ServiceName}', with .exe path: '{ExePath}' and displayName: {DisplayName}.", service.GetServiceName(), exePath, displayName);

        var createServiceResult = await _processManager.CreateServiceAsync(service.GetServiceName(), displayName, exePath);

        if (createServiceResult.IsFailure)
        {
            _log.Dbg("Could not create Windows Service '{ServiceName}'.", service.GetServiceName());
            _log.Err(EXCEPTION_PATTERN, createServiceResult.Failure);
            return false;
        }

        _log.Dbg("Windows Service {ServiceName} created successfully.", service.GetServiceName());

        // The display name is set in a separate call after creation; if that call fails, the
        // service already exists but false is returned, so its configuration is skipped for this
        // run.
        var configureDisplayNameResult = await _processManager.ConfigureDisplayNameAsync(service.GetServiceName(), displayName);

        if (configureDisplayNameResult.IsFailure)
        {
            _log.Dbg("Could not configure display name for service '{ServiceName}'.", service.GetServiceName());
            _log.Err(EXCEPTION_PATTERN, configureDisplayNameResult.Failure);
            return false;
        }

        _log.Dbg("Service '{serviceName}' display name configured successfully.", service.GetServiceName());

        return true;
    }

    /// <summary>
    /// The adapter copies values from the main appsettings into the loaded service appsettings and
    /// saves them; this returns true only when the adapter reports success.
    /// </summary>
    private bool PatchAppsettings(Service service, IDcaAppsettings genericAppsettings)
    {
        var configurationResult = service.DcaService.PatchAppsettings(_appsettingsMonitor.CurrentValue, genericAppsettings);

        if (configurationResult.IsFailure)
        {
            _log.Dbg("Could not patch service '{ServiceName}' appsettings.", service.GetServiceName());
            _log.Err(EXCEPTION_PATTERN, configurationResult.Failure);
            return false;
        }

        _log.Info("Service '{ServiceName}' appsettings.json patched successfully.", service.GetServiceName());

        return true;
    }

    /// <summary>
    /// Each divergence is written as one warning line using its ToString.
    /// </summary>
    private void LogDivergencies(Domain.Features.Services.Appsettings.Validation.DivergenceResult validationResult)
    {
        foreach (var divergence in validationResult.Divergences)
        {
            _log.Warn(divergence.ToString());
        }
    }
}
