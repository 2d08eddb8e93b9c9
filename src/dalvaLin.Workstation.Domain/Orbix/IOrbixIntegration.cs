/*
 * Asynchronous initialization yielding a Result typed on Exception and AgentSDK.
 */
using dalvaLin.Infra.Results;
using FensaTra.SDK.Setup;

namespace dalvaLin.Workstation.Domain.Orbix;

public interface IOrbixIntegration
{
    Task<Result<Exception, AgentSDK>> InitializeAsync();

}
