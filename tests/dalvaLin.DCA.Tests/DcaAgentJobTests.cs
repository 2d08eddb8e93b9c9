using System.Net;
using System.Text;
using System.Text.Json.Nodes;
using dalvaLin.DCA.Agent;
using dalvaLin.DCA.Agent.Orbix;
using dalvaLin.DCA.Agent.SDK;
using dalvaLin.DCA.Application.Features.Configuration;
using dalvaLin.DCA.Domain.Commons;
using dalvaLin.DCA.Domain.Features.Services.Appsettings;
using dalvaLin.DCA.Infra.Logging;
using dalvaLin.Sdk.DataCollector;
using dalvaLin.Workstation.Infra.Communication.Proxies.Helper;
using FensaTra.SDK.Setup;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Options;

namespace dalvaLin.DCA.Tests;

/// <summary>One test per job of the DCA agent, from its Program and the services it registers.</summary>
public class DcaAgentJobTests
{
    /// <summary>
    /// The --config-proxy arguments take the host, user name and password as Base64 of their UTF-8
    /// bytes, with the port in plain text; for example "bob" becomes "Ym9i".
    /// </summary>
    private static string B64(string text) => Convert.ToBase64String(Encoding.UTF8.GetBytes(text));

    [Fact]
    public void ConfigProxy_WritesTheProxyEncryptedWithANewKey_WithoutStartingTheHost()
    {
        // Proxy is disabled and a TenantName is present, so the later checks show that the proxy
        // is switched on and the other keys are kept.
        DcaAgent.WriteJson(Paths.AppSettings, """{"TenantName":"acme","ProxySettings":{"IsEnabled":false,"BypassedHosts":["a"]}}""");
        // A known old key is seeded so that the NotEqual check below proves a new key was written.
        File.WriteAllText(Paths.EncryptionKeysPath, "old-key");

        // Main is called directly with the proxy command, and no DcaAgent or host is built here.
        Program.Main(["--config-proxy", B64("proxy.local"), "3128", B64("bob"), B64("s3cret")]);

        var proxy = DcaAgent.ReadJson(Paths.AppSettings)["ProxySettings"]!;
        var key = File.ReadAllText(Paths.EncryptionKeysPath);
        Assert.NotEqual("old-key", key);
        Assert.True((bool)proxy["IsEnabled"]!);
        Assert.Equal("proxy.local", (string)proxy["Host"]!);
        Assert.Equal("3128", (string)proxy["Port"]!);
        // The user name and password are stored encrypted, and decrypting them with the key from
        // the keys file must give back the plain values.
        Assert.Equal("bob", CriptographyHelper.Decrypt((string)proxy["Username"]!, key));
        Assert.Equal("s3cret", CriptographyHelper.Decrypt((string)proxy["Password"]!, key));
        Assert.Equal("acme", (string)DcaAgent.ReadJson(Paths.AppSettings)["TenantName"]!);
    }

    [Fact]
    public void Start_ReadsTheSettingsFile_LogsToTheWorkFolder_AndHostsTheWorker()
    {
        // The edit runs before the settings file is written and the host is built, so the options
        // must show the tenant from the file.
        using var dca = new DcaAgent(s => s["TenantName"] = "tenant-from-file");

        Assert.Equal("tenant-from-file", dca.Get<IOptionsMonitor<Appsettings>>().CurrentValue.TenantName);
        Assert.NotNull(dca.Worker);

        dca.Get<ILog>().Info("Start test {Marker}", "marker-1234");
        // Single requires exactly one dca-*.log file in the logs folder.
        var log = Directory.GetFiles(Path.Combine(dca.WorkFolder, "logs"), "dca-*.log").Single();
        // ReadWrite sharing lets the test open the log even while the logger still has it open for
        // writing.
        using var reader = new StreamReader(new FileStream(log, FileMode.Open, FileAccess.Read, FileShare.ReadWrite));
        Assert.Contains("Start test marker-1234", reader.ReadToEnd());
    }

    /// <summary>The second start of the project (dalvaLin.PrinterDataCollector.Agent.Program) hosts the same worker.</summary>
    [Fact]
    public void SecondStart_HostsTheWorkerWithItsDependencies()
    {
        // The helper writes the settings file before the second host is built; the usings dispose
        // the second host before the helper.
        using var dca = new DcaAgent();
        using var host = dalvaLin.PrinterDataCollector.Agent.Program.CreateHostBuilder([]).Build();

        Assert.Single(host.Services.GetServices<IHostedService>().OfType<Worker>());
    }

