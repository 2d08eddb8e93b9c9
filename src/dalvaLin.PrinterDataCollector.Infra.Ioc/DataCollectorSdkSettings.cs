/*
 * Builds configuration from the agent's JSON settings files, uses it to configure the shared
 * DataCollectorSdk singleton, and returns that instance for the container to hold. A disabled
 * service skips setup. A failed configuration load or a failed setup ends the process.
 */
using Microsoft.Extensions.Configuration;

using dalvaLin.PrinterDataCollector.Domain.Commons;
using dalvaLin.Workstation.Domain.Settings;
using dalvaLin.Workstation.Infra.Communication.Proxies.Helper;
using Microsoft.Extensions.Options;

using dalvaLin.Sdk.DataCollector;

using System;
using System.Net;

namespace dalvaLin.PrinterDataCollector.Infra.Ioc
{
  public class DataCollectorSdkSettings
  {
    public static DataCollectorSdk SetupDataCollectorSdk()
    {
      IConfiguration configuration = null;

      try
      {
        // The development file is optional and added second, so any key it defines overrides the
        // same key from the required main file.
        configuration = new ConfigurationBuilder().AddJsonFile(Paths.AppSettings ,optional: false, reloadOnChange: true).AddJsonFile(Paths.DevAppSettings ,optional: true, reloadOnChange: true).Build();
      }
      catch(Exception ex) 
      {
        // FailFast terminates the process, so the later reads of configuration never run with it
        // still null.
        Environment.FailFast($"Failed read file {Paths.AppSettings}",ex);
      }
      
      // bool.Parse throws if IsEnabled is missing or not true/false, so the key must be present.
      // When it is false, the instance is returned without Setup.
      if (!bool.Parse(configuration.GetSection("ServiceEnabled")["IsEnabled"]))
      {
        return dalvaLin.Sdk.DataCollector.DataCollectorSdk.Instance;
      };
      string agentToken;

      try
      {
        // Whether token retrieval fails or throws, setup continues with the fixed literal token.
        var agentTokenResult = FensaTra.SDK.Setup.AgentSDK.Instance.GetAgentToken();
        if (agentTokenResult.IsSuccess)
        {
          agentToken = agentTokenResult.Success;
        }
        else
        {
          agentToken = "AGENT_TOKEN_PLACEHOLDER";
        }
      }
      catch
      {
        agentToken = "AGENT_TOKEN_PLACEHOLDER";
      }

      IConfigurationSection sdkSettings = configuration.GetSection("AgentSdkSettings");

      // A missing section binds to null, so a default settings object is used and ConfigureProxy
      // still runs.
      ProxyHelper settingsHelper = new(Options.Create(configuration.GetSection(ProxySettings.Position).Get<ProxySettings>() ?? new ProxySettings()),
        Options.Create(configuration.GetSection(GatewaySettings.Position).Get<GatewaySettings>() ?? new GatewaySettings()));

      var resultProxy = settingsHelper.ConfigureProxy();

      var result = DataCollectorSdk.Instance.Setup(config =>
      {
        config.SetAgentToken(agentToken)
        .SetDeviceType("Printer")
        .SetTenantName(configuration["TenantName"])
        .SetOrganizationId(sdkSettings["OrganizationId"])
        .SetApiAddress(sdkSettings["ApiAddress"]);
        // The proxy is applied only when ConfigureProxy succeeded. Otherwise the SDK runs without
        // one.
        if (resultProxy.IsSuccess)
        {
          config.SetProxy(resultProxy.Success as IWebProxy);
        }
      });

      if (result.IsFailure)
      {
        Console.BackgroundColor = ConsoleColor.DarkRed;
        Console.WriteLine($"An error occurred in the Data Collector SDK setup. Message: {result.Failure.Message}");
        Console.ResetColor();

        Environment.FailFast($"An error occurred in the Data Collector SDK setup. Message: {result.Failure.Message}");

        return null;
      }
      else
      {
        Console.BackgroundColor = ConsoleColor.DarkGreen;
        Console.WriteLine("Data collector SDK configured.");
        Console.ResetColor();

        return dalvaLin.Sdk.DataCollector.DataCollectorSdk.Instance;
      }
    }
  }
}
