/*
 * Forwards agent token retrieval, setup, start and live-update status reporting to the single
 * AgentSDK instance and its LiveUpdate module, so callers depend on IAgentSdkWrapper and not on
 * the static SDK. Setup always passes true as its second argument.
 */
using System.Diagnostics.CodeAnalysis;
using dalvaLin.Infra.Results;
using FensaTra.SDK.Modules.LiveUpdate.Models;
using FensaTra.SDK.Setup;

namespace dalvaLin.DCA.Agent.SDK;

[ExcludeFromCodeCoverage]
public class AgentSdkWrapper : IAgentSdkWrapper
{
    public Result<Exception, string> GetAgentToken()
        => AgentSDK.Instance.GetAgentToken();

    public Result<Exception, AgentSDK> Setup(Action<AgentSDKOptions?> agentOptions) 
        => AgentSDK.Instance.Setup(agentOptions, true);

    public Task<Result<Exception, string>> StartAsync() 
        => AgentSDK.Instance.StartAsync();

    public Task<Result<Exception, Unit>> NotifyUpdateStatusAsync(LiveUpdateStatusEnum status, string version, string? message = null)
        => AgentSDK.LiveUpdate.NotifyUpdateStatusAsync(status, version, message);
}