    [Fact]
    public void OrbixSettings_WrittenToTheRootFolderAndTheWorkFolder_BlankTenantReported()
    {
        using var dca = new DcaAgent();
        var settings = dca.Get<IOptionsMonitor<Appsettings>>().CurrentValue;

        // The settings are converted to the Orbix form and written once, and the loop checks that
        // the same content reached both the root folder and the work folder.
        var result = dca.Get<IOrbixConfigurationWriter>().WriteOrbixConfiguration(settings.ToOrbixSettings());

        Assert.True(result.IsSuccess, result.Failure?.ToString());
        foreach (var folder in new[] { Paths.RootFolder, dca.WorkFolder })
        {
            var orbix = DcaAgent.ReadJson(Path.Combine(folder, "orbix.settings.json"));
            Assert.Equal("stand-in-tenant", (string)orbix["Tenant"]!);
            Assert.Equal("stand-in-organization", (string)orbix["OrganizationId"]!);
            Assert.Equal("http://127.0.0.1:5080", (string)orbix["OrbixAddress"]!);
            Assert.False((bool)orbix["ProxySettings"]!["IsEnabled"]!);
            Assert.Equal("/etc/orbix/agent/printer-network-agent", (string)orbix["PrinterNetworkAgent"]!["WorkFolder"]!);
        }

        // A tenant of only whitespace counts as blank, and the conversion throws
        // ArgumentException.
        settings.TenantName = " ";
        Assert.Throws<ArgumentException>(() => settings.ToOrbixSettings());
    }

    [Fact]
    public async Task AgentSdkSetup_RegistersTheListenerAndLiveUpdate_AndReportsTheLastUpdate()
    {
        using var dca = new DcaAgent();
        // An update to the running version (appsettings "Version") was started before this run.
        DcaAgent.WriteJson(Path.Combine(dca.WorkFolder, "liveupdate", "pending-version"), "1.1.0");

        // The setup runs LiveUpdateUtils.IsLiveUpdateSuccessfull, which reads "1.1.0", deletes the
        // file and reports success because the value matches the running version, ignoring case.
        var result = await dca.Get<ISdkConfigurator>().SetupAgentSdkAsync();

        Assert.True(result.IsSuccess, result.Failure?.ToString());
        Assert.True(AgentSDK.Instance.IsStarted);
        Assert.Equal("http://127.0.0.1:5080/agent-sdk", AgentSDK.Instance.Options.ServerAddress);
        Assert.Contains(AgentSDK.Instance.Options.Listeners, l => l.EventName == "AgentSyncMonitoringRules");
        Assert.NotNull(AgentSDK.Instance.LiveUpdateConfiguration.OnUpdating);
        Assert.False(File.Exists(Path.Combine(dca.WorkFolder, "liveupdate", "pending-version")));
        Assert.Contains("live update status: Success, version 1.1.0", File.ReadAllText(Path.Combine(dca.WorkFolder, "agent.log")));
    }

    [Fact]
    public async Task DataCollectorSdkClient_SetUpWithTheAgentTokenAndTheGateway()
    {
        using var dca = new DcaAgent(s =>
        {
            // Gateway and proxy are both enabled with different hosts; the last assertion expects
            // the gateway's address as the client's web proxy, not the proxy's 127.0.0.8.
            s["GatewaySettings"]!["IsEnabled"] = true;
            s["GatewaySettings"]!["Host"] = "127.0.0.9";
            s["GatewaySettings"]!["Port"] = "8099";
            s["ProxySettings"]!["IsEnabled"] = true;
            s["ProxySettings"]!["Host"] = "127.0.0.8";
            s["ProxySettings"]!["Port"] = "3128";
        });

        await dca.SetUpSdksAsync();

        var client = (SdkClient)dca.Get<ISdkClient>();
        // The client keeps its settings in a private field, so reflection reads _settings.
        var settings = (dalvaLin.Sdk.DataCollector.Domain.Settings)typeof(SdkClient)
            .GetField("_settings", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)!.GetValue(client)!;
        // The client must carry the same token the agent SDK hands out.
        Assert.Equal(AgentSDK.Instance.GetAgentToken().Success, settings.AgentToken);
        Assert.Equal("stand-in-tenant", settings.TenantName);
        Assert.Equal(new Uri("http://127.0.0.9:8099/"), settings.WebProxy.GetProxy(new Uri("http://127.0.0.1:5080/")));
    }

