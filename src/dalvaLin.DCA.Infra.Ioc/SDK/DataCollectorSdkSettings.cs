/*
 * Builds the Data Collector SDK singleton that the container's factory registration returns. It
 * reads the JSON settings file and gets the agent token, falling back to a placeholder. Inside the
 * SDK's Setup callback it sets the token, tenant, organization, API address and an optional
 * gateway or proxy. An unreadable settings file or a failed Setup ends the process, while token
 * and proxy failures only degrade the configuration.
 */
using Microsoft.Extensions.Configuration;
using dalvaLin.DCA.Application.Features.Proxy;
using dalvaLin.DCA.Domain.Commons;
using dalvaLin.DCA.Domain.Features.Proxy;
using dalvaLin.Sdk.DataCollector;
using EVVETOAgents.SDK.Setup;
using System;

namespace dalvaLin.DCA.Infra.Ioc.SDK;

public class DataCollectorSdkSettings
{
    public static DataCollectorSdk SetupDataCollectorSdk()
    {
        IConfiguration configuration = null;
        try
        {
            var env = Environment.GetEnvironmentVariable("DOTNET_ENVIRONMENT");
            configuration = new ConfigurationBuilder()
                   .AddJsonFile(Paths.AppSettings, optional: false, reloadOnChange: false)
                   .Build();
        }
        catch (Exception ex)
        {
            // FailFast ends the process immediately, so configuration is never null past this
            // point.
            Environment.FailFast("Failed read file appsettings.json", ex);
        }

        string agentToken = null;
        try
        {
            var result = AgentSDK.Instance.GetAgentToken();
            if (result.IsSuccess)
            {
                agentToken = result.Success;
            } else
            {
                // A failed or throwing token lookup doesn't stop setup; the SDK gets the
                // placeholder token instead.
                agentToken = "AGENT_TOKEN_PLACEHOLDER";
            }
            
        }
        catch
        {
            agentToken = "AGENT_TOKEN_PLACEHOLDER";
        }

        // TenantName and OrganizationId are read from the configuration root, and ApiAddress from
        // this section.
        var sdkSettings = configuration.GetSection("AgentSdkSettings");
        
        var result2 = DataCollectorSdk.Instance.Setup(config =>
        {
            config
            .SetAgentToken(agentToken)
            .SetDeviceType("generic")
            .SetTenantName(configuration["TenantName"])
            .SetOrganizationId(configuration["OrganizationId"])
            .SetApiAddress(sdkSettings["ApiAddress"]);

            var gatewaySettings = configuration.GetSection("GatewaySettings").Get<GatewaySettings>();
            var proxySettings = configuration.GetSection("ProxySettings").Get<ProxySettings>();

            var webProxyService = new WebProxyService();
            // The gateway takes precedence: proxy settings are used only when no gateway is
            // enabled, so an enabled gateway that fails to resolve gets no proxy fallback.
            if (gatewaySettings != null && gatewaySettings.IsEnabled == true)
            {
                var resultGateway = webProxyService.GetGateWay(gatewaySettings);
                if (resultGateway.IsSuccess)
                {
                    var proxy = resultGateway.Success;
                    config.SetProxy(proxy);
                }
                else
                {
                    // The lookup error is only printed; Setup continues without a proxy.
                    Console.BackgroundColor = ConsoleColor.DarkRed;
                    Console.WriteLine($"An error occurred while configuring the gateway. Message: {resultGateway.Failure.Message}");
                    Console.ResetColor();
                }
                    
            }

            else if (proxySettings != null && proxySettings.IsEnabled == true)
            {
                var resultProxy = webProxyService.GetProxy(proxySettings);
                if (resultProxy.IsSuccess)
                {
                    var proxy = resultProxy.Success;
                    config.SetProxy(proxy);
                } else
                {
                    Console.BackgroundColor = ConsoleColor.DarkRed;
                    Console.WriteLine($"An error occurred while configuring the proxy. Message: {resultProxy.Failure.Message}");
                    Console.ResetColor();
                }
            }
        });
    
        if (result2.IsFailure)
        {
            // The failure is printed to the console before FailFast ends the process.
            Console.BackgroundColor = ConsoleColor.DarkRed;
            Console.WriteLine($"An error occurred in the Data Collector SDK setup. Message: {result2.Failure.Message}");
            Console.ResetColor();
            Environment.FailFast($"An error occurred in the Data Collector SDK setup. Message: {result2.Failure.Message}");
            return null;
        }

        Console.BackgroundColor = ConsoleColor.DarkGreen;
        Console.WriteLine($"Data collector SDK configured.");
        Console.ResetColor();
        // Returns the same Instance that Setup configured, which the container then keeps as its
        // singleton.
        return DataCollectorSdk.Instance;
    }
}
