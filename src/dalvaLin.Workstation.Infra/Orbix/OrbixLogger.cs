/*
 * Forwards a message to the agent SDK's remote logger at the severity matching the given level,
 * returning false only when no SDK instance exists.
 */
using FensaTra.SDK.Setup;
using dalvaLin.Workstation.Infra.Helper;

namespace dalvaLin.Workstation.Infra.Orbix;

/// <summary>
/// Implementação do ILogger do Orbix (remoto), que envia qualquer log 
/// através do agente, diferente do logger do workstation
/// </summary>
public class OrbixLogger : IRemoteLogger
{
    public bool Log(string message, LogLevel level)
    {
        // With no agent SDK instance, nothing is sent and the caller gets false.
        if (AgentSDK.Instance == null)
        {
            return false;
        }

        switch (level)
        {
            case LogLevel.Critical:
                AgentSDK.Log.Critical(message);
                break;
            case LogLevel.Error:
                AgentSDK.Log.Error(message);
                break;
            case LogLevel.Warning:
                AgentSDK.Log.Warning(message);
                break;
            case LogLevel.Information:
                AgentSDK.Log.Information(message);
                break;
            case LogLevel.Debug:
                AgentSDK.Log.Debug(message);
                break;
            // Verbose and Trace both go to the SDK's Trace level.
            case LogLevel.Verbose:
            case LogLevel.Trace:
                AgentSDK.Log.Trace(message);
                break;
        }

        // A level not matched by any case sends nothing yet still returns true.
        return true;
    }
}
