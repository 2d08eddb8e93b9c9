/*
 * Tests the DCA agent's rules through the services its container registers. Each test builds its
 * own DcaAgent, disposed at the end, optionally with a callback that edits its settings JSON. One
 * theory loads each service's own settings file, compares it with the main settings, patches it
 * and reloads it. The other tests run the service monitor against systemctl state kept in a
 * temporary folder, run a shell command through the process executor, and patch remote settings
 * and service rules onto a bare Appsettings.
 */
using System.Diagnostics;
using System.Text.Json.Nodes;
using dalvaLin.DCA.Application.Features.Services.Factory;
using dalvaLin.DCA.Application.Features.Services.Management;
using dalvaLin.DCA.Domain.Features.Process;
using dalvaLin.DCA.Domain.Features.RemoteSettings;
using dalvaLin.DCA.Domain.Features.Services.Appsettings;
using Microsoft.Extensions.Options;

namespace dalvaLin.DCA.Tests;

/// <summary>The rules the DCA's jobs rest on, through the classes Program registers.</summary>
public class DcaRulesTests
{
    /// <summary>
    /// Gives the main settings an enabled proxy, a disabled gateway with its own host and port, and
    /// every listed service enabled, so these sections hold non-default values for the divergence
    /// check and the patch to carry.
    /// </summary>
    private static void WithProxyGatewayAndEveryServiceEnabled(JsonNode s)
    {
        s["ProxySettings"] = JsonNode.Parse("""{"IsEnabled":true,"Host":"127.0.0.8","Port":"3128","Username":"u","Password":"p","BypassedHosts":["a","b"]}""");
        s["GatewaySettings"] = JsonNode.Parse("""{"IsEnabled":false,"Host":"127.0.0.9","Port":"8099","BypassedHosts":["c"]}""");
        var services = s["ServiceSettings"]!.AsObject();
        foreach (var name in new[] { "DCAPrinter", "DCAWorkstation", "DCAWorkstationUSB", "DCAPrintQueue", "DCAThermalMonitorUSB",
                     "DCAThermalMonitor", "DCASupplyWatch", "DCAQueuesMonitor", "DCAWorkstationSoftwareAgent" })
            services[name] = JsonNode.Parse("""{"IsEnabled":true}""");
    }

    [Theory]
    [InlineData("TormeTroerMonitor")]
    [InlineData("TormeTroerUsbMonitor")]
    [InlineData("TORRELIOComputerMonitor")]
    [InlineData("TormeTroQueue")]
    [InlineData("TORRELIOThermalMonitorUSB")]
    [InlineData("TORRELIOThermalMonitor")]
    [InlineData("TORRELIOSupplyWatch")]
    [InlineData("TORRELIOQueuesMonitor")]
    [InlineData("TORRELIOSoftwareMonitor")]
    public void EachAgentsSettings_DivergeFromTheMainOnes_UntilPatchedAndSaved(string serviceName)
    {
        using var dca = new DcaAgent(WithProxyGatewayAndEveryServiceEnabled);
        var main = dca.Get<IOptionsMonitor<Appsettings>>().CurrentValue;
        var service = dca.Get<IServiceFactory>().Create(serviceName);
        var path = dca.Get<IAppsettingsHelper>().GetDcaAppsettingsPath(service.GetType());
        // A local file holding only TenantName makes the service's own settings differ from the
        // main ones before any patch.
        DcaAgent.WriteJson(path, """{"TenantName":"old"}""");

        var local = service.LoadAppsettings();
        Assert.True(local.IsSuccess, local.Failure?.ToString());
        Assert.True(local.Success.DivergesFrom(main).HasDivergences);

        // The patch writes the main values into the service's file; the reload below reads that
        // file back, so it checks what was saved and not the object in memory.
        var patch = service.PatchAppsettings(main, local.Success);
        Assert.True(patch.IsSuccess, patch.Failure?.ToString());

        var saved = service.LoadAppsettings().Success;
        // Reloading gives the same concrete settings type as the first load, and that type no
        // longer differs from the main settings.
        Assert.IsType(local.Success.GetType(), saved);
        Assert.Empty(saved.DivergesFrom(main).Divergences);
    }

