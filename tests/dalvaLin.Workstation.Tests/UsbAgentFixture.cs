using System.Diagnostics;
using System.Text.Json.Nodes;
using dalvaLin.Workstation.Agent.USB.HostBuilders;
using dalvaLin.Workstation.Domain.Commons;
using dalvaLin.Workstation.Domain.PrintQueue;
using dalvaLin.Workstation.Domain.Readings;
using dalvaLin.Workstation.Domain.Repository;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;

// The agent's SDKs are process-wide singletons and its settings file is fixed: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace dalvaLin.Workstation.Tests;

[CollectionDefinition(Name)]
public class UsbAgentCollection : ICollectionFixture<UsbAgentFixture>
{
    public const string Name = "USB agent";
}

/// <summary>
/// Starts the USB agent as Program does (same host builders), against a cloud stand-in of its own
/// (port 5186, remote settings written here) and the homolog caller stand-in with its two USB
/// printers. Before the start it leaves a print queue marked paused, an old reading and a fresh
/// one, then waits until the daily removal has run (10 s after the start).
/// </summary>
public sealed class UsbAgentFixture : IDisposable
{
    public const int CloudPort = 5186;
    public const string HpSerial = "PHBQK12345";
    public const string BrotherSerial = "E78123B9N456789";
    public const string BlockedSerial = "ZZ-BLOCKED-1";
    public const string OldSerial = "OLD-READING-1";
    public const string StoredSerial = "STORED-READING-1";
    public const string PausedPort = "usb001";

    public string CloudUrl => $"http://127.0.0.1:{CloudPort}";
    public string WorkFolder => "/etc/orbix/printer-usb-agent/work";
    public string ListenersFolder => Path.Combine(WorkFolder, "AgentsMonitor", "listeners");
    public string RemoteSettingsFile { get; }
    public string RecordsFile { get; }
    public IHost Host { get; }
    /// <summary>Readings in the database when the old one was gone.</summary>
    public List<Reading> ReadingsAfterRemoval { get; }

    private readonly Process _cloud;
    private readonly string _runFolder = Path.Combine(Path.GetTempPath(), $"usb-agent-tests-{Environment.ProcessId}");

