/*
 * Builds configuration from the required settings file, the optional dev settings and environment
 * variables, then configures and starts the agent SDK singleton through a setup callback, choosing
 * a gateway or proxy for its traffic. After a successful start it reports the result of any
 * earlier live update and clears old extracted files. _configuration and _liveUpdateUtils are set
 * during SetupAgentSDK and later read by the SDK callbacks (settings listener, live update
 * stages), so SetupAgentSDK must run before any of them fire. Errors go to the console until the
 * SDK is started, and to AgentSDK.Log after that.
 */
using torrelio.SharedKernel.Exceptions;
using dalvaLin.Infra.Results;
using dalvaLin.DCA.Application.Features.Configuration;
using dalvaLin.DCA.Application.Features.Proxy;
using dalvaLin.DCA.Application.Features.ServiceMonitor;
using dalvaLin.DCA.Domain.Commons;
using dalvaLin.DCA.Domain.Features.Proxy;
using dalvaLin.DCA.Infra.Ioc;
using dalvaLin.DCA.Infra.Settings;
using dalvaLin.Infra.Results;
using dalvaLinDcaUtils.LiveUpdate;
using FensaTra.SDK.Setup;
using System.Net;
using System.Runtime.InteropServices;
using Microsoft.Extensions.DependencyInjection;
using System;
using Microsoft.Extensions.Options;
using Microsoft.Extensions.Configuration;
using FensaTra.SDK.Modules.LiveUpdate;
using System.Net.Http;
using System.Net.Http.Headers;
using FensaTra.SDK.Modules.Logs.Model;

namespace dalvaLin.DCA.Agent.SDK;

public class AgentSDKSettings
{
    /// <summary>
    /// Set once in SetupAgentSDK; also passed to the monitoring run in SettingsUpdatedAsync and to
    /// the Linux update in UpdateAgent.
    /// </summary>
    private IConfiguration _configuration;
    private IConfigurationServices _configurationServices;
    private IServiceMonitor _serviceMonitor;
    /// <summary>
    /// Replaced by a fresh source on every settings update; its token goes to that monitoring run.
    /// </summary>
    private CancellationTokenSource _cancellationTokenSource;
    /// <summary>
    /// Built from the work folder in SetupLiveUpdateUtils; the live update stages, the status
    /// report and the cleanup all use it.
    /// </summary>
    private LiveUpdateUtils _liveUpdateUtils;

