using System.Net;
using System.Text.Json.Nodes;
using dalvaLin.Sdk.DataCollector;
using dalvaLin.Workstation.Domain.Orbix;
using dalvaLin.Workstation.Domain.Parameters;
using dalvaLin.Workstation.Domain.PrintQueue;
using dalvaLin.Workstation.Domain.Printers.Readings;
using dalvaLin.Workstation.Domain.Repository;
using dalvaLin.Workstation.Infra.Orbix;
using FensaTra.SDK.Setup;
using Microsoft.Extensions.DependencyInjection;

namespace dalvaLin.Workstation.Tests;

/// <summary>
/// The USB agent's jobs, run from its start (UsbAgentFixture) against the stand-ins.
/// </summary>
[Collection(UsbAgentCollection.Name)]
public class UsbAgentJobTests(UsbAgentFixture agent)
{
    /// <summary>
    /// Upper bound for every poll in these tests. WaitFor checks its condition every 200 ms until
    /// this time runs out.
    /// </summary>
    private static readonly TimeSpan Wait = TimeSpan.FromSeconds(30);

    /// <summary>
    /// Resolves from the running agent's container, so a test sees the same registrations the
    /// agent's jobs use, not a fresh copy.
    /// </summary>
    private T Get<T>() => agent.Host.Services.GetRequiredService<T>();

    [Fact]
    public void Start_SetsUpTheAgentSdkAndTheDataCollectorSdk()
    {
        var sdk = AgentSDK.Instance;
        Assert.True(sdk.IsStarted);
        Assert.Equal("UsbPrinter", sdk.Options.AgentType);
        Assert.Equal(agent.CloudUrl + "/agent-sdk", sdk.Options.ServerAddress);
        Assert.Equal(Path.Combine(agent.WorkFolder, "AgentsMonitor"), sdk.Options.WorkFolder);
        // Assert.Equal on sequences compares in order, so the listeners must be registered in this
        // order. These event names are the file names DropListenerFile writes.
        Assert.Equal(["SearchAddressStart", "MonitoringSettingsUpdated"], sdk.Options.Listeners.Select(l => l.EventName));
        Assert.NotNull(sdk.LiveUpdateConfiguration);

        // The data collector SDK got the agent SDK's token and reset the search status.
        var token = File.ReadAllText(Path.Combine(agent.WorkFolder, "AgentsMonitor", "agent.token")).Trim();
        // With no skip, Statuses() starts at the first record, which is the reset sent at start
        // before any search has run.
        var reset = agent.Statuses().First();
        Assert.Equal(token, (string)reset["AgentToken"]);
        Assert.Equal(0, (int)reset["PrintersFound"]!);
        Assert.True((bool)reset["IsSearchFinished"]!);
        Assert.False((bool)reset["CantDoSearch"]!);
    }

    [Fact]
    public void RemoteConfiguration_StoresFiltersAndBlockedSerials_WritesSettings_AndIsReloadedByItsListener()
    {
        var filter = Assert.Single(Get<IFilterModelsRepository>().GetAll().Result.Success);
        Assert.Equal(("Brother", "BlockingSpecific"), (filter.Manufacturer, filter.FilterType));
        Assert.True(string.IsNullOrEmpty(filter.Model));
        Assert.NotNull(Get<ISerialBlockRepository>().GetBySerialAsync(UsbAgentFixture.BlockedSerial).Result.Success);
        var settings = agent.AppSettings();
        // 240 is the fixture's remote interval of 4 h 0 min written back in minutes. 15 is the 0 h
        // 15 min send interval.
        Assert.Equal(240, (int)settings["Orbix"]!["DownloadConfigurationInterval"]!);
        Assert.Equal(15, (int)settings["Orbix"]!["SendInformationInterval"]!);
        Assert.True((bool)settings["MonitoringSettings"]!["EnableCounterSupplyMonitoring"]!);

        // 3 h 15 min becomes 3 × 60 + 15 = 195 minutes, the value the wait below looks for once
        // the listener has downloaded the settings.
        agent.WriteRemoteSettings(downloadHours: 3, downloadMinutes: 15);
        try
        {
            agent.DropListenerFile("MonitoringSettingsUpdated");
            UsbAgentFixture.WaitFor(() => (int)agent.AppSettings()["Orbix"]!["DownloadConfigurationInterval"]! == 195, Wait, "the settings download of the listener");
        }
        finally
        {
            // Puts the remote file back to 4 h, so later downloads in other tests write 240 again.
            agent.WriteRemoteSettings(downloadHours: 4, downloadMinutes: 0);
        }
    }

    [Fact]
    public void ScheduledCollection_PostsTheMonitoredPrinter_AndResendsStoredReadings()
    {
        agent.WaitForScheduledCollection();

        // First() because later collections in other tests may post the same serial again.
        var hp = agent.Devices(UsbAgentFixture.HpSerial).First();
        Assert.Equal("Printer", (string)hp["body"]!["DeviceType"]);
        var device = UsbAgentFixture.Device(hp);
        Assert.Equal("HP", (string)device["Manufacturer"]);
        Assert.Equal("LaserJet Pro M404dn", (string)device["Model"]);
        // RawData and ExpertData arrive as JSON strings inside the body, so they are parsed a
        // second time.
        var raw = JsonNode.Parse((string)device["RawData"]!)!;
        Assert.Equal(15230, (int)raw["Counters"]![0]!["Total"]!);
        Assert.Equal("CF258A", (string)raw["Supplies"]![0]!["PartNumber"]);
        Assert.Equal("002.2123A", (string)JsonNode.Parse((string)device["ExpertData"]!)!["Firmware"]);

        // The reading stored before the start went out (once) and was removed.
        var stored = Assert.Single(agent.Devices(UsbAgentFixture.StoredSerial));
        Assert.Equal("9.9", (string)JsonNode.Parse((string)UsbAgentFixture.Device(stored)["ExpertData"]!)!["Firmware"]);

        // The Brother printer is left out by the remote manufacturer rule.
        Assert.Empty(agent.Devices(UsbAgentFixture.BrotherSerial));
    }

