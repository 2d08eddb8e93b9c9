/*
 * Decides what to do with one service once its running state is known, by comparing that state
 * with its IsEnableOnOrbix flag. A running service is stopped if disabled or restarted if
 * NeedsRestart is true, and a stopped one is started if enabled. The actions go through
 * IServiceManager by the controller's ServiceName, and its exceptions are not caught here.
 */
using dalvaLin.DCA.Domain.Features.Services;
using dalvaLin.DCA.Infra.Logging;

namespace dalvaLin.DCA.Application.Features.Services.Management;

public class ServiceHandler : IServiceHandler
{
    private readonly IServiceManager _serviceManager;
    private readonly ILog _log;

    public ServiceHandler(IServiceManager serviceManager, ILog log)
    {
        _serviceManager = serviceManager;
        _log = log;
        _log.Dbg("Start of Service Handler.");
    }

    public void HandleRunningService(Service service)
    {
        if (service is null)
        {
            _log.Err("Service is null. Cannot handle running service.");
            return;
        }

        // This check comes first, so a disabled service that also needs a restart is stopped, not
        // restarted.
        if (!service.IsEnableOnOrbix)
        {
            _log.Info("Service '{serviceName}' is running but disabled on Orbix.", service.ServiceController.ServiceName);

            _serviceManager.StopService(service.ServiceController.ServiceName);

            return;
        }

        if (service.NeedsRestart())
        {
            _log.Info("Service '{ServiceName}' is running but needs a restart.", service.ServiceController.ServiceName);

            _serviceManager.RestartService(service.ServiceController.ServiceName);

            // Reached only after RestartService returns; if that call throws, Restarted is
            // skipped.
            service.Restarted();

            return;
        }

        _log.Info("Service '{serviceName}' is running and enabled on Orbix. No action needed.", service.ServiceController.ServiceName);
    }

    /// <summary>
    /// No restart check is made for a stopped service: enabled means start, and otherwise nothing
    /// is done.
    /// </summary>
    public void HandleStoppedService(Service service)
    {
        if (service is null)
        {
            _log.Err("Service is null. Cannot handle stopped service.");
            return;
        }

        if (service.IsEnableOnOrbix)
        {
            _log.Info("Service '{ServiceName}' is stopped but enabled on Orbix.", service.ServiceController.ServiceName);

            _serviceManager.StartService(service.ServiceController.ServiceName);
        }
        else
        {
            _log.Info("Service '{ServiceName}' is stopped and disabled on Orbix. No action taken.", service.ServiceController.ServiceName);
        }
    }
}
