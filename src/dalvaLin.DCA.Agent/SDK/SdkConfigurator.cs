/*
 * Configures and starts the agent SDK from appsettings and static settings, then handles the
 * callbacks the SDK makes back into this class. SetupAgentSdkAsync builds the options: the
 * installation id read from disk, the proxy or gateway, the live-update pipeline and a private
 * HTTP client factory. It then starts the SDK, reports the outcome of a previous update and clears
 * old extracted files. The SDK calls ConfigLiveUpdate to build the update stages and
 * UpdateAgentAsync when an update arrives. On a settings-updated event it calls OnSettingsUpdated,
 * which downloads configuration, reloads it and runs the service monitor. One LiveUpdateUtils
 * instance, created in the constructor, is shared by the download path, the install, the success
 * check and the cleanup.
 */
using System.Diagnostics.CodeAnalysis;
using System.Net.Http;
using System.Runtime.InteropServices;
using Newtonsoft.Json;
using FensaTra.SDK.Modules.Agent.Models;
using FensaTra.SDK.Modules.LiveUpdate;
using FensaTra.SDK.Modules.LiveUpdate.Models;
using FensaTra.SDK.Modules.Logs.Model;
using FensaTra.SDK.Setup;
using dalvaLin.DCA.Application.Features.Configuration;
using dalvaLin.DCA.Application.Features.Proxy;
using dalvaLin.DCA.Application.Features.Services.Management;
using dalvaLin.DCA.Domain.Commons;
using dalvaLin.DCA.Domain.Features.Proxy;
using dalvaLin.DCA.Domain.Features.Services.Appsettings;
using dalvaLin.DCA.Domain.Settings;
using dalvaLin.DCA.Infra.Logging;
using dalvaLin.Infra.Results;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;

namespace dalvaLin.DCA.Agent.SDK;

[ExcludeFromCodeCoverage(
    Justification = "Classe de configuração do AgentSDK. Sem testes unitários válidos")]
public class SdkConfigurator : ISdkConfigurator
{
    private readonly IConfiguration _configuration;
    private readonly IConfigurationService _configurationService;
    private readonly IServiceMonitor _serviceMonitor;
    /// <summary>
    /// Only its token is used here, passed to the service monitor, so cancelling this shared source
    /// also cancels service management triggered by a settings update.
    /// </summary>
    private readonly CancellationTokenSource _cancellationTokenSource;
    private readonly IAgentSdkWrapper _agentSdkWrapper;
    private readonly ILog _log;
    private readonly IOptionsMonitor<Appsettings> _appsettingsMonitor;
    /// <summary>
    /// Built once from the work folder value at construction time, so a later change of WorkFolder
    /// in appsettings does not reach the download path, install arguments or cleanup done through
    /// it.
    /// </summary>
    private readonly dalvaLinDcaUtils.LiveUpdate.LiveUpdateUtils _liveUpdateUtils;
    private readonly IWebProxyService _webProxyService;

    public SdkConfigurator(
        IConfiguration configuration,
        IConfigurationService configurationService,
        IServiceMonitor serviceMonitor,
        CancellationTokenSource cancellationTokenSource,
        IAgentSdkWrapper agentSdkWrapper,
        ILog logger,
        IOptionsMonitor<Appsettings> appsettingsMonitor,
        IWebProxyService webProxyService)
    {
        _configuration = configuration;
        _log = logger;
        _appsettingsMonitor = appsettingsMonitor;
        _liveUpdateUtils = new dalvaLinDcaUtils.LiveUpdate.LiveUpdateUtils(_appsettingsMonitor.CurrentValue.WorkFolder);
        // The installer arguments are registered once here and reused by every later Execute call.
        // TryExecuteUpdate logs these same two values as literal text, so changing them here
        // requires changing that log line too.
        _liveUpdateUtils.AddInstallArgs(
            $"WORKFOLDER={_appsettingsMonitor.CurrentValue.WorkFolder}",
            "REINSTALLMODE=vomus");

        _configurationService = configurationService;
        _serviceMonitor = serviceMonitor;
        _cancellationTokenSource = cancellationTokenSource;
        _agentSdkWrapper = agentSdkWrapper;
        _webProxyService = webProxyService;
        _log.Dbg("Start of SDK Configurator.");
    }

