using Microsoft.Extensions.Options;
using dalvaLin.Workstation.Domain.Commons;
using dalvaLin.Workstation.Domain.Orbix;
using dalvaLin.Workstation.Domain.Settings;
using dalvaLin.Workstation.Domain.Settings.LocalSettings;
using dalvaLin.Workstation.Infra.Communication.Proxies.Helper;
using dalvaLin.Workstation.Infra.Helper;
using dalvaLin.Sdk.DataCollector;
using FensaTra.SDK.Setup;

namespace dalvaLin.Workstation.Infra.Orbix;

/// <summary>
/// Configures the data collector SDK singleton from local settings, the agent token and the proxy.
/// </summary>
public class OrbixDataCollectorIntegration : IOrbixDataCollectorIntegration
{
    LocalOrbixSettings _orbixSettings;
    IAppSettingsHelper _appSettingsHelper;
    private readonly IProxyHelper _proxyHelper;

    public OrbixDataCollectorIntegration(IOptions<LocalOrbixSettings> orbixSettings, IAppSettingsHelper appSettingsHelper, IProxyHelper proxyHelper)
    {
        _orbixSettings = orbixSettings.Value;
        _appSettingsHelper = appSettingsHelper;
        _proxyHelper = proxyHelper;
    }

    public void Initialize()
    {
        // Check if the service is enabled
        var deviceEntitlementEnabled = _appSettingsHelper.GetDynamic<bool>("ServiceEnabled:IsEnabled");
        // Nothing is configured unless the ServiceEnabled:IsEnabled lookup reports Success.
        if (!deviceEntitlementEnabled.Success) return;

        // Local agent token was added due to the fact that in the first instance of a new installation, the SDK is not yet authenticated.
        // Therefore, even though this device has an agent token, the SDK does not have access to it and sends a new update (as if it were the first instance) to Orbix.
        string? agentToken = null;  
        // Both a failed result and a thrown exception from AgentSDK fall back to
        // AgentOptions.AgentToken.
        try
        {
            var result = AgentSDK.Instance.GetAgentToken();
            if (result.IsSuccess)
            {
                agentToken = result.Success;
            }
            else
            {
                agentToken = AgentOptions.AgentToken;
            }
        }
        catch
        {
            agentToken = AgentOptions.AgentToken;
        }

        // A proxy failure is not fatal. The SDK is then set up without one.
        var proxyResult = _proxyHelper.ConfigureProxy();

        var sdkResult = DataCollectorSdk.Instance.Setup(config =>
        {
            config
                .SetAgentToken(agentToken)
                .SetDeviceType(AgentOptions.DeviceType)
                .SetTenantName(_orbixSettings.TenantName)
                .SetOrganizationId(_orbixSettings.OrganizationID)
                .SetApiAddress(_orbixSettings.AgentSDKAddress);

            if (proxyResult.IsSuccess)
                config.SetProxy(proxyResult.Success);
        });

        if (sdkResult.IsFailure)
        {
            Console.BackgroundColor = ConsoleColor.DarkRed;
            Console.WriteLine("An error occurred in the Data Collector SDK setup. Message: " +
                              sdkResult.Failure.Message);
            Console.ResetColor();

            // FailFast ends the process at once, without running finally blocks or host shutdown.
            Environment.FailFast("An error occurred in the Data Collector SDK setup. Message: " +
                              sdkResult.Failure.Message);

            return;
        }

        Console.BackgroundColor = ConsoleColor.DarkGreen;
        Console.WriteLine($"Data collector SDK configured.");
        Console.ResetColor();
    }
}
