/*
 * Configures and starts the FensaTra agent SDK for this agent, then handles the callbacks the SDK
 * invokes. InitializeAsync builds the SDK options (scopes, work folder, proxy, and an
 * HttpClientFactory that uses the same proxy), starts the SDK, reports the outcome of a pending
 * live update and clears old extracted files. Two generic listeners route SDK events: a
 * search-start event runs a forced USB printer collection and dispatches the results, and a
 * settings-updated event downloads the remote configuration again. Live-update packages are
 * applied through LinuxLiveUpdate on Linux and through LiveUpdateUtils elsewhere. Setup and start
 * failures go to the console, and errors from later callbacks go to the SDK log.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Options;
using FensaTra.SDK.Modules.Agent.Models;
using FensaTra.SDK.Modules.LiveUpdate;
using FensaTra.SDK.Modules.LiveUpdate.Models;
using FensaTra.SDK.Setup;
using dalvaLin.Sdk.DataCollector;
using dalvaLin.Sdk.DataCollector.Domain.Payload;
using dalvaLin.Workstation.Domain.Commons;
using dalvaLin.Workstation.Domain.Orbix;
using dalvaLin.Workstation.Domain.Printers;
using dalvaLin.Workstation.Domain.Printers.Collectors;
using dalvaLin.Workstation.Domain.Printers.Readings;
using dalvaLin.Workstation.Domain.Settings;
using dalvaLin.Workstation.Domain.Settings.LocalSettings;
using dalvaLin.Workstation.Infra.Communication.Proxies.Helper;
using dalvaLin.Workstation.Infra.OrbixRemoteSettings;
using dalvaLinDcaUtils.LiveUpdate;
using System.Net;
using torrelio.SharedKernel.Exceptions;
using dalvaLin.Infra.Results;
using System.Runtime.InteropServices;

namespace dalvaLin.Workstation.Infra.Orbix;

public class OrbixIntegration : IOrbixIntegration
{
	private readonly AgentSettings _settings;
	private readonly LocalOrbixSettings _orbixSettings;
	/// <summary>
	/// Static, so constructing another instance overwrites the work folder for every instance;
	/// _liveUpdateUtils keeps the value it was built with.
	/// </summary>
	private static string _workFolder;
	private readonly IProxyHelper _proxyHelper;
	private readonly IUSBPrinterCollector _usbPrinterCollector;
	private readonly IRemoteConfiguration _remoteConfiguration;
	private readonly IReadingService _readingService;
	private readonly IHostApplicationLifetime _lifetime;
	private readonly LiveUpdateUtils _liveUpdateUtils;

	public OrbixIntegration(
		IOptions<AgentSettings> settings,
		IOptions<LocalOrbixSettings> orbixSettings,
		IProxyHelper proxyHelper,
		IUSBPrinterCollector usbPrinterCollector,
		IRemoteConfiguration remoteConfiguration,
		IReadingService readingService,
		IHostApplicationLifetime lifetime)
	{
		_settings = settings.Value;
		_orbixSettings = orbixSettings.Value;
		_workFolder = Path.Combine(_settings.WorkFolder, Paths.AgentSDKWorkFolderName);
		_proxyHelper = proxyHelper;
		_usbPrinterCollector = usbPrinterCollector;
		_remoteConfiguration = remoteConfiguration;
		_readingService = readingService;
		_lifetime = lifetime;
		// Must run after _workFolder is assigned, because LiveUpdateUtils is created from that
		// path.
		_liveUpdateUtils = new(_workFolder);
	}

	public async Task<Result<Exception, AgentSDK>> InitializeAsync()
	{
		// Setting Path replaces any path in AgentSDKAddress with agent-sdk and keeps the scheme,
		// host and port, so the configured address should point at the server root.
		var uriBuilder = new UriBuilder(_orbixSettings.AgentSDKAddress)
		{
			Path = "agent-sdk"
		};

		var setupResult = AgentSDK.Instance.Setup(options =>
		{
			// The generic listeners bind SDK events to ForceMonitoringAsync and
			// UpdateSettingsAsync, and AddLiveUpdate hands ConfigLiveUpdate the builder that
			// decides where packages are saved and how they are applied.
			options
				.SetModule(AgentOptions.Module)
				.SetAgentDisplayName(AgentOptions.AgentDisplayName)
				.SetServiceName(AgentOptions.ServiceName)
				.SetAgentType(AgentOptions.AgentType)
				.SetVersion(AgentOptions.ProductVersion)
				.SetHostType(AgentOptions.HostType)
				.SetRequestTimeout(TimeSpan.FromMinutes(AgentOptions.RequestTimeOutInMinutes))
				.SetServerAddress(uriBuilder.Uri.AbsoluteUri)
				.SetWorkFolder(_workFolder)
				.SetTenantName(_orbixSettings.TenantName)
				.SetIdentityScopes(
					"dalvalin-agent-sdk-api " +
					"dalvalin-agent-sdk-logs-api " +
					"dalvalin-dca-api " +
					"dalvalin-printer-agent-data-collector-api")
				.AddGenericListeners([
					new GenericListenerParams(Listeners.SearchAddressStart, ForceMonitoringAsync),
					new GenericListenerParams(Listeners.MonitoringSettingsUpdated, UpdateSettingsAsync)
				])
				.SetOrganizationId(_orbixSettings.OrganizationID)
				.AddLiveUpdate(ConfigLiveUpdate);

			// A proxy failure does not stop setup: the SDK and the HTTP clients are then
			// configured with no proxy, after a console message.
			var proxyResult = _proxyHelper.ConfigureProxy();

			WebProxy? proxy = null;

			if (proxyResult.IsSuccess)
			{
				proxy = proxyResult.Success;
			}
			else
			{
				Console.BackgroundColor = ConsoleColor.DarkRed;
				Console.ForegroundColor = ConsoleColor.White;
				Console.WriteLine($"An error occurred while configuring the proxy. Message: {proxyResult.Failure.Message}");
				Console.ResetColor();
			}

			if (proxy is not null)
				options.SetProxy(proxy);


			// A separate service collection is built only to produce an IHttpClientFactory whose
			// default client uses the same proxy as the SDK, or none. This provider is independent
			// of the host's container.
			var services = new ServiceCollection();

			services
			.AddHttpClient()
			.AddHttpClient(Options.DefaultName)
			.ConfigurePrimaryHttpMessageHandler(() => new HttpClientHandler()
			{
				Proxy = proxy
			});

			var serviceProvider = services.BuildServiceProvider();

			var factory = serviceProvider.GetService<IHttpClientFactory>();

			options.SetHttpClientFactory(factory);

		}, addDataCollector: true);

		// Setup failure is returned as the Result failure rather than thrown, so callers such as
		// SDKWorker can retry InitializeAsync.
		if (setupResult.IsFailure)
		{
			Console.BackgroundColor = ConsoleColor.DarkRed;
			Console.WriteLine($"An error occurred in the agent SDK setup. ErrorCode: {0}. Message: {setupResult.Failure.Message}");
			Console.ResetColor();

			return setupResult.Failure;
		}

		// StartAsync is reached only after a successful Setup, and its failure is returned the
		// same way.
		var startAgentResult = await AgentSDK.Instance.StartAsync();
		if (startAgentResult.IsFailure)
		{
			Console.BackgroundColor = ConsoleColor.DarkRed;
			Console.WriteLine("An error occurred while starting the agent SDK: " + startAgentResult.Failure.Message);
			Console.ResetColor();

			return startAgentResult.Failure;
		}

		Console.BackgroundColor = ConsoleColor.DarkGreen;
		Console.WriteLine("Agent SDK Started");
		Console.ResetColor();

		// Both follow-up steps catch their own exceptions and log them to the SDK, so neither can
		// turn a successful start into a failure.
		TryNotifyUpdateSuccessful();

		ClearOldFiles();

		return AgentSDK.Instance;
	}

	/// <summary>
	/// Passes the current ProductVersion to LiveUpdateUtils with two callbacks, one reporting
	/// Success and one reporting Failure with an error message; LiveUpdateUtils decides which one
	/// runs.
	/// </summary>
	private void TryNotifyUpdateSuccessful()
	{
		try
		{
			_liveUpdateUtils.IsLiveUpdateSuccessfull(AgentOptions.ProductVersion, () =>
			{	
				AgentSDK.LiveUpdate.NotifyUpdateStatusAsync(LiveUpdateStatusEnum.Success, AgentOptions.ProductVersion);
			}, errorMessage =>
			{
				AgentSDK.LiveUpdate.NotifyUpdateStatusAsync(LiveUpdateStatusEnum.Failure, AgentOptions.ProductVersion, errorMessage);
			});
		}
		catch (Exception exception)
		{
			AgentSDK.Log.Error(exception, "An error occurred while trying to notify the update status.");
		}
	}

	private void ClearOldFiles()
	{
		try
		{
			_liveUpdateUtils.ClearOldExtractedFiles();
		}
		catch (Exception exception)
		{
			AgentSDK.Log.Error(exception, "An error occurred while trying to clear old files.");
		}
	}
	/// <summary>
	/// Handler for the search-start event. It collects USB printers, dispatches each one, and then
	/// retries every stored reading.
	/// </summary>
	public async void ForceMonitoringAsync()
	{
		// While a scheduled collection is running, no second collection starts; the SDK is told
		// the search finished with count 0 and cantDoSearch set.
		if (_usbPrinterCollector.IsRunning())
		{
			AgentSDK.Log.Information("Forced monitoring not started. An scheduled monitoring is already occuring.");

			var sendMonitoringStatusResult = await DataCollectorSdk
				.Instance.SendMonitoringStatusAsync(count: 0, isSearchFinished: true, cantDoSearch: true);

			if (sendMonitoringStatusResult.IsFailure)
				DisplayErrorMessage("send monitoring status while one monitoration is already running", 
					sendMonitoringStatusResult.Failure);
		}
		else
		{
			AgentSDK.Log.Information("Forced monitoring started.");

			//Send information of start forced monitoring
			var sendMonitoringStatusResult = await DataCollectorSdk.Instance.SendMonitoringStatusAsync(count: 0, isSearchFinished: false, cantDoSearch: false);

			// start monitoring
			var printers = await _usbPrinterCollector.CollectDataAsync(_lifetime.ApplicationStopping);

			//Send information of finish forced monitoring
			sendMonitoringStatusResult = await DataCollectorSdk.Instance.SendMonitoringStatusAsync(
				printers.Count, isSearchFinished: true, cantDoSearch: false);

			if (sendMonitoringStatusResult.IsFailure)
				DisplayErrorMessage("send monitoring status",
					sendMonitoringStatusResult.Failure);

			// Printers are dispatched one at a time, each awaited; a failure in one does not stop
			// the others.
			foreach (var usbPrinter in printers)
			{
				var dispatchResult = await DataCollectorSdk.Instance.DispatcherDeviceInformationAsync(DeviceInfo.ConvertToDevice(usbPrinter));

				if (dispatchResult.IsFailure)
				{
					DisplayErrorMessage($"send data collected from printer {usbPrinter}",
						dispatchResult.Failure);

					AgentSDK.Log.Error($"Trying to save reading from {usbPrinter} to try to send it later");
					// A printer whose dispatch failed is stored so the retry pass below, in this
					// same call, sends it again. If it fails again it stays stored.
					_readingService.Add(usbPrinter);
				}
				else
				{
					AgentSDK.Log.Information($"Printer data collected sent successfully -> {usbPrinter}, by forced monitoring.");
				}
			}

			AgentSDK.Log.Information("Forcing monitoring finished. Now trying to send readings.");

			// A failed GetAll is handled like an empty store. Only readings that dispatch
			// successfully are removed, so failed ones remain for a later pass.
			var readingsResult = _readingService.GetAll();
			if (readingsResult.IsSuccess && readingsResult.Success.Any())
			{
				var readings = readingsResult.Success;

				AgentSDK.Log.Information($"Found {readings.Count()} readings.");
				foreach (var reading in readings)
				{
					var dispatchResult = await DataCollectorSdk.Instance.DispatcherDeviceInformationAsync(DeviceInfo.ConvertToDevice(reading));

					if (dispatchResult.IsFailure)
					{
						DisplayErrorMessage($"send data collected from printer {reading}",
							dispatchResult.Failure);
					}
					else
					{
						AgentSDK.Log.Information(
							$"Reading data collected sent successfully -> {reading}, after forced monitoring.");
						_readingService.Remove(reading);
					}
				}
			}
			else
			{
				AgentSDK.Log.Information("No readings to send after forced monitoring.");
			}

		}
	}

	/// <summary>
	/// Handler for the settings-updated event. A download failure is only logged and is not retried
	/// here.
	/// </summary>
	private async void UpdateSettingsAsync()
	{
		var downloadConfigurationResult = await _remoteConfiguration.DownloadConfigurationAsync();

		if (downloadConfigurationResult.IsFailure)
			DisplayErrorMessage("update remote configurations",
				downloadConfigurationResult.Failure);

	}

	/// <summary>
	/// The package is always saved at the path LiveUpdateUtils supplies. Outside Windows the
	/// download step is replaced by a callback that downloads nothing here, and UpdateAgent then
	/// applies the update.
	/// </summary>
	private LiveUpdateConfiguration ConfigLiveUpdate(LiveUpdateConfigurationBuilder builder)
	{
		ISetOnUpdatingCallbackStage fileCallbackStage = builder.SaveFileAs(_liveUpdateUtils.GetLiveUpdateDownloadPath);

		if (!RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
		{
			fileCallbackStage = fileCallbackStage.OnDownloading((LiveUpdatePackageInfo packageInfo) =>
			{
				//Download manually the package
				return Task.FromResult("");
			});
		}

		return fileCallbackStage.OnUpdating(UpdateAgent)
			.Build();
	}

	private void UpdateAgent(string filePath)
	{
		AgentSDK.Log.Information("Update information received");

		try
		{
			// On Linux the update is handed to LinuxLiveUpdate. Its configuration comes from the
			// required app settings file, reloaded on change, plus environment variables; filePath
			// is not used.
			if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
			{
				var config = new ConfigurationBuilder()
					.AddJsonFile(Paths.AppSettings, false, true)
					.AddEnvironmentVariables().Build();
 
				LinuxLiveUpdate.Update(config, "torrelio-dca-printer-monitor-usb-agent");

				return;
			}

			// Elsewhere LiveUpdateUtils runs the downloaded file. A false result is logged and
			// reported to the SDK as a failed update with its error message.
			if (!_liveUpdateUtils.Execute(filePath, out string errorMessage))
			{
				AgentSDK.Log.Error("An error occurred while trying to update the Printer Monitor USB: {ErrorMessage}", errorMessage);

				AgentSDK.LiveUpdate.NotifyUpdateStatusAsync(LiveUpdateStatusEnum.Failure,
					AgentOptions.ProductVersion, errorMessage);
			}
		}
		catch (Exception exception)
		{
			// An exception on any platform is reported as a failed update with the full exception
			// text and is not rethrown to the SDK.
			AgentSDK.LiveUpdate.NotifyUpdateStatusAsync(LiveUpdateStatusEnum.Failure,
				AgentOptions.ProductVersion, exception.ToString());
		}
	}

	/// <summary>
	/// For a BusinessException the error line also carries its ErrorCode. In both branches the
	/// inner exception is written only at debug level.
	/// </summary>
	private static void DisplayErrorMessage(string failMessage, Exception exception)
	{
		if (exception is BusinessException businessException)
		{
			AgentSDK.Log.Error($"Failed to {failMessage}. Reason: {businessException.Message}. Error code: {businessException.ErrorCode}");
			AgentSDK.Log.Debug($"Inner Exception: {businessException.InnerException}");
		}
		else
		{
			AgentSDK.Log.Error($"Failed to {failMessage}. Reason: {exception.Message}.");
			AgentSDK.Log.Debug($"Inner Exception: {exception.InnerException}");
		}
	}
}