    /// <summary>
    /// Returns the AgentSDK produced by Setup on success, or the failure from Setup or Start cast
    /// to Exception; Start is reached only when Setup succeeded.
    /// </summary>
    public Result<Exception, AgentSDK> SetupAgentSDK()
    {
        try
        {
            var environmentName = Environment.GetEnvironmentVariable("DOTNET_ENVIRONMENT");

            // Reads the optional dev settings after the main file so their keys override it;
            // environment variables are added last and override both.
            _configuration = Microsoft.Extensions.Configuration.EnvironmentVariablesExtensions.AddEnvironmentVariables(new Microsoft.Extensions.Configuration.ConfigurationBuilder().AddJsonFile(Paths.AppSettings, optional: false, reloadOnChange: false)
                .AddJsonFile(Paths.DevAppSettings, optional: true, reloadOnChange: false)).Build();
        }
        catch (Exception ex)
        {
            // FailFast ends the process, so _configuration is never null below.
            Environment.FailFast("Failed read file " + Paths.AppSettings, ex);
        }

        // Written to the console because AgentSDK.Log is used only after Start succeeds.
        Console.WriteLine("Workfolder: " + _configuration["WorkFolder"]);
        Console.WriteLine("Current diretctory: " + Directory.GetCurrentDirectory());

        // Must run before Setup, because ConfigLiveUpdate reads _liveUpdateUtils.
        SetupLiveUpdateUtils();

        // The lambda fills in the SDK builder: identity and endpoints from configuration, the
        // settings-updated listener, live update stages, an optional proxy and an
        // HttpClientFactory.
        var setupSdkResult = AgentSDK.Instance.Setup(config =>
        {
            // Supplies OrganizationId and ApiAddress; the API address has APISettings.SdkApi
            // appended to it, so it must not already contain that path.
            var agentSDKAppSettings = _configuration.GetSection("AgentSDKSettings");

            config
                .SetAgentDisplayName(AgentOptions.AgentDisplayName)
                .SetAgentType(AgentOptions.AgentType)
                .SetServiceName(AgentOptions.ServiceName)
                .SetVersion(SDKSettings.ProductVersion)
                .SetModule(AgentOptions.Module)
                .SetHostType(AgentOptions.HostType)
                .SetTenantName(_configuration["TenantName"])
                .SetOrganizationId(agentSDKAppSettings["OrganizationId"])
                .SetServerAddress(agentSDKAppSettings["ApiAddress"] + APISettings.SdkApi)
                .SetLoggingFileConfig(10485760, LoggingLevelEnum.Information, 100)
                .SetRequestTimeout(TimeSpan.FromMinutes(AgentOptions.RequestTimeOutMinutes))
                .SetWorkFolder(_configuration["WorkFolder"])
                .SetIdentityScopes("dalvalin-agent-sdk-api dalvalin-agent-sdk-logs-api dalvalin-dca-api dalvalin-printer-agent-data-collector-api")
                .AddGenericListeners(new FensaTra.SDK.Modules.Agent.Models.GenericListenerParams(ListenersSettings.SettingsUpdated, SettingsUpdatedAsync))
                .AddLiveUpdate(ConfigLiveUpdate);

            // Get<T> gives null when a section is absent, which is why both results are
            // null-checked before IsEnabled is read.
            var gatewaySettings = _configuration.GetSection("GatewaySettings").Get<GatewaySettings>();
            var proxySettings = _configuration.GetSection("ProxySettings").Get<ProxySettings>();
            // Created directly rather than resolved from IoC, because this runs before the SDK and
            // its services are available.
            var webProxyService = new WebProxyService();
            WebProxy? proxy = null;

            // The gateway takes priority; the proxy settings are read only when no enabled gateway
            // exists. If building either one fails, traffic goes direct.
            if (gatewaySettings != null && gatewaySettings.IsEnabled)
            {
                var result = webProxyService.GetGateWay(gatewaySettings);

                if (result.IsSuccess)
                    proxy = result.Success;
                else
                {
                    // Setup is not stopped here; proxy stays null and the SDK connects directly.
                    Console.BackgroundColor = ConsoleColor.DarkRed;
                    Console.WriteLine("An error occurred while configuring the gateway. Message: " + result.Failure.Message);
                    Console.ResetColor();
                }
            }

            else if (proxySettings != null && proxySettings.IsEnabled)
            {
                var result = webProxyService.GetProxy(proxySettings);

                if (result.IsSuccess)
                    proxy = result.Success;
                else
                {
                    Console.BackgroundColor = ConsoleColor.DarkRed;
                    Console.WriteLine("An error occurred while configuring the proxy. Message: " + result.Failure.Message);
                    Console.ResetColor();
                }
            }

            // When neither route produced a proxy, SetProxy is skipped and the SDK keeps its own
            // default.
            if (proxy != null)
            {
                config.SetProxy(proxy);
            }

            // A private container supplies the SDK's HttpClientFactory, so its clients use the
            // same timeout and proxy as the SDK config.
            var _services = new ServiceCollection();
            // Registers the unnamed default client, so CreateClient() with no name on this factory
            // returns a client with this timeout and handler.
            _services.AddHttpClient(Options.DefaultName, client =>
            {
                client.Timeout = TimeSpan.FromMinutes(AgentOptions.RequestTimeOutMinutes);
            })
                .ConfigurePrimaryHttpMessageHandler(() =>
                {
                    // With a null proxy the handler keeps HttpClientHandler's default proxy
                    // behaviour.
                    var handler = new HttpClientHandler
                    {
                        Proxy = proxy
                    };

                    return handler;
                });

            var serviceProvider = _services.BuildServiceProvider();
            // The factory comes from this private container, not from the host's, so host-level
            // HTTP settings do not apply to SDK clients.
            var factory = serviceProvider.GetService<IHttpClientFactory>();
            config.SetHttpClientFactory(factory);

        }, true, false);

        // Returning here means Start never runs with a configuration that failed to apply.
        if (setupSdkResult.IsFailure)
        {
            Console.BackgroundColor = ConsoleColor.DarkRed;
            Console.WriteLine($"An error occurred in the agent SDK setup. ErrorCode: {0}. Message: {setupSdkResult.Failure.Message}");
            Console.ResetColor();
            return (Exception)setupSdkResult.Failure;
        }

        var initializeResult = AgentSDK.Instance.Start();

        if (initializeResult.IsFailure)
        {
            Console.BackgroundColor = ConsoleColor.DarkRed;
            Console.WriteLine("An error occurred while starting the agent SDK: " + initializeResult.Failure.Message);
            Console.ResetColor();
            return (Exception)initializeResult.Failure;
        }

        Console.BackgroundColor = ConsoleColor.DarkGreen;
        Console.WriteLine("Agent SDK Started");
        Console.ResetColor();
        AgentSDK.Log.Information("Agent SDK Started");

        // Runs only after Start succeeds, since it reports status through AgentSDK.LiveUpdate.
        NotifyLiveupdateWhenCalled();

        // Cleanup runs last and only logs its own errors, so a failure there never turns a
        // successful setup into a failure.
        ClearOldFiles();

        return setupSdkResult.Success;
    }