    public UsbAgentFixture()
    {
        // The agent writes /etc/orbix/printer-usb-agent: only on the private tmpfs of run-tests.sh.
        if (!File.ReadAllLines("/proc/self/mounts").Any(l => l.Split(' ') is [_, "/etc/orbix", "tmpfs", ..]))
            throw new InvalidOperationException("/etc/orbix must be a private tmpfs: run the tests with stubs/run-tests.sh");

        RemoteSettingsFile = Path.Combine(_runFolder, "data", "printer-agent-data-collector-api", "v1", "remote-settings.json");
        RecordsFile = Path.Combine(_runFolder, "requests.jsonl");
        Directory.CreateDirectory(Path.GetDirectoryName(RemoteSettingsFile)!);
        WriteRemoteSettings(downloadHours: 4, downloadMinutes: 0);
        _cloud = StartCloud();

        // The shipped settings, pointed at this cloud.
        if (Directory.Exists(WorkFolder)) Directory.Delete(WorkFolder, true);
        Directory.CreateDirectory("/etc/orbix/printer-usb-agent");
        File.WriteAllText("/etc/orbix/printer-usb-agent/appsettings.json",
            File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "appsettings.json")).Replace("127.0.0.1:5080", $"127.0.0.1:{CloudPort}"));

        Host = BuildAgentHost();

        Host.Services.GetRequiredService<IPrintQueuePauseService>().MarkAsPaused(PausedPort);
        var readings = Host.Services.GetRequiredService<IReadingRepository>();
        readings.Add(new Reading { PortName = "LinuxPort", Manufacturer = "HP", Model = "LaserJet 1020", SerialNumber = OldSerial, DateCollected = DateTime.Now.AddDays(-20) });
        readings.Add(new Reading { PortName = "LinuxPort", Manufacturer = "HP", Model = "LaserJet 1020", SerialNumber = StoredSerial, Firmware = "9.9", DateCollected = DateTime.Now.AddHours(-1) });

        Host.StartAsync().GetAwaiter().GetResult();

        WaitFor(() => !readings.GetAll().Success.Any(r => r.SerialNumber == OldSerial), TimeSpan.FromSeconds(20), "the daily removal of old readings");
        ReadingsAfterRemoval = readings.GetAll().Success.ToList();
    }

    /// <summary>The agent's host, built as Program.Main builds it; settings may be overridden.</summary>
    public static IHost BuildAgentHost(Dictionary<string, string> overrides = null)
    {
        var builder = Microsoft.Extensions.Hosting.Host.CreateDefaultBuilder()
            .LoadConfigFiles()
            .ConfigureServices();
        if (overrides != null)
            builder.ConfigureAppConfiguration(c => c.AddInMemoryCollection(overrides));
        return builder.CreateDirectories().Build();
    }

    /// <summary>
    /// Remote settings served to the agent: Brother blocked by a manufacturer rule, one blocked
    /// serial, counters on, data sent every 15 minutes (so the first scheduled collection runs 15 s
    /// after the start).
    /// </summary>
    public void WriteRemoteSettings(int downloadHours, int downloadMinutes) =>
        File.WriteAllText(RemoteSettingsFile, $$"""
            {
              "MonitoringSettings": {
                "EnableCounterSupplyMonitoring": true,
                "FilterType": "BlockingSpecific",
                "FilterModels": [ { "Manufacturer": "Brother", "Model": "" } ],
                "BlockSerial": [ "{{BlockedSerial}}" ]
              },
              "SyncSettings": {
                "DownloadInterval": { "Hours": {{downloadHours}}, "Minutes": {{downloadMinutes}} },
                "SendMonitoringDataInterval": { "Hours": 0, "Minutes": 15 }
              }
            }
            """);

    public List<JsonNode> Records() =>
        File.Exists(RecordsFile)
            ? File.ReadAllLines(RecordsFile).Where(l => l.Length > 0).Select(l => JsonNode.Parse(l)!).ToList()
            : [];

    public static JsonNode Device(JsonNode record) => record["body"]!["DeviceInfo"]!;

    public List<JsonNode> Devices(string serial, int skip = 0) =>
        Records().Skip(skip).Where(r => ((string)r["path"]!).EndsWith("/Devices") && (string)Device(r)["SerialNumber"] == serial).ToList();

    public List<JsonNode> Statuses(int skip = 0) =>
        Records().Skip(skip).Where(r => ((string)r["path"]!).EndsWith("/printer-search-status")).Select(r => r["body"]!).ToList();

    public JsonNode AppSettings() => JsonNode.Parse(File.ReadAllText(Paths.AppSettings))!;

    /// <summary>
    /// Waits until the first scheduled collection (15 s after the start) has sent its printers and
    /// the stored readings; the next one is 15 minutes later.
    /// </summary>
    public void WaitForScheduledCollection()
    {
        var log = Path.Combine(WorkFolder, "AgentsMonitor", "agent.log");
        WaitFor(() => File.ReadAllText(log).Contains("Total printers monitored"), TimeSpan.FromSeconds(30), "the scheduled collection");
        var readings = Host.Services.GetRequiredService<IReadingRepository>();
        WaitFor(() => !readings.GetAll().Success.Any(), TimeSpan.FromSeconds(30), "the stored readings to be resent");
        Thread.Sleep(500);
    }

    public void DropListenerFile(string eventName) => File.WriteAllText(Path.Combine(ListenersFolder, eventName), "");

    public static void WaitFor(Func<bool> condition, TimeSpan timeout, string what)
    {
        var end = DateTime.UtcNow + timeout;
        while (!condition())
        {
            if (DateTime.UtcNow > end) throw new TimeoutException("Timed out waiting for " + what);
            Thread.Sleep(200);
        }
    }

    private Process StartCloud()
    {
        var start = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true, RedirectStandardError = true };
        foreach (var a in new[] { Path.Combine(AppContext.BaseDirectory, "cloud-stand-in.dll"), CloudPort.ToString(), Path.Combine(_runFolder, "data"), RecordsFile })
            start.ArgumentList.Add(a);
        var cloud = Process.Start(start)!;
        cloud.OutputDataReceived += (_, _) => { };
        cloud.ErrorDataReceived += (_, _) => { };
        cloud.BeginOutputReadLine();
        cloud.BeginErrorReadLine();

        using var http = new HttpClient();
        WaitFor(() =>
        {
            try { return http.GetAsync(CloudUrl + "/").Result != null; }
            catch (AggregateException) { return false; }
        }, TimeSpan.FromSeconds(20), "the cloud stand-in");
        return cloud;
    }

    public void Dispose()
    {
        try { Host.StopAsync(TimeSpan.FromSeconds(5)).GetAwaiter().GetResult(); } catch (Exception) { }
        try { _cloud.Kill(); _cloud.WaitForExit(5000); } catch (Exception) { }
        try { Directory.Delete(_runFolder, true); } catch (Exception) { }
    }
}