    [Fact]
    public async Task ServiceDecision_RunningButDisabledIsStopped_StoppedAndDisabledIsLeftAlone()
    {
        // The systemctl state lives in a temporary folder with one unit running and one stopped;
        // TORRELIOQueuesMonitor is monitored but has no unit there.
        using var systemctl = new SystemctlState();
        systemctl.AddUnit("TormeTroerUsbMonitor", active: true);
        systemctl.AddUnit("TormeTroerMonitor", active: false);
        using var dca = new DcaAgent(s =>
            s["ServiceSettings"]!["MonitoredServices"] = new JsonArray("TormeTroerUsbMonitor", "TormeTroerMonitor", "TORRELIOQueuesMonitor"));

        // The running unit that the default settings leave disabled gets one stop call, the
        // stopped one gets none, no start is issued, and a monitored name with no unit is never
        // passed to systemctl.
        var result = await dca.Get<IServiceMonitor>().ExecuteAsync(CancellationToken.None);

        Assert.True(result.IsSuccess, result.Failure?.ToString());
        Assert.Equal("inactive", systemctl.State("TormeTroerUsbMonitor", "ActiveState"));
        Assert.Equal("inactive", systemctl.State("TormeTroerMonitor", "ActiveState"));
        Assert.Contains("stop TormeTroerUsbMonitor", systemctl.Calls);
        Assert.DoesNotContain("start ", systemctl.Calls);
        Assert.DoesNotContain("TORRELIOQueuesMonitor", systemctl.Calls);
    }

    /// <summary>A command writing more than a pipe holds to both outputs still ends, with its whole output.</summary>
    [Fact]
    public async Task ProcessExecutor_CommandFillingBothPipes_EndsWithItsWholeOutput()
    {
        using var dca = new DcaAgent();
        // Writes 200000 bytes to standard output and as many to standard error, each more than a
        // 64 KiB Linux pipe buffer, so the command only ends if both streams are read while it
        // runs.
        var command = new ProcessStartInfo("/bin/sh", ["-c", "head -c 200000 /dev/zero | tr '\\0' x; head -c 200000 /dev/zero >&2"])
        {
            RedirectStandardOutput = true,
            RedirectStandardError = true,
            UseShellExecute = false
        };

        var result = await dca.Get<IProcessExecutor>().ExecuteAsync(command, "TormeTroerMonitor", TimeSpan.FromSeconds(10));

        Assert.True(result.IsSuccess, result.Failure?.ToString());
        // The result holds standard output alone: exactly 200000 'x' characters that tr made from
        // the zero bytes.
        Assert.Equal(new string('x', 200000), result.Success);
    }

    [Fact]
    public void RemoteSettings_PatchTheApiAddressIntervalAndServiceRules()
    {
        var settings = new Appsettings();
        settings.AgentSdkSettings.SendReadingUrl = "http://old.reading";

        settings.PatchRemoteConfig(new OrbixRemoteSettings { DcaAndCloudConnectorUrl = "https://cloud.local:8443/dca/api?x=1", DownloadInterval = TimeSpan.FromMinutes(2) });

        Assert.Equal("https://cloud.local:8443", settings.AgentSdkSettings.ApiAddress);
        Assert.Equal("", settings.AgentSdkSettings.SendReadingUrl);
        // A two-minute download interval is replaced by four hours, while thirty minutes is kept
        // as given.
        Assert.Equal(TimeSpan.FromHours(4), settings.DownloadInterval);
        settings.PatchRemoteConfig(new OrbixRemoteSettings { DcaAndCloudConnectorUrl = "https://cloud.local", DownloadInterval = TimeSpan.FromMinutes(30) });
        Assert.Equal(TimeSpan.FromMinutes(30), settings.DownloadInterval);

        settings.PatchServiceRules(new ServiceRules
        {
            Rules =
            [
                new Rule { ServiceName = "tormetroermonitor", Active = true },
                new Rule { ServiceName = "TORRELIOQueuesMonitor", Active = true },
                new Rule { ServiceName = "TORRELIOSupplyWatch", Active = false }
            ]
        });

        // MonitoredServices takes "tormetroermonitor" and "TORRELIOSupplyWatch" in rule order, but
        // not TORRELIOQueuesMonitor, even though its rule is active.
        Assert.Equal(["tormetroermonitor", "TORRELIOSupplyWatch"], settings.ServiceSettings.MonitoredServices);
        // The lookup ignores case ("TormeTroerMonitor" matches "tormetroermonitor"); an inactive
        // rule, the queues rule and a name with no rule all give false.
        Assert.True(settings.GetServiceRule("TormeTroerMonitor"));
        Assert.False(settings.GetServiceRule("TORRELIOQueuesMonitor"));
        Assert.False(settings.GetServiceRule("TORRELIOSupplyWatch"));
        Assert.False(settings.GetServiceRule("TormeTroQueue"));
    }
}