    [Fact]
    public void FailedSend_IsStoredAndResentByTheNextMonitoring()
    {
        agent.WaitForScheduledCollection();
        // Cast to the concrete type to reach ForceMonitoringAsync. Its task is not awaited:
        // completion is seen through the refusal count and the reading store.
        var orbix = (OrbixIntegration)Get<IOrbixIntegration>();

        // A cloud that refuses every request: status, device and resend all fail.
        using var refusing = new HttpListener();
        refusing.Prefixes.Add("http://127.0.0.1:5187/");
        refusing.Start();
        var refused = 0;
        _ = Task.Run(() =>
        {
            while (refusing.IsListening)
            {
                var context = refusing.GetContext();
                context.Response.StatusCode = 400;
                context.Response.Close();
                // Interlocked because the test thread reads this counter while the listener task
                // updates it.
                Interlocked.Increment(ref refused);
            }
        });
        // Points the process-wide data collector SDK at the refusing listener. Every later send
        // fails until the finally block restores the address.
        DataCollectorSdk.Instance.Setup(c => c.SetApiAddress("http://127.0.0.1:5187"));
        try
        {
            orbix.ForceMonitoringAsync();
            // Four refusals cover the two statuses, the device post and the resend named in the
            // wait.
            UsbAgentFixture.WaitFor(() => refused >= 4, Wait, "the refused status, device and resend");
        }
        finally
        {
            DataCollectorSdk.Instance.Setup(c => c.SetApiAddress(agent.CloudUrl));
        }
        // The failed HP read is kept as the only stored reading.
        var reading = Assert.Single(Get<IReadingService>().GetAll().Success);
        Assert.Equal(UsbAgentFixture.HpSerial, reading.SerialNumber);

        // Counted before the second run, so Devices(..., before) sees only what this run posted.
        var before = agent.Records().Count;
        orbix.ForceMonitoringAsync();
        UsbAgentFixture.WaitFor(() => !Get<IReadingService>().GetAll().Success.Any(), Wait, "the reading to be resent");

        // The fresh read and the stored one (its read time) both reached the cloud.
        var sent = agent.Devices(UsbAgentFixture.HpSerial, before).Select(d => DateTimeOffset.Parse((string)UsbAgentFixture.Device(d)["DateTimeReadOffSet"]!)).ToList();
        Assert.Equal(2, sent.Count);
        // The stored reading is matched by its read time. DateTimeReadOffSet carries
        // DateCollected, and LocalDateTime converts it back to compare within 1 ms.
        Assert.Contains(sent, t => Math.Abs((t.LocalDateTime - reading.DateCollected).TotalMilliseconds) < 1);
    }

    [Fact]
    public void ForcedMonitoring_SendsItsStatusesAndThePrinters()
    {
        var before = agent.Records().Count;

        // An empty file named after the event in the listeners folder triggers SearchAddressStart,
        // which starts a forced monitoring.
        agent.DropListenerFile("SearchAddressStart");

        UsbAgentFixture.WaitFor(() => agent.Statuses(before).Count >= 2 && agent.Devices(UsbAgentFixture.HpSerial, before).Count > 0, Wait, "the forced monitoring");
        var statuses = agent.Statuses(before);
        // The first status is the search start with nothing found. The second is the finished
        // search with one printer: HP, because Brother is blocked by the remote rule.
        Assert.Equal((0, false, false), ((int)statuses[0]["PrintersFound"]!, (bool)statuses[0]["IsSearchFinished"]!, (bool)statuses[0]["CantDoSearch"]!));
        Assert.Equal((1, true, false), ((int)statuses[1]["PrintersFound"]!, (bool)statuses[1]["IsSearchFinished"]!, (bool)statuses[1]["CantDoSearch"]!));
        Assert.Empty(agent.Devices(UsbAgentFixture.BrotherSerial, before));
    }

    [Fact]
    public void Start_ReleasesQueuesLeftPaused_AndTheDailyRemovalDropsOnlyOldReadings()
    {
        // The watcher released the queue left paused before the start (a no-op on Linux) and
        // recorded it in the history.
        Assert.Empty(Get<IPrintQueuePauseService>().GetPausedPrinters().Success);
        // The fixture marked the port paused, and the start released it. The history keeps both
        // changes in that order.
        var history = Get<IQueuePauseStatusHistoryRepository>().GetAll().Success.Where(h => h.PrinterName == UsbAgentFixture.PausedPort).ToList();
        Assert.Equal([true, false], history.Select(h => h.IsPaused));

        // The fixture captured this list right after the removal, before the first collection
        // resent and deleted the stored readings. The reading from one hour ago survived, while
        // the one from 20 days ago was removed.
        Assert.Contains(agent.ReadingsAfterRemoval, r => r.SerialNumber == UsbAgentFixture.StoredSerial);
        // The old reading was removed before the first collection ran, so it was never posted.
        Assert.Empty(agent.Devices(UsbAgentFixture.OldSerial));
    }
}