    /// <summary>
    /// Returns the setup failure, the start failure, or on success the AgentSDK produced by setup.
    /// The string returned by a successful start is discarded. The post-start steps run only after
    /// a successful start.
    /// </summary>
    public async Task<Result<Exception, AgentSDK>> SetupAgentSdkAsync()
    {
        _log.Info("Workfolder: {workfolderPath}", _appsettingsMonitor.CurrentValue.WorkFolder);
        _log.Info("Current directory: {currentDirectory}", Directory.GetCurrentDirectory());
        
        LogSdkConfigurationValues();

        var setupResult = _agentSdkWrapper.Setup(agentOptions =>
        {
            // 10485760 bytes is 10 × 1024 × 1024. The server address is plain string concatenation
            // of ApiAddress and SdkApi with no separator added. SetInstallationId may receive null
            // when the installation file can't be read. The settings-updated listener invokes the
            // async void OnSettingsUpdated, so the consumer action returns as soon as that method
            // reaches its first await.
            agentOptions
                .SetAgentDisplayName(AgentSettings.AgentDisplayName)
                .SetAgentType(AgentSettings.AgentType)
                .SetServiceName(AgentSettings.ServiceName)
                .SetVersion(SdkSettings.ProductVersion)
                .SetModule(AgentSettings.Module)
                .SetHostType(AgentSettings.HostType)
                .SetTenantName(_appsettingsMonitor.CurrentValue.TenantName)
                .SetOrganizationId(_appsettingsMonitor.CurrentValue.AgentSdkSettings.OrganizationId)
                .SetServerAddress(_appsettingsMonitor.CurrentValue.AgentSdkSettings.ApiAddress + SdkSettings.SdkApi)
                .SetLoggingFileConfig(
                    logFileSize: 10485760, // 10 MB
                    logLevel: LoggingLevelEnum.Trace,
                    maxLogFilesKept: 100)
                .SetRequestTimeout(TimeSpan.FromMinutes(AgentSettings.RequestTimeOutMinutes))
                .SetWorkFolder(_appsettingsMonitor.CurrentValue.WorkFolder)
                .SetIdentityScopes(AgentSettings.IdentityScopes)
                .AddGenericListeners(new GenericListenerParams(
                    event_name: SdkSettings.SettingsUpdated,
                    consumerAction: () => OnSettingsUpdated()
                ))
                .SetInstallationId(LoadInstallationData())
                .AddLiveUpdate(ConfigLiveUpdate);

            // The proxy is resolved once and reused for both SetProxy and the HTTP handler, so the
            // SDK and its HTTP clients go through the same route. When it is null, SetProxy is
            // skipped and the handler gets Proxy = null.
            var proxy = GetProxyOrGateway();

            if (proxy is not null)
            {
                agentOptions.SetProxy(proxy);
            }
            
            // A separate, private service collection exists only to produce an IHttpClientFactory
            // for the SDK; it is independent of the host's container. The client registered under
            // Options.DefaultName is the one the factory returns for an unnamed CreateClient call.
            // Its timeout matches the SetRequestTimeout value above.
            var services = new Microsoft.Extensions.DependencyInjection.ServiceCollection();
            services.AddHttpClient()
                .AddHttpClient(Options.DefaultName, config =>
                {
                    config.Timeout = TimeSpan.FromMinutes(AgentSettings.RequestTimeOutMinutes);
                })
                .ConfigurePrimaryHttpMessageHandler(() => new HttpClientHandler { Proxy = proxy });
            var httpClientFactory = services.BuildServiceProvider()
                .GetService<IHttpClientFactory>();
            
            agentOptions.SetHttpClientFactory(httpClientFactory);
        });
        
        if (setupResult.IsFailure)
        {
            _log.Err("Failed to setup Agent SDK.");
            _log.Dbg("Setup Agent SDK failure: {sdkSetupException}", setupResult.Failure);

            // The Exception is returned and implicitly converted to a failed Result, so the caller
            // in Worker sees the failure and can retry.
            return setupResult.Failure;
        }

        _log.Info("Sdk successfully configured. Trying to start AgentSdk");
        
        dalvaLin.Infra.Results.Result<Exception, string> startResult = await _agentSdkWrapper.StartAsync();
        if (startResult.IsFailure)
        {
            _log.Err("Failed to start Agent SDK.");
            _log.Dbg("Start Agent SDK failure: {sdkStartException}", startResult.Failure);

            return startResult.Failure;
        }

        _log.Info("AgentSdk Started");

        // Each of these two steps catches and logs its own exceptions, so neither can turn a
        // successful start into a failed result.
        NotifyLiveupdateWhenCalled();
        ClearOldFiles();

        return setupResult.Success;
    }

