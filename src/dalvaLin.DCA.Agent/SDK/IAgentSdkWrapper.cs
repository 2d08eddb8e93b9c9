/*
 * Declares two contracts around the FensaTra agent SDK: one wraps token, setup, start and
 * update-status calls so each returns a Result, and one sets up the SDK, builds the live update
 * configuration and handles settings changes.
 */
using FensaTra.SDK.Modules.LiveUpdate;
using FensaTra.SDK.Modules.LiveUpdate.Models;
using FensaTra.SDK.Setup;

namespace dalvaLin.DCA.Agent.SDK;

public interface IAgentSdkWrapper
{
    dalvaLin.Infra.Results.Result<Exception, string> GetAgentToken();
    dalvaLin.Infra.Results.Result<Exception, AgentSDK> Setup(Action<AgentSDKOptions> agentOptions);
    Task<dalvaLin.Infra.Results.Result<Exception, string>> StartAsync();
    /// <summary>
    /// The message parameter defaults to null, so callers may report only a status and a version.
    /// </summary>
    Task<dalvaLin.Infra.Results.Result<Exception, dalvaLin.Infra.Results.Unit>> NotifyUpdateStatusAsync(LiveUpdateStatusEnum status, string version, string message = null);
}

public interface ISdkConfigurator
{
    /// <summary>
    /// Attempts to setup the agent sdk.
    /// </summary>
    Task<dalvaLin.Infra.Results.Result<Exception, AgentSDK>> SetupAgentSdkAsync();
    
    /// <summary>
    /// Configures live update.
    /// </summary>
    LiveUpdateConfiguration ConfigLiveUpdate(LiveUpdateConfigurationBuilder builder);
    
    void OnSettingsUpdated();
}
