/*
 * Hosted background service that runs a one-time startup sequence and then hands control to the
 * collector agent's timers. First it writes the Orbix settings file through a resilience pipeline
 * and waits a startup jitter. It then sets up the agent SDK through a second pipeline and
 * configures the data collector SDK with the agent token. The order matters, because the token is
 * read from the agent SDK only after it has been set up. Failures inside the pipelines are thrown
 * as exceptions so the pipelines can act on them. A data collector failure is only logged, and the
 * timers still start.
 */
using System.Diagnostics.CodeAnalysis;
using dalvaLin.DCA.Agent.Orbix;
using dalvaLin.DCA.Agent.Resilience;
using dalvaLin.DCA.Agent.SDK;
using dalvaLin.DCA.Application.Features.Proxy;
using dalvaLin.DCA.Domain.Features.Proxy;
using dalvaLin.DCA.Domain.Features.Services.Appsettings;
using dalvaLin.DCA.Domain.Settings;
using dalvaLin.DCA.Infra.Logging;
using dalvaLin.Infra.Results;
using FensaTra.SDK.Setup;
using dalvaLin.Sdk.DataCollector;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Options;

namespace dalvaLin.DCA.Agent;

[ExcludeFromCodeCoverage(Justification = "Nenhum teste unitário " +
                                          "nessa classe representaria um cenário real")]
public class Worker : BackgroundService
{
    private readonly IDcaServiceCollectorAgent _dcaServiceCollectorAgent;
    private readonly ISdkConfigurator _sdkConfigurator;
    private readonly ISdkClient _sdkClient;
    private readonly IAgentSdkWrapper _agentSdkWrapper;
    private readonly IOptionsMonitor<Appsettings> _appsettingsMonitor;
    private readonly IWebProxyService _webProxyService;
    /// <summary>
    /// Supplies the file-writing and agent SDK setup pipelines, and also, through a static method,
    /// the startup jitter.
    /// </summary>
    private readonly ResiliencePipelines _resiliencePipelines;
    private readonly IOrbixConfigurationWriter _orbixConfigurationWriter;
    private readonly ILog _log;
    
    public Worker(
        IDcaServiceCollectorAgent dca,
        ISdkConfigurator sdkConfigurator,
        ISdkClient sdkClient,
        IAgentSdkWrapper agentSdkWrapper,
        IOptionsMonitor<Appsettings> appsettingsMonitor,
        IWebProxyService webProxyService,
        ResiliencePipelines resiliencePipelines,
        IOrbixConfigurationWriter orbixConfigurationWriter,
        ILog log)
    {
        _dcaServiceCollectorAgent = dca;
        _sdkConfigurator = sdkConfigurator;
        _sdkClient = sdkClient;
        _agentSdkWrapper = agentSdkWrapper;
        _appsettingsMonitor = appsettingsMonitor;
        _webProxyService = webProxyService;
        _resiliencePipelines = resiliencePipelines;
        _orbixConfigurationWriter = orbixConfigurationWriter;
        _log = log;
        _log.Dbg("Start of Worker background service.");
    }

    /// <summary>
    /// Metodo de execução principal do worker, aqui é onde o serviço principal é iniciado.
    /// </summary>
    /// <param name="stoppingToken">Token de cancelamento</param>
    protected override async Task ExecuteAsync(CancellationToken stoppingToken)
    {
        await WriteOrbixSettingsFileAsync(stoppingToken);
        
        // The random delay spreads out agent startups. Because it honours stoppingToken, a stop
        // request during the wait ends ExecuteAsync with a cancellation exception.
        await AwaitUpTo60SecondsBeforeContinuingAsync(stoppingToken);

        await SetupAgentSdkAsync(stoppingToken);

        // This method returns after logging if the token or the setup fails, so the periodic
        // operations below start even without a working data collector SDK.
        ConfigureDataCollectorSdk();
    
        _log.Dbg("Successfully configured background services. Starting periodic operations.");

        await _dcaServiceCollectorAgent.SetupTimersToExecuteAsync(stoppingToken);
    }

    private async Task WriteOrbixSettingsFileAsync(CancellationToken stoppingToken)
    {
        // Each attempt rebuilds the Orbix settings from the current appsettings. A failed Result
        // is converted into an exception so the pipeline can see it. The write is synchronous, so
        // the callback returns an already completed ValueTask.
        await _resiliencePipelines.FileWritingPipeline.ExecuteAsync(ct =>
        {
            var orbixUserSettings = _appsettingsMonitor.CurrentValue.ToOrbixSettings();

            var result = _orbixConfigurationWriter.WriteOrbixConfiguration(orbixUserSettings);
        
            if (result.IsFailure)
            {
                throw new InvalidOperationException($"Failed to write Orbix configuration: {result.Failure.Message}.");
            }
        
            return ValueTask.CompletedTask;
        }, stoppingToken);
    }

    private async Task SetupAgentSdkAsync(CancellationToken stoppingToken)
    {
        // Each pipeline attempt calls SdkConfigurator.SetupAgentSdkAsync afresh, which rebuilds
        // all SDK options. A failed Result is turned into an InvalidOperationException because the
        // pipeline reacts to exceptions, not to Result values.
        await _resiliencePipelines.AgentSdkSetupPipeline.ExecuteAsync(async _ =>
            {
                Result<Exception, AgentSDK> sdkConfigurationResult = await _sdkConfigurator.SetupAgentSdkAsync();
                
                if (sdkConfigurationResult.IsFailure)
                {
                    _log.Info("A failure happened while trying to setup AgentSdk.");
                    _log.Err("Failure message: {SdkSetupFailureMessage}", sdkConfigurationResult.Failure.Message);

                    throw new InvalidOperationException($"Agent SDK setup failed: {sdkConfigurationResult.Failure.Message}");
                }
            }, stoppingToken);
    }