    [Fact]
    public async Task RemoteConfiguration_DownloadedFromTheCloud_IsSavedIntoAppsettings()
    {
        // An old SendReadingUrl is set so that the empty value checked below proves the downloaded
        // configuration replaced it.
        using var dca = new DcaAgent(s => s["AgentSdkSettings"]!["SendReadingUrl"] = "http://old.reading");
        await dca.SetUpSdksAsync();

        var result = await dca.Get<IConfigurationService>().DownloadAndSaveConfigurationAsync();

        Assert.True(result.IsSuccess, result.Failure?.ToString());
        // The download is expected to return a four-hour TimeSpan as its success value.
        Assert.Equal(TimeSpan.FromHours(4), result.Success);
        var saved = DcaAgent.ReadJson(Paths.AppSettings);
        Assert.Equal("http://127.0.0.1:5080", (string)saved["AgentSdkSettings"]!["ApiAddress"]!);
        Assert.Equal("", (string)saved["AgentSdkSettings"]!["SendReadingUrl"]!);
        Assert.Equal(["TormeTroerMonitor", "TormeTroerUsbMonitor"],
            saved["ServiceSettings"]!["MonitoredServices"]!.AsArray().Select(n => (string)n!));
        Assert.True((bool)saved["ServiceSettings"]!["DCAPrinter"]!["IsEnabled"]!);
        Assert.False((bool)saved["ServiceSettings"]!["DCAQueuesMonitor"]!["IsEnabled"]!);
        Assert.Equal("stand-in-tenant", (string)saved["TenantName"]!);
    }

    [Fact]
    public async Task ServiceManagement_OnTheListener_PatchesEachAgent_AndStartsOrRestartsItThroughSystemctl()
    {
        // One unit starts stopped and the other running, so the test can tell a plain start from a
        // restart.
        using var systemctl = new SystemctlState();
        systemctl.AddUnit("TormeTroerMonitor", active: false);
        systemctl.AddUnit("TormeTroerUsbMonitor", active: true);
        // The network agent's shipped settings are copied in so that the keys the DCA does not
        // patch can be compared with it afterwards.
        var shippedPrinter = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "printer-network-agent", "appsettings.json"));
        DcaAgent.WriteJson(Paths.PrinterAppsettings, shippedPrinter);
        // The USB agent's file starts with the tenant "old", so the final check shows it was
        // patched.
        DcaAgent.WriteJson(Paths.PrinterUsbAppsettings, """{"Orbix":{"TenantName":"old"}}""");
        using var dca = new DcaAgent();
        await dca.SetUpSdksAsync();

        // The cloud asks for a sync: the agent SDK runs the listener for the file named after the event.
        DcaAgent.WriteJson(Path.Combine(dca.WorkFolder, "listeners", "AgentSyncMonitoringRules"), "");
        // The wait ends on the USB monitor's start, the last call expected because its restart is
        // a stop followed by a start; the calls made up to then are returned.
        var calls = await systemctl.WaitForCallAsync("start TormeTroerUsbMonitor");

        // Stopped and enabled: started. Running with diverging settings: restarted (stop, then start).
        Assert.Contains("start TormeTroerMonitor", calls);
        Assert.True(calls.IndexOf("stop TormeTroerUsbMonitor") < calls.IndexOf("start TormeTroerUsbMonitor"));
        Assert.Equal("active", systemctl.State("TormeTroerMonitor", "ActiveState"));
        Assert.Equal("active", systemctl.State("TormeTroerUsbMonitor", "ActiveState"));
        // TormeTroerMonitor is expected to be running while its unit-file state stays "disabled".
        Assert.Equal("disabled", systemctl.State("TormeTroerMonitor", "UnitFileState"));
        var printer = DcaAgent.ReadJson(Paths.PrinterAppsettings);
        Assert.Equal("stand-in-tenant", (string)printer["TenantName"]!);
        Assert.Equal("http://127.0.0.1:5080", (string)printer["AgentSdkSettings"]!["ApiAddress"]!);
        Assert.True((bool)printer["ServiceEnabled"]!["IsEnabled"]!);
        // The keys the DCA's model doesn't patch keep the network agent's shipped values.
        var shipped = JsonNode.Parse(shippedPrinter)!;
        Assert.Equal((string)shipped["WorkFolder"]!, (string)printer["WorkFolder"]!);
        Assert.Equal((int)shipped["IntervalExecuteMonitoration"]!, (int)printer["IntervalExecuteMonitoration"]!);
        // This guards against a shipped value of zero, which would let the equality check above
        // pass with a default.
        Assert.NotEqual(0, (int)printer["IntervalExecuteMonitoration"]!);
        Assert.Equal("stand-in-tenant", (string)DcaAgent.ReadJson(Paths.PrinterUsbAppsettings)["Orbix"]!["TenantName"]!);
    }
}
