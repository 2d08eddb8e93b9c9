/*
 * Contract for the SDK client: Setup applies settings and returns the client, and two async
 * getters return config and service-rule text, all as Results.
 */
using dalvaLin.Infra.Results;
using dalvaLin.Sdk.DataCollector.Domain;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;

namespace dalvaLin.Sdk.DataCollector
{
    public interface ISdkClient
    {
        Result<Exception, SdkClient> Setup(Action<Settings> sdkSettingsConfiguration);
        Task<Result<Exception, string>> GetConfigAsync();
        Task<Result<Exception, string>> GetServiceRulesAsync();
    }
}
