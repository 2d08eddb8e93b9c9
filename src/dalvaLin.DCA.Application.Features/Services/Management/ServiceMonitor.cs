/*
 * Runs one monitoring pass. It gets the managed services from IServiceManager, then sends each one
 * to IServiceHandler according to its current status. Running services go to HandleRunningService
 * and stopped services go to HandleStoppedService. Any other status is only logged. A failure to
 * get the list is returned as the Result failure; a problem with one service is logged and does
 * not stop the others.
 */
using dalvaLin.DCA.Application.Features.Services.Configuration;
using dalvaLin.DCA.Application.Features.Services.Factory;
using dalvaLin.DCA.Domain.Extensions;
using dalvaLin.DCA.Infra.Logging;
using dalvaLin.Infra.Results;

namespace dalvaLin.DCA.Application.Features.Services.Management;

public class ServiceMonitor : IServiceMonitor
{
	private readonly IServiceManager _serviceManager;
	private readonly IServiceHandler _serviceHandler;
	private readonly ILog _log;

	public ServiceMonitor(IServiceManager serviceManager, IServiceHandler serviceHandler, ILog logger)
	{
		_serviceManager = serviceManager;
		_serviceHandler = serviceHandler;

		_log = logger;
		_log.Dbg("Start of Service Monitor.");
	}
	public async Task<Result<Exception, Unit>> ExecuteAsync(CancellationToken cancellationToken)
	{
		var getServicesResult = await _serviceManager.GetServicesAsync(cancellationToken);
		if (getServicesResult.IsFailure)
		{
			return getServicesResult.Failure;
		}

		var managedServices = getServicesResult.Success;
		// A null or empty list counts as success, not failure, so the caller treats "nothing to
		// manage" as a normal outcome.
		if (managedServices == null || managedServices.Count == 0)
		{
			_log.Info("No services found to manage.");
			return Unit.Successful;
		}

		_log.Info($"Found '{managedServices.Count}' services.");
		
		foreach (var service in managedServices)
         {
            try
            {
               _log.Info("Managing service '{ServiceName}' that is '{ServiceStatus}', and its state is '{EnabledState}' on Orbix.", service.ServiceController.ServiceName, service.ServiceController.Status, service.IsEnableOnOrbix.ToStatusString());

               // Running is checked before stopped, and continue makes sure each service is
               // handled at most once per pass.
               if (service.IsRunning())
               {
                  _serviceHandler.HandleRunningService(service);
                  continue;
               }

               if (service.IsStopped())
               {
                  _serviceHandler.HandleStoppedService(service);
                  continue;
               }

               // Statuses that are neither running nor stopped reach this point and are left for a
               // later pass.
               _log.Info("Service '{ServiceName}' is in an unknown state '{ServiceStatus}'.", service.ServiceController.ServiceName, service.ServiceController.Status);   
            }
            catch (Exception e)
            {
               // Only the exception message is logged. The pass still ends with Unit.Successful
               // even if some handlers threw.
               _log.Err("Error while handling service '{ServiceName}': {ExceptionMessage}", service.ServiceController.ServiceName, e.Message);
            }
		}
		return Unit.Successful;
	}
}