    /// <summary>
    /// The agent token comes from the agent SDK, which must already be set up. The method stops on
    /// a failed lookup and also on a successful lookup that yields a blank token. The device type
    /// is fixed to "generic". The proxy is resolved inside the setup callback.
    /// </summary>
    private void ConfigureDataCollectorSdk()
    {
        dalvaLin.Infra.Results.Result<Exception, string> agentTokenResult = _agentSdkWrapper.GetAgentToken();
        
        if (agentTokenResult.IsFailure)
        {
            _log.Info("Couldn't get agent token to start service. Can't continue.");
            _log.Dbg("Error message: {AgentTokenErrorMessage}.", agentTokenResult.Failure.Message);

            return;
        }
        
        var agentToken = agentTokenResult.Success;

        if (string.IsNullOrWhiteSpace(agentToken))
        {
            _log.Warn("Succesfully read AgentToken from file but it is null or empty. Can't continue.");
            return;
        }

        _log.Dbg("Agent token retrieved successfully.");
        
        Result<Exception, SdkClient> configureSdkResult = _sdkClient.Setup(
            sdkSettingsConfiguration =>
            {
                _log.Dbg("Configuring Data Collector SDK settings.");
                _log.Dbg("Tenant Name: {TenantName}.", _appsettingsMonitor.CurrentValue.TenantName);
                _log.Dbg("Organization ID: {OrganizationId}.", _appsettingsMonitor.CurrentValue.AgentSdkSettings.OrganizationId);
                _log.Dbg("API Address: {ApiAddress}.", _appsettingsMonitor.CurrentValue.AgentSdkSettings.ApiAddress);
                
                sdkSettingsConfiguration
                    .SetAgentToken(agentToken)
                    .SetDeviceType("generic")
                    .SetTenantName(_appsettingsMonitor.CurrentValue.TenantName)
                    .SetOrganizationId(_appsettingsMonitor.CurrentValue.AgentSdkSettings.OrganizationId)
                    .SetApiAddress(_appsettingsMonitor.CurrentValue.AgentSdkSettings.ApiAddress);
                
                var proxy = GetProxyOrGateway();
                
                if (proxy is not null)
                {
                    sdkSettingsConfiguration.SetProxy(proxy);
                }                
            });
        
        if (configureSdkResult.IsFailure)
        {
            _log.Err("Failed to setup data collector sdk.");
            _log.Dbg("Setup exception: {AgentSdkFailure}", configureSdkResult.Failure);
            return;
        }

        _log.Info("Data Collector SDK configured successfully.");
    }
    
    /// <summary>
    /// Uses the same precedence as SdkConfigurator's GetProxyOrGateway: gateway first, no fallback
    /// to the proxy if the gateway lookup fails, and null when neither is enabled. Unlike that
    /// method, it logs both settings up front and logs at debug level.
    /// </summary>
    private System.Net.WebProxy? GetProxyOrGateway()
    {
        GatewaySettings gatewaySettings = _appsettingsMonitor.CurrentValue.GatewaySettings;
        ProxySettings proxySettings = _appsettingsMonitor.CurrentValue.ProxySettings;
        
        _log.Dbg("Gateway settings: {GatewayInfo}", gatewaySettings);
        _log.Dbg("Proxy settings: {ProxyInfo}", proxySettings);
        
        if (gatewaySettings.IsEnabled)
        {
            Result<Exception, System.Net.WebProxy> result = _webProxyService.GetGateway(gatewaySettings);
            
            if (result.IsFailure)
            {
                _log.Err("Failed to get gateway proxy settings.");
                _log.Dbg("Gateway exception: {GatewayFailure}", result.Failure);
                return null;
            }
            
            _log.Dbg("Gateway settings retrieved successfully. It's settings now are: {GatewaySettings}", gatewaySettings);
            
            return result.Success;
        }
        
        _log.Dbg("Gateway is not enabled. Checking proxy settings.");

        if (proxySettings.IsEnabled)
        {
            Result<Exception, System.Net.WebProxy> result = _webProxyService.GetProxy(proxySettings);
            
            if (result.IsFailure)
            {
                _log.Err("Failed to get proxy settings.");
                _log.Dbg("Proxy exception: {ProxyFailure}", result.Failure);
                return null;
            }
            
            _log.Dbg("Proxy settings retrieved successfully. It's settings now are: {ProxySettings}", proxySettings);

            return result.Success;
        }

        _log.Dbg("Proxy is not enabled. No proxy or gateway will be used.");
        
        return null;
    }

    private async Task AwaitUpTo60SecondsBeforeContinuingAsync(CancellationToken stoppingToken)
    {
        TimeSpan jitter = ResiliencePipelines.GetStartupJitter();
        // F0 rounds to whole seconds in the log only; for example, a jitter of 42.6 seconds is
        // logged as 43s, while the delay still lasts the full 42.6 seconds.
        _log.Info($"Starting with {jitter.TotalSeconds:F0}s startup jitter to stagger agent initialization...");
        await Task.Delay(jitter, stoppingToken);
    }
}
