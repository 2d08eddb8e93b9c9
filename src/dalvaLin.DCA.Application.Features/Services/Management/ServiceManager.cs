/*
 * Builds the list of managed services from the configured names and controls individual services
 * by name. GetServicesAsync pairs each name with an IDcaService from IServiceFactory and a
 * controller from IServiceControllerFactory, then passes the list to IServiceConfigurator.
 * StartService and StopService ask the factory for a new controller on every call and run the
 * operation inside a Polly timeout pipeline. They log every failure and never throw, which lets
 * RestartService call them one after the other.
 */
using dalvaLin.DCA.Application.Features.Services.Configuration;
using dalvaLin.DCA.Application.Features.Services.Factory;
using dalvaLin.DCA.Domain.Commons;
using dalvaLin.DCA.Domain.Features.Services;
using dalvaLin.DCA.Domain.Features.Services.Appsettings;
using dalvaLin.DCA.Infra.Logging;
using dalvaLin.Infra.Results;
using Microsoft.Extensions.Options;
using Polly;
using Polly.Timeout;
using System.Diagnostics;
using System.ServiceProcess;
using dalvaLin.DCA.Domain.Features.Services.Appsettings.Commons;

namespace dalvaLin.DCA.Application.Features.Services.Management;

public class ServiceManager : IServiceManager
{
	private readonly IServiceControllerFactory _serviceControllerFactory;
	private readonly IServiceFactory _serviceFactory;
	private readonly IServiceConfigurator _serviceConfigurator;
	private readonly IOptionsMonitor<Appsettings> _appsettingsMonitor;
	private readonly ILog _log;
	/// <summary>
	/// The timeout for each operation: the print queue service gets 60 seconds, and every other
	/// service gets 10 seconds. Both the Polly pipeline and WaitForStatus use it.
	/// </summary>
	public static readonly TimeSpan DefaultServiceTimeout = TimeSpan.FromSeconds(10);
	public static readonly TimeSpan PrintQueueServiceTimeout = TimeSpan.FromSeconds(60);

	public ServiceManager(IServiceControllerFactory serviceControllerFactory, IServiceFactory serviceFactory, IServiceConfigurator serviceConfigurator, IOptionsMonitor<Appsettings> appsettingsMonitor, ILog logger)
	{
		_serviceControllerFactory = serviceControllerFactory;
		_serviceFactory = serviceFactory;
		_serviceConfigurator = serviceConfigurator;
		_appsettingsMonitor = appsettingsMonitor;

		_log = logger;
		_log.Dbg("Start of Service Manager.");
	}

	/// <summary>
	/// Reads the names from the current options value. A name that is skipped, has no controller,
	/// or throws is left out of the list without stopping the loop, so the configurator may receive
	/// fewer services than were configured, or none.
	/// </summary>
	public async Task<Result<Exception, IList<Service>>> GetServicesAsync(CancellationToken cancellationToken)
	{
		_log.Info("Starting to get services from appsettings to manage.");

		var managedServices = new List<Service>();

		// Obter os serviços a gerenciar
		foreach (var serviceName in _appsettingsMonitor.CurrentValue.ServiceSettings.MonitoredServices)
		{
			try
			{
				// The QueuesMonitor name is matched ignoring case and is always dropped, even when
				// it is listed in settings.
				if (serviceName.Equals(ServiceNames.QueuesMonitor, StringComparison.InvariantCultureIgnoreCase))
				{
					_log.Dbg("Service '{ServiceName}' is no longer managed. Skipping it.", serviceName);
					continue;
				}

				var serviceController = _serviceControllerFactory.Create(serviceName);
				if (serviceController == null)
				{
					_log.Dbg("Service controller for '{ServiceName}' not found. Skipping it.", serviceName);
					continue;
				}

				_log.Dbg("Created controller for '{ServiceName}' with status '{Status}'.", serviceName, serviceController.Status);

				var managedService = new Service(_serviceFactory.Create(serviceName), serviceController);
				// The rule is looked up by the controller's ServiceName. When the real name cannot
				// be read, that is the fallback name the controller was created with.
				managedService.IsEnableOnOrbix = _appsettingsMonitor.CurrentValue.GetServiceRule(serviceController.ServiceName);

				managedServices.Add(managedService);

				_log.Dbg("Service '{Name}' with status '{Status}' added to the managed services list.", managedService.ServiceController.ServiceName, managedService.ServiceController.Status);
			}
			catch (Exception ex)
			{
				// The service is left out of the list, and the failure is logged with the
				// exception.
				_log.Info("Failed to create service controller for '{serviceName}'.", serviceName);
				_log.Err("Exception: {ex}.", ex);
			}
		}

		return await _serviceConfigurator.ConfigureAsync(managedServices, cancellationToken);
	}

