/*
 * Builds a StatusInfo from search counters plus the agent token held by the AgentSDK singleton.
 * ToStatus fetches the token first, assembles the object, then passes it through ValidateStatus.
 * Either step's failure is returned in place of a status.
 */
using FensaTra.SDK.Setup;
using dalvaLin.Infra.Results;
using System;

namespace dalvaLin.Sdk.DataCollector.Domain.Status
{
    public class StatusService
    {
        public static Result<Exception, StatusInfo> ToStatus(
            int printersFound,
            bool isSearchFinished,
            bool cantDoSearch
        )
        {
            // The token is fetched before anything else, so a token failure returns early and no
            // StatusInfo is built.
            var tokenResult = AgentSDK.Instance.GetAgentToken();

            if (tokenResult.IsFailure)
            {
                // The token's exception becomes this method's failure result unchanged.
                return tokenResult.Failure;
            }

            StatusInfo statusInfo = new StatusInfo
            {
                AgentToken = tokenResult.Success,
                PrintersFound = printersFound,
                IsSearchFinished = isSearchFinished,
                CantDoSearch = cantDoSearch
            };

            Result<Exception, Unit> result = ValidateStatus(statusInfo);

            if (result.IsFailure)
            {
                // A validation failure is returned instead of the built status.
                return result.Failure;
            }

            return statusInfo;
        }

        public static Result<Exception, Unit> ValidateStatus(StatusInfo status)
        {
            return Unit.Successful;
        }
    }
}
