/*
 * Wraps System.ServiceProcess.ServiceController in WinServiceController, one controller per call.
 * Null is the only failure signal callers get.
 */
using dalvaLin.DCA.Domain.Features.Services;
using dalvaLin.DCA.Infra.Logging;
using System.ServiceProcess;

namespace dalvaLin.DCA.Application.Features.Services.Management;

public class WinServiceControllerFactory : IServiceControllerFactory
{
	private readonly ILog _log;

	public WinServiceControllerFactory(ILog log)
	{
		_log = log;
		_log.Dbg("Start of Windows Service Controller Factory.");
	}

	public IServiceController? Create(string serviceName)
	{
		try
		{
			// WinServiceController reads Status once, when it is created, to set Exists, and that
			// read's errors are caught inside it.
			return new WinServiceController(new ServiceController(serviceName), serviceName);
		}
		catch (Exception ex)
		{
			_log.Err("An error occurred while trying to get service controller for service '{ServiceName}'. Reason: {ExceptionMessage}",
				serviceName, ex.Message);
			_log.Dbg("Exception: {Exception}", ex);
			// Any exception thrown while creating the controller is logged. The method then
			// returns null, which is why ServiceManager checks each result for null.
			return null;
		}
	}
}