    /// <summary>
    /// Called by the SDK through AddLiveUpdate. Downloads are saved at the path supplied by
    /// LiveUpdateUtils. On non-Windows platforms an OnDownloading stage is added whose callback
    /// completes at once with an empty string; on Windows no such stage is registered.
    /// UpdateAgentAsync is always the updating callback.
    /// </summary>
    public LiveUpdateConfiguration ConfigLiveUpdate(LiveUpdateConfigurationBuilder builder)
    {
        if (builder is null)
        {
            throw new ArgumentNullException(nameof(builder), "LiveUpdateConfigurationBuilder cannot be null.");
        }

        ISetOnUpdatingCallbackStage setOnDownloadingStage = builder
            .SaveFileAs(_liveUpdateUtils.GetLiveUpdateDownloadPath);
        if (!RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
        {
            setOnDownloadingStage = setOnDownloadingStage
                .OnDownloading(_ => Task.FromResult(""));
        }

        return setOnDownloadingStage
            .OnUpdating(UpdateAgentAsync)
            .Build();
    }

    /// <summary>
    /// Raised by the SDK's settings-updated listener. The whole body sits inside try so that no
    /// exception leaves this async void method, where the caller could not observe it. The order is
    /// download and save, then reload, then manage services; any failure stops the sequence after
    /// logging.
    /// </summary>
    public async void OnSettingsUpdated()
    {
        try
        {
            _log.Info("Settings update notification received. Downloading new configurations.");

            Result<Exception, TimeSpan> downloadConfigsResult =
                await _configurationService.DownloadAndSaveConfigurationAsync();

            if (downloadConfigsResult.IsFailure)
            {
                _log.Dbg("Failed to download remote configurations: {downloadConfigsFailureMessage}",
                    downloadConfigsResult.Failure.Message);
                _log.Err("Exception: {downloadConfigException}", downloadConfigsResult.Failure);

                return;
            }

            _log.Info("Remote configurations downloaded successfully. Managing services accordingly.");

            // Services are managed only after the new configuration has been saved, so that they
            // act on the downloaded settings: the saved file is read back now, since the file
            // watcher's reload of the options comes only later.
            (_configuration as IConfigurationRoot)?.Reload();
            // Runs the service monitor once, with the shared cancellation token, against the
            // just-reloaded configuration.
            Result<Exception, Unit> monitorationResult =
                await _serviceMonitor.ExecuteAsync(_cancellationTokenSource.Token);

            if (monitorationResult.IsFailure)
            {
                _log.Dbg("Failed to manage services: {monitorationFailureMessage}", monitorationResult.Failure.Message);
                _log.Err("Exception: {monitorationException}", monitorationResult.Failure);

                return;
            }

            _log.Info("Service management completed successfully.");
        }
        catch (Exception ex)
        {
            _log.Dbg("An error occurred while handling settings update: {exceptionMessage}", ex.Message);
            _log.Err("Exception: {ex}", ex);
        }
    }

    /// <summary>
    /// Gateway settings take precedence over proxy settings. If the gateway is enabled but
    /// GetGateway fails, the method returns null without trying the proxy. For example, with both
    /// enabled and the gateway failing, no proxy is used. With neither enabled, the result is null.
    /// </summary>
    private System.Net.WebProxy? GetProxyOrGateway()
    {
        GatewaySettings gatewaySettings = _appsettingsMonitor.CurrentValue.GatewaySettings;
        ProxySettings proxySettings = _appsettingsMonitor.CurrentValue.ProxySettings;
        
        if (gatewaySettings.IsEnabled)
        {
            _log.Dbg("Gateway is enabled. It's settings are: {gateway}", gatewaySettings);
            
            Result<Exception, System.Net.WebProxy> result = _webProxyService.GetGateway(gatewaySettings);
            
            if (result.IsFailure)
            {
                _log.Err("Failed to get gateway proxy settings.");
                _log.Dbg("Gateway exception: {gatewayException}", result.Failure);
                return null;
            }
            
            _log.Dbg("Gateway settings retrieved successfully. It's settings now are: {gateway}", gatewaySettings);
            
            return result.Success;
        }
        
        _log.Info("Gateway is not enabled. Checking proxy settings.");

        if (proxySettings.IsEnabled)
        {
            _log.Dbg("Proxy is enabled. It's settings are: {proxy}");
            
            Result<Exception, System.Net.WebProxy> result = _webProxyService.GetProxy(proxySettings);
            
            if (result.IsFailure)
            {
                _log.Err("Failed to get proxy settings.");
                _log.Dbg("Proxy exception: {proxyException}", result.Failure);
                return null;
            }
            
            _log.Dbg("Proxy settings retrieved successfully. It's settings now are: {proxy}", proxySettings);

            return result.Success;
        }

        _log.Info("Proxy is not enabled. No proxy or gateway will be used.");
        
        return null;
    }

    /// <summary>
    /// Callback the SDK invokes when an update arrives. On Linux the downloaded file path is
    /// ignored: the packages are updated by name, and the early return skips the installer.
    /// Elsewhere, filePath is asserted non-null and run through LiveUpdateUtils. An installer
    /// failure reports its error message. A thrown exception reports its full ToString text. Both
    /// paths report through HandleFailureAsync.
    /// </summary>
    private async Task UpdateAgentAsync(string? filePath)
    {
        _log.Info("Update information received");
        
        try
        {
            if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
            {
                PerformLinuxUpdate();
                return;
            }

            if (!TryExecuteUpdate(filePath!, out string errorMessage))
            {
                await HandleFailureAsync(errorMessage);
            }
        }
        catch (Exception ex)
        {
            await HandleFailureAsync(ex.ToString(), ex);
        }
    }

    /// <summary>
    /// The two packages are updated in sequence. If the first call throws, the second is not
    /// attempted, and the exception reaches the catch in UpdateAgentAsync.
    /// </summary>
    private void PerformLinuxUpdate()
    {
        dalvaLinDcaUtils.LiveUpdate.LinuxLiveUpdate.Update(_configuration, "torrelio-dca-and-cloud-connector");
        dalvaLinDcaUtils.LiveUpdate.LinuxLiveUpdate.Update(_configuration, "torrelio-dca-printer-network-agent");
    }

    /// <summary>
    /// The errorMessage out value comes from LiveUpdateUtils.Execute on both the success and the
    /// failure path. The first log line only records the install arguments set in the constructor.
    /// </summary>
    private bool TryExecuteUpdate(string filePath, out string errorMessage)
    {
        _log.Dbg("InstallArgs:WORKFOLDER=" + _appsettingsMonitor.CurrentValue.WorkFolder
                                           + " and REINSTALLMODE=vomus");

        if (_liveUpdateUtils.Execute(filePath, out errorMessage))
        {
            _log.Info("Agent updated successfully via liveupdate.");
            return true;
        }

        _log.Err("Failed to update the agent via liveupdate: {ErrorMessage}", errorMessage);
        return false;
    }

    /// <summary>
    /// Without an exception, the message is logged at Info level; with one, the exception itself is
    /// logged as an error. In both cases an Error status is sent with the current ProductVersion
    /// and the message. A failed notification is only logged and is not retried.
    /// </summary>
    private async Task HandleFailureAsync(string message, Exception? ex = null)
    {
        if (ex is not null)
        {
            _log.Dbg("An error occurred while trying to update the agent: {ExceptionMessage}", ex.Message);
            _log.Err("Exception: {Exception}", ex);
        }
        else
        {
            _log.Info(message);
        }

        var notifyResult = await _agentSdkWrapper.NotifyUpdateStatusAsync(LiveUpdateStatusEnum.Error, SdkSettings.ProductVersion, message);
        if (notifyResult.IsFailure)
        {
            _log.Err("Failed to notify liveupdate about the failure: {LiveupdateFailureMessage}", notifyResult.Failure.Message);
            return;
        }
        
        _log.Info("Liveupdate notified about the failure successfully.");
    }

    /// <summary>
    /// Runs after each successful start. The current ProductVersion and two notification callbacks,
    /// Success and Error with a message, are handed to LiveUpdateUtils, which decides whether
    /// either one is invoked. Exceptions thrown during that call are logged and swallowed.
    /// </summary>
    private void NotifyLiveupdateWhenCalled()
    {
        try
        {
            _log.Info("Notifying liveupdate about the success of the last update with version {productVersion}, if applicable.", SdkSettings.ProductVersion);

            _liveUpdateUtils.IsLiveUpdateSuccessfull(
                SdkSettings.ProductVersion,
                () => _agentSdkWrapper.NotifyUpdateStatusAsync(LiveUpdateStatusEnum.Success, SdkSettings.ProductVersion),
                (errorMessage) => _agentSdkWrapper.NotifyUpdateStatusAsync(LiveUpdateStatusEnum.Error, SdkSettings.ProductVersion, errorMessage)
            );
        }
        catch (Exception ex)
        {
            _log.Dbg("An error occurred while trying to notify liveupdate: {exceptionMessage}", ex.Message);
            _log.Err("Exception: {ex}", ex);
        }
    }

    /// <summary>
    /// Removes extracted files left by earlier updates through the shared LiveUpdateUtils. Errors
    /// are logged only, so a cleanup failure never affects startup.
    /// </summary>
    private void ClearOldFiles()
    {
        try
        {
            _log.Info("Clearing old extracted liveupdate files, if applicable.");
            _liveUpdateUtils.ClearOldExtractedFiles();
        }
        catch (Exception ex)
        {
            _log.Dbg("An error occurred while trying to clear old files: {exceptionMessage}", ex.Message);
            _log.Err("Exception: {ex}", ex);
        }
    }

    /// <summary>
    /// Any failure returns null, which is then passed to SetInstallationId: a missing file, invalid
    /// JSON, or JSON that deserializes to null. The null deserialization case is turned into an
    /// exception so that all three cases take the same catch path.
    /// </summary>
    private string? LoadInstallationData()
    {
        try
        {
            var rawInstallationData = File.ReadAllText(Paths.InstallationDataPath);
            var jsonInstallationData =
                JsonConvert.DeserializeObject<InstallationData>(rawInstallationData)
                ?? throw new JsonSerializationException(
                    $"Deserialization returned null for installationData.json located at: " +
                    $"{Paths.InstallationDataPath}");
            return jsonInstallationData.InstallationId;
        }
        catch (Exception ex)
        {
            _log.Err("Failed to load installationData.json from: " + Paths.InstallationDataPath, ex);
            
            return null;
        }
    }
    
    /// <summary>
    /// Logs the same values that SetupAgentSdkAsync passes to the SDK options, so the two lists
    /// must be kept in step. The server address is logged as its two parts, which the options join
    /// by concatenation.
    /// </summary>
    private void LogSdkConfigurationValues()
    {
        _log.Dbg("Trying to setup Agent SDK with:");
        _log.Dbg("- Agent Display Name: {displayName}", AgentSettings.AgentDisplayName);
        _log.Dbg("- Agent Type: {agentType}", AgentSettings.AgentType);
        _log.Dbg("- Service Name: {serviceName}", AgentSettings.ServiceName);
        _log.Dbg("- Version: {version}", SdkSettings.ProductVersion);
        _log.Dbg("- Module: {module}", AgentSettings.Module);
        _log.Dbg("- Host Type: {hostType}", AgentSettings.HostType);
        _log.Dbg("- Tenant Name: {tenantName}", _appsettingsMonitor.CurrentValue.TenantName);
        _log.Dbg("- Organization Id: {organizationId}", _appsettingsMonitor.CurrentValue.AgentSdkSettings.OrganizationId);
        _log.Dbg("- Server Address: {orbixAddress}{sdkApi}", _appsettingsMonitor.CurrentValue.AgentSdkSettings.ApiAddress, SdkSettings.SdkApi);
        _log.Dbg("- WorkFolder: {workFolder}", _appsettingsMonitor.CurrentValue.WorkFolder);
        _log.Dbg("- Identity Scopes: {identityScops}", AgentSettings.IdentityScopes);
    }
}
