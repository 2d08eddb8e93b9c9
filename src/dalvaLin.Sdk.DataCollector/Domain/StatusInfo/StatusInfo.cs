/*
 * Builds the monitoring status sent by SendMonitoringStatusAsync, pairing the search progress
 * figures with a token obtained from the agent SDK.
 */
using FensaTra.SDK.Setup;
using dalvaLin.Infra.Results;

namespace dalvaLin.Sdk.DataCollector.Domain.StatusInfo;

public class StatusInfo
{
    public string AgentToken { get; set; }
    public int PrintersFound { get; set; }
    public bool IsSearchFinished { get; set; }
    public bool CantDoSearch { get; set; }
}

public class StatusService
{
    public static Result<Exception, StatusInfo> ToStatus(int printersFound, bool isSearchFinished, bool cantDoSearch)
    {
        // The token is fetched first, so a token failure returns before any status object is
        // built.
        var tokenResult = AgentSDK.Instance.GetAgentToken();
        if (tokenResult.IsFailure)
        {
            return tokenResult.Failure;
        }

        var status = new StatusInfo
        {
            AgentToken = tokenResult.Success,
            PrintersFound = printersFound,
            IsSearchFinished = isSearchFinished,
            CantDoSearch = cantDoSearch
        };

        var validationResult = ValidateStatus(status);
        if (validationResult.IsFailure)
        {
            return validationResult.Failure;
        }

        return status;
    }

    /// <summary>
    /// Returns success for every status, so ToStatus fails only when the token lookup does.
    /// </summary>
    public static Result<Exception, Unit> ValidateStatus(StatusInfo status)
    {
        return Unit.Successful;
    }
}