	/// <summary>
	/// Order: create a controller, then send Start, then wait for Running. When no controller is
	/// returned, the method logs and returns without trying.
	/// </summary>
	public void StartService(string serviceName)
	{
		try
		{
			var serviceController = _serviceControllerFactory.Create(serviceName);
			if (serviceController == null)
			{
				_log.Info("Service controller for '{ServiceName}' not found. Cannot start service.", serviceName);
				return;
			}

			var timeoutPipeline = CreateTimeoutPipeline(serviceName);
			var timeout = GetTimeoutForService(serviceName);

			_log.Info("Trying to start smart service '{ServiceName}' with timeout of '{Timeout}'.", serviceName, timeout);

			var stopwatch = new Stopwatch();
			stopwatch.Start();

			// WaitForStatus throws a timeout exception if Running is not reached within the
			// timeout. The pipeline applies the same limit from outside and throws
			// TimeoutRejectedException when it expires.
			timeoutPipeline.Execute(() =>
			{
				serviceController.Start();
				serviceController.WaitForStatus(ServiceStatus.Running, timeout);
			});

			stopwatch.Stop();

			_log.Dbg("Service '{ServiceName}' started in '{ElapsedMilliseconds}'ms.", serviceName, stopwatch.ElapsedMilliseconds);
			_log.Info("Started service '{ServiceName}'.", serviceName);
		}
		catch (TimeoutRejectedException)
		{
			// TimeoutRejectedException has its own catch clause, so the general Exception clause
			// below does not report it as an ordinary failure.
			_log.Err("Service '{ServiceName}' did not start within resilience time limit.", serviceName);
		}
		catch (Exception ex) when (IsTimeoutException(ex))
		{
			// Timeout exceptions from the wait are logged at both debug and error level. They are
			// not rethrown.
			_log.Dbg("'{ServiceName}' did not start within the system time limit.", serviceName);
			_log.Err("TimeoutException: {TimeoutException}", ex);
		}
		catch (Exception ex)
		{
			_log.Info("Failed to start service {serviceName}", serviceName);
			_log.Err("Message: {Message}. Error: {Exception}.", ex.Message, ex);
		}
	}

	public void StopService(string serviceName)
	{
		try
		{
			var serviceController = _serviceControllerFactory.Create(serviceName);
			if (serviceController == null)
			{
				_log.Info("Service controller for '{ServiceName}' not found. Cannot stop service.", serviceName);
				return;
			}

			var timeoutPipeline = CreateTimeoutPipeline(serviceName);
			var timeout = GetTimeoutForService(serviceName);

			_log.Info("Trying to stop smart service '{ServiceName}' with timeout of '{Timeout}'.", serviceName, timeout);

			var stopwatch = new Stopwatch();
			stopwatch.Start();

			timeoutPipeline.Execute(() =>
			{
				serviceController.Stop();
				serviceController.WaitForStatus(ServiceStatus.Stopped, timeout);
			});

			stopwatch.Stop();

			_log.Dbg("Service '{ServiceName}' stopped in '{ElapsedMilliseconds}'ms.", serviceName, stopwatch.ElapsedMilliseconds);
			_log.Info("Stopped service '{ServiceName}'.", serviceName);
		}
		catch (TimeoutRejectedException)
		{
			_log.Err("Service '{ServiceName}' did not stopped within resilience time limit.", serviceName);
		}
		catch (Exception ex) when (IsTimeoutException(ex))
		{
			// As with start, a stop that does not reach Stopped in time is logged and then
			// dropped.
			_log.Dbg("'{ServiceName}' did not stop within the time limit.", serviceName);
			_log.Err("TimeoutException: {TimeoutException}", ex);
		}
		catch (Exception ex)
		{
			_log.Info("Failed to stop service '{ServiceName}'.", serviceName);
			_log.Err("Message: {Message}. Error: {Exception}.", ex.Message, ex);
		}
	}

	/// <summary>
	/// Stop failures are logged and not thrown, so Start still runs after a stop that failed or
	/// timed out.
	/// </summary>
	public void RestartService(string serviceName)
	{
		_log.Info("Trying to restart service '{ServiceName}'.", serviceName);
		StopService(serviceName);
		StartService(serviceName);
	}

	private static TimeSpan GetTimeoutForService(string serviceName)
	{
		// Plain == compares case-sensitively. A name that equals ServiceNames.PrintQueue except
		// for letter case gets the 10-second default, unlike the case-insensitive QueuesMonitor
		// check.
		return serviceName == ServiceNames.PrintQueue ? PrintQueueServiceTimeout : DefaultServiceTimeout;
	}

	private static bool IsTimeoutException(Exception exception)
	{
		// Two unrelated types share the name TimeoutException, so both are named in full and
		// checked.
		return exception is System.TimeoutException || exception is System.ServiceProcess.TimeoutException;
	}

	private ResiliencePipeline CreateTimeoutPipeline(string serviceName)
	{
		var timeout = GetTimeoutForService(serviceName);

		// Builds a new pipeline for each call, with the same timeout that GetTimeoutForService
		// gives. OnTimeout only logs the error, then returns a completed ValueTask.
		return new ResiliencePipelineBuilder()
			.AddTimeout(new TimeoutStrategyOptions
			{
				Timeout = timeout,
				OnTimeout = _ =>
				{
					_log.Err("Service '{ServiceName}' operation timed out after '{TimeoutInSeconds}s'.", serviceName, timeout.TotalSeconds);
					return default;
				}
			}).Build();
	}
}