    /// <summary>
    /// The SDK calls this with a builder: the download is saved at the path from _liveUpdateUtils,
    /// and UpdateAgent then receives the saved file path.
    /// </summary>
    public FensaTra.SDK.Modules.LiveUpdate.LiveUpdateConfiguration ConfigLiveUpdate(LiveUpdateConfigurationBuilder builder)
    {
        // The method group is passed, not called, so the download path is computed when the SDK
        // needs it.
        var setOnDownloadingStage = builder.SaveFileAs(_liveUpdateUtils.GetLiveUpdateDownloadPath);

        // Outside Windows the downloading step returns an empty string; UpdateAgent then updates
        // through the Linux packages without using the downloaded file.
        if (!RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
        {
            setOnDownloadingStage = setOnDownloadingStage.OnDownloading(packageInfo => Task.FromResult(""));
        }

        return setOnDownloadingStage.OnUpdating(UpdateAgent).Build();
    }

    /// <summary>
    /// Listener for settings changes: downloads the configuration again, and only on success runs
    /// monitoring. A new token source is made on each call.
    /// </summary>
    public async void SettingsUpdatedAsync()
    {
        try
        {
            _cancellationTokenSource = new CancellationTokenSource();

            // Resolved on each call rather than kept from setup, so every settings update uses the
            // instances the container returns at that time.
            _configurationServices = IoC.GetInstance().Get<IConfigurationServices>();
            _serviceMonitor = IoC.GetInstance().Get<IServiceMonitor>();

            var result = await _configurationServices.DownloadConfigurationAsync();

            // A failed download skips monitoring and is not logged here.
            if (result.IsSuccess)
            {
                var setupResult = await _serviceMonitor.ExecuteAsync(_cancellationTokenSource.Token, _configuration);

                if (setupResult.IsFailure)
                {
                    DisplayErrorMessage("monitorate smart services", setupResult.Failure);
                }
                else
                {
                    AgentSDK.Log.Information("Smart Service monitoring completed successfully.");
                }
            }
        }
        catch (Exception ex)
        {
            DisplayErrorMessage("apply the updated settings", ex);
        }
    }

    /// <summary>
    /// Must run before Setup and after _configuration is built, because it reads the work folder
    /// from configuration.
    /// </summary>
    void SetupLiveUpdateUtils()
    {
        // The key is "Workfolder" while the SDK uses "WorkFolder"; configuration keys are
        // case-insensitive, so both read the same value.
        string workfolder = _configuration["Workfolder"];
        _liveUpdateUtils = new LiveUpdateUtils(workfolder);
        // Carries the work folder into the install arguments, so the updated install uses the same
        // folder.
        _liveUpdateUtils.AddInstallArgs($"WORKFOLDER={workfolder}");
    }

    /// <summary>
    /// Update stage callback; any exception is caught and reported to the server as Failed with the
    /// full exception text.
    /// </summary>
    void UpdateAgent(string filePath)
    {
        AgentSDK.Log.Information("Update information received");

        try
        {
            // On Linux both packages are updated in order, and the file path is ignored.
            if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
            {
                // The packages update in this order; if the first throws, the second is skipped
                // and the catch reports the failure.
                LinuxLiveUpdate.Update(_configuration, "torrelio-dca-and-cloud-connector");
                LinuxLiveUpdate.Update(_configuration, "torrelio-dca-printer-network-agent");
            }
            else
            {
                var executeOutput = "";
                // Returns false on failure, and executeOutput holds the tool's output, which is
                // both logged and sent as the failure detail.
                var executeResult = _liveUpdateUtils.Execute(filePath, out executeOutput);

                // A failure is reported to the server with the tool's output. On success nothing
                // is sent here; success is reported by NotifyLiveupdateWhenCalled on the next
                // start.
                if (!executeResult)
                {
                    AgentSDK.Log.Error($"Failed to update the agent via liveupdate: {executeOutput}");
                    AgentSDK.LiveUpdate.NotifyUpdateStatus(FensaTra.SDK.Modules.LiveUpdate.Models.LiveUpdateStatusEnum.Failed, SDKSettings.ProductVersion, executeOutput);
                }
            }
        }
        catch (Exception ex)
        {
            DisplayErrorMessage("update the agent via liveupdate", ex);
            AgentSDK.LiveUpdate.NotifyUpdateStatus(FensaTra.SDK.Modules.LiveUpdate.Models.LiveUpdateStatusEnum.Failed, SDKSettings.ProductVersion, ex.ToString());
        }
    }

    /// <summary>
    /// Failures here are only logged, so a status report error does not fail an SDK start that has
    /// already succeeded.
    /// </summary>
    void NotifyLiveupdateWhenCalled()
    {
        try
        {
            // Checks whether an earlier live update reached this version and reports success or
            // failure to the server.
            _liveUpdateUtils.IsLiveUpdateSuccessfull(SDKSettings.ProductVersion, successCallback: () =>
            {
                AgentSDK.LiveUpdate.NotifyUpdateStatus(FensaTra.SDK.Modules.LiveUpdate.Models.LiveUpdateStatusEnum.Succeeded, SDKSettings.ProductVersion);
            }, errorCallback: errorMessage =>
            {
                AgentSDK.LiveUpdate.NotifyUpdateStatus(FensaTra.SDK.Modules.LiveUpdate.Models.LiveUpdateStatusEnum.Failed, SDKSettings.ProductVersion, errorMessage);
            });
        }
        catch (Exception ex)
        {
            DisplayErrorMessage("update the agent via liveupdate", ex);
        }
    }

    /// <summary>
    /// Wrapped in try/catch because SetupAgentSDK calls it after Start succeeds and must still
    /// return the success result.
    /// </summary>
    void ClearOldFiles()
    {
        try
        {
            _liveUpdateUtils.ClearOldExtractedFiles();
        }
        catch (Exception ex)
        {
            DisplayErrorMessage("clear old files", ex);
        }
    }

    /// <summary>
    /// The parameters come in (message, exception) order, the reverse of the controller's helper.
    /// For other exceptions only the action is logged at error level; the exception text goes to
    /// debug.
    /// </summary>
    static void DisplayErrorMessage(string message, Exception ex)
    {
        if (ex is BusinessException businessException)
        {
            // For business exceptions the text always says monitoring, whatever message was passed
            // in.
            AgentSDK.Log.Error($"An error occurred while trying to to monitor smart services. Reason: {businessException.Message} Error code: {businessException.ErrorCode}");
            // An empty inner exception gives an empty interpolation, so the debug line ends after
            // "Exception: ".
            AgentSDK.Log.Debug($"Exception: {businessException.InnerException}");
            return;
        }

        AgentSDK.Log.Error($"An error occurred while trying to {message}.");
        AgentSDK.Log.Debug($"Exception: {ex}");
    }
}
