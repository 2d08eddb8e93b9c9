/*
 * Exercises each job of the printer network agent through services taken from the agent's IoC
 * container. One AgentFixture is shared by every test in the "agent" collection, so all of them
 * read and write the same database, settings file, agent log and cloud request records. Tests that
 * change shared state put it back in a finally block, often by downloading the remote
 * configuration again. Others add what they need only when it is missing, so the result does not
 * depend on which test ran before. Private agent methods are reached by reflection so that a job
 * runs once without its timer.
 */
using System.Reflection;
using System.Text.Json.Nodes;
using dalvaLin.PrinterDataCollector.Agent;
using dalvaLin.PrinterDataCollector.Application.Features.AddressesToMonitor.Interfaces;
using dalvaLin.PrinterDataCollector.Application.Features.Configuration;
using dalvaLin.PrinterDataCollector.Application.Features.Discovery;
using dalvaLin.PrinterDataCollector.Application.Features.Events;
using dalvaLin.PrinterDataCollector.Application.Features.Printers.Readings;
using dalvaLin.PrinterDataCollector.Domain.Commons;
using dalvaLin.PrinterDataCollector.Domain.Features.AddressesToMonitor;
using dalvaLin.PrinterDataCollector.Domain.Features.Discovery;
using dalvaLin.PrinterDataCollector.Domain.Features.Events;
using dalvaLin.PrinterDataCollector.Domain.Features.Printers;
using dalvaLin.PrinterDataCollector.Domain.Features.Printers.PrinterReadings;
using dalvaLin.PrinterDataCollector.Domain.Features.RemoteSettings;
using dalvaLin.PrinterDataCollector.Domain.Features.SnmpEntries;
using dalvaLin.PrinterDataCollector.Domain.Features.SnmpEntries.Enums;
using dalvaLin.PrinterDataCollector.Infra.Settings;
using dalvaLin.Sdk.DataCollector;
using dalvaLin.Workstation.Infra.Communication.Proxies.Helper;
using FensaTra.SDK.Setup;
using static dalvaLin.PrinterDataCollector.Tests.AgentFixture;

namespace dalvaLin.PrinterDataCollector.Tests;

/// <summary>
/// One test per job of the printer network agent, each run through the services the
/// agent's IoC joins, against the cloud stand-in, the agent SDK stand-in and the stand-in printers.
/// The cloud's remote settings (stubs/cloud/data/printer-agent-data-collector-api) list the
/// printers 127.0.0.40-.42 as static addresses (the serial of .41 and the address of .42 blocked),
/// the range 127.0.0.44-.47 (printers at .45 and .46) and the broadcast address 127.0.0.48.
/// </summary>
[Collection("agent")]
public class AgentJobTests
{
    /// <summary>
    /// Supplies the work folder, the agent log, the recorded cloud requests and the started agent
    /// that reflection calls run on.
    /// </summary>
    private readonly AgentFixture _fixture;

    public AgentJobTests(AgentFixture fixture) => _fixture = fixture;

    /// <summary>
    /// Single fails when no stored printer, or more than one, carries the serial, so a duplicated
    /// printer fails the test here.
    /// </summary>
    private static Printer PrinterAt(string serial) =>
        Get<IPrintersRepository>().GetAll().Result.Success.Single(p => p.SerialNumber == serial);

    /// <summary>
    /// Reads the repository afresh on each call, so it shows the addresses as they are after the
    /// job just run.
    /// </summary>
    private static List<string> Addresses() =>
        Get<IAddressToMonitorRepository>().GetAll().Result.Success.Select(a => a.AddressName).ToList();

    [Fact]
    public void Start_SetsUpBothSdksAndDownloadsTheRemoteSettings()
    {
        // Assert.Equal compares the sequences in order, so the three listeners must be registered
        // in exactly this order.
        Assert.Equal(new[] { "SearchAddressStart", "SearchAddressStop", "MonitoringSettingsUpdated" },
            AgentSDK.Instance.Options.Listeners.Select(l => l.EventName));
        Assert.NotNull(AgentSDK.Instance.LiveUpdateConfiguration.OnUpdating);
        Assert.NotEmpty(Get<ISnmpEntryRepository>().GetAll().Result.Success);
        // The data collector SDK, set up with the agent token, reset the search status.
        var token = AgentSDK.Instance.GetAgentToken().Success;
        // CloudRequests keeps only records made since the fixture started, so this status post,
        // with the agent's own token and the search marked finished, comes from the agent's start.
        Assert.Contains(_fixture.CloudRequests("/printer-agent-data-collector-api/v1/remote-settings/printer-search-status"),
            r => (string)r["body"]["AgentToken"] == token && (bool)r["body"]["IsSearchFinished"]);
    }

    [Fact]
    public void Start_WhenDisabled_StopsItsOwnServiceAndStartsNothing()
    {
        // The original text is kept so the finally block restores it; every later test and the
        // shared agent read this file.
        var settings = File.ReadAllText(Paths.AppSettings);
        // The log of systemctl calls is in SYSTEMCTL_STANDIN_DIR when that variable is set,
        // otherwise in the fixed folder under /run.
        var calls = Path.Combine(Environment.GetEnvironmentVariable("SYSTEMCTL_STANDIN_DIR") ?? "/run/systemctl-standin", "calls.log");
        // Taken before the new agent starts, so only status posts from this start are counted
        // below.
        var started = DateTimeOffset.Now;
        try
        {
            var disabled = JsonNode.Parse(settings);
            disabled["ServiceEnabled"]["IsEnabled"] = "false";
            File.WriteAllText(Paths.AppSettings, disabled.ToJsonString());

            // A second agent instance reads the disabled flag on start; WaitUntil below polls for
            // up to 30 seconds for the stop call on its own unit.
            new PrinterDataCollectorAgent().StartAsync().Wait();

            WaitUntil(() => File.Exists(calls) && File.ReadAllText(calls).Contains("systemctl stop torrelio-dca-printer-network-agent"));
            // At start the data collector SDK resets the search status, so the absence of any
            // status post shows that nothing was set up.
            Assert.DoesNotContain(_fixture.CloudRequests("/printer-agent-data-collector-api/v1/remote-settings/printer-search-status"),
                r => DateTimeOffset.Parse((string)r["time"]) >= started);
        }
        finally
        {
            File.WriteAllText(Paths.AppSettings, settings);
        }
    }

    [Fact]
    public void DownloadConfiguration_StoresTheRemoteSettingsAndWritesTheIntervals()
    {
        var addresses = Get<IAddressToMonitorRepository>();
        addresses.AddAsync(new AddressToMonitor { AddressName = "127.0.0.58" }).Wait();
        if (!Addresses().Contains("127.0.0.46")) addresses.AddAsync(new AddressToMonitor { AddressName = "127.0.0.46" }).Wait();

        // Fetches the remote settings from the cloud end and stores them in the repositories and
        // the settings file.
        Assert.True(Get<IConfigurationService>().DownloadConfiguration().Result.IsSuccess);

        // The remote settings hold exactly one v3 entry; its stored passwords differ from the
        // plain text but decrypt with the key the fixture wrote.
        var v3 = Get<ISnmpEntryRepository>().GetAll().Result.Success.Single(e => e.Version == SnmpVersion.v3);
        var key = File.ReadAllText(Paths.EncryptionKeysPath);
        Assert.NotEqual("sha-auth-pass", v3.PassWordUserReadV3);
        Assert.Equal("sha-auth-pass", CriptographyHelper.Decrypt(v3.PassWordUserReadV3, key));
        Assert.Equal("aes-priv-pass", CriptographyHelper.Decrypt(v3.PrivacyPassword, key));
        // The serial of .41 and the address of .42 are blocked by the remote settings.
        Assert.NotNull(Get<IBlockSerialRepository>().GetBySerialAsync("STDIN0041").Result.Success);
        Assert.NotNull(Get<IBlockIpRepository>().GetByIpAsync("127.0.0.42").Result.Success);
        Assert.Equal("BlockingSpecific", Get<IFilterModelRepository>().GetDefaultFilterTypeAsync().Result.Success);
        Assert.Single(Get<IUnicastRepository>().GetAll().Result.Success);
        Assert.Single(Get<IBroadcastRepository>().GetAll().Result.Success);
        Assert.True(DiscoverySettings.BroadcastSearchEnabled);
        // Static addresses are added; a stored one outside the static list and the ranges goes.
        var stored = Addresses();
        Assert.Subset(stored.ToHashSet(), new HashSet<string> { "127.0.0.40", "127.0.0.41", "127.0.0.42", "127.0.0.46" });
        Assert.DoesNotContain("127.0.0.58", stored);
        var settings = JsonNode.Parse(File.ReadAllText(Paths.AppSettings));
        // The intervals from the remote settings are written back into the settings file as 240
        // and 60.
        Assert.Equal(240, (int)settings["IntervalDownloadConfiguration"]);
        Assert.Equal(60, (int)settings["IntervalCollectInformation"]);
    }

    [Fact]
    public void Discovery_StoresThePrintersFoundInTheRangeAndByBroadcast()
    {
        var addresses = Get<IAddressToMonitorRepository>();
        // Removing the three addresses first means that finding them afterwards shows this
        // discovery stored them.
        foreach (var address in new[] { "127.0.0.45", "127.0.0.46", "127.0.0.48" }) addresses.RemoveByAddressName(address);
        // The switch at 127.0.9.1 answers a read of the printer MIB, over v2c and v3, with an error.
        Get<IDiscoveryService>().AddUnicastToSearch(new Unicast { IPAddressInitial = "127.0.9.0", IPAddressFinal = "127.0.9.1" }).Wait();

        // Runs one full discovery pass to its end on the calling thread.
        Assert.True(Get<IDiscoveryService>().DoDiscovery(CancellationToken.None).GetAwaiter().GetResult().IsSuccess);

        var stored = Addresses();
        Assert.Contains("127.0.0.45", stored);
        Assert.Contains("127.0.0.46", stored);
        Assert.Contains("127.0.0.48", stored);
        Assert.DoesNotContain("127.0.0.47", stored);
        Assert.DoesNotContain("127.0.9.1", stored);
    }

    /// <summary>
    /// A range whose initial and final address are the same is searched and ends; the SNMP v3
    /// entries with 3DES and AES-256 privacy find the printers that answer only them.
    /// </summary>
    [Fact]
    public void Discovery_FindsV3PrintersWith3DesAndAes256InRangesOfOneAddress()
    {
        // Passwords are encrypted with the same key as stored entries, so discovery can decrypt
        // them.
        var key = File.ReadAllText(Paths.EncryptionKeysPath);
        SnmpEntry V3(string user, string authPassword, AuthenticationDigests digest, string privacyPassword, PrivacyProtocols privacy) => new()
        {
            Name = user, Version = SnmpVersion.v3, Timeout = 2000, Retries = 1, UserReadV3 = user, AuthenticationHash = digest,
            PassWordUserReadV3 = CriptographyHelper.Encrypt(authPassword, key), AuthenticationLevel = privacy,
            PrivacyPassword = CriptographyHelper.Encrypt(privacyPassword, key)
        };
        var entries = Get<ISnmpEntryRepository>();
        try
        {
            // With every other entry removed, only the two v3 entries below can find the printers
            // at .18.2 and .18.3.
            entries.RemoveAll();
            entries.AddAsync(V3("standin-3des", "sha-auth-pass", AuthenticationDigests.SHA1, "3des-priv-pass", PrivacyProtocols.TripleDES)).Wait();
            entries.AddAsync(V3("standin-aes256", "md5-auth-pass", AuthenticationDigests.MD5, "aes256-priv-pass", PrivacyProtocols.AES256)).Wait();
            // Without broadcast addresses or other ranges, only the two one-address ranges added
            // below are searched.
            Get<IBroadcastRepository>().RemoveAll();
            Get<IUnicastRepository>().RemoveAll();
            foreach (var address in new[] { "127.0.18.2", "127.0.18.3" })
                Get<IDiscoveryService>().AddUnicastToSearch(new Unicast { IPAddressInitial = address, IPAddressFinal = address }).Wait();

            // Bounds the whole discovery at two minutes.
            using var limit = new CancellationTokenSource(TimeSpan.FromMinutes(2));
            Assert.True(Get<IDiscoveryService>().DoDiscovery(limit.Token).GetAwaiter().GetResult().IsSuccess);

            // Both one-address ranges were searched and their printers stored.
            Assert.Subset(Addresses().ToHashSet(), new HashSet<string> { "127.0.18.2", "127.0.18.3" });
        }
        finally
        {
            // Downloading again brings back the SNMP entries, the range and the broadcast address
            // that this test removed.
            Get<IConfigurationService>().DownloadConfiguration().Wait();
        }
    }

    [Fact]
    public void DiscoverySchedule_RunsOnlyAtAStoredHourAndMinute()
    {
        var schedules = Get<IDiscoveryDailySearchRepository>();
        // IntervalIsValid is private and takes no arguments; it is invoked on the fixture's agent.
        var intervalIsValid = typeof(PrinterDataCollectorAgent).GetMethod("IntervalIsValid", BindingFlags.NonPublic | BindingFlags.Instance);
        var now = DateTime.Now;
        schedules.RemoveAll();
        schedules.AddAsync(new DiscoveryDailySearch { Hours = now.AddHours(1).Hour, Minutes = now.Minute }).Wait();
        // Example: at 10:25 the only schedule is 11:25. The minute matches but the hour does not,
        // so the result is false.
        Assert.False((bool)intervalIsValid.Invoke(_fixture.Agent, null));

        // With 10:25 now stored, one matching entry is enough to give true, even though 10:26 is
        // stored as well.
        schedules.AddAsync(new DiscoveryDailySearch { Hours = now.Hour, Minutes = now.Minute }).Wait();
        schedules.AddAsync(new DiscoveryDailySearch { Hours = now.AddMinutes(1).Hour, Minutes = now.AddMinutes(1).Minute }).Wait();
        Assert.True((bool)intervalIsValid.Invoke(_fixture.Agent, null));
    }

    [Fact]
    public void Monitoring_PostsTheAllowedPrintersAndResendsAFailedPostAfterTheNextSuccess()
    {
        var monitoring = Get<IAddressToMonitorService>();
        var readings = Get<IReadingsService>();

        // Nothing listens on port 9, so every post of this pass fails and is stored as a reading.
        DataCollectorSdk.Instance.Setup(settings => settings.SetApiAddress("http://127.0.0.1:9"));
        // While the SDK points at port 9, every post fails; the finally block points it back at
        // the cloud so later posts and tests reach it.
        try
        {
            // The pass reports success even though its posts fail.
            Assert.True(monitoring.DoMonitorAllPrinters(CancellationToken.None, 0).Result.IsSuccess);
        }
        finally
        {
            DataCollectorSdk.Instance.Setup(settings => settings.SetApiAddress(CloudAddress));
        }
        var printer = PrinterAt("STDIN0040");
        // The failed post left exactly one stored reading for the printer at .40.
        Assert.Single(readings.GetAllByPrinterID(printer.Id).Result.Success);

        // The second pass posts again and resends the stored reading; WaitUntil polls until that
        // reading is gone.
        Assert.True(monitoring.DoMonitorAllPrinters(CancellationToken.None, 0).Result.IsSuccess);
        WaitUntil(() => !readings.GetAllByPrinterID(printer.Id).Result.Success.Any());

        var posts = _fixture.CloudRequests("/dca-api/v1/Devices").Select(r => r["body"].ToJsonString()).ToList();
        // At least two posts carry STDIN0040: the resent reading and the new one.
        Assert.True(posts.Count(p => p.Contains("STDIN0040")) >= 2);
        // The page counter (12345) and the supplies of the stand-in printer.
        Assert.Contains(posts, p => p.Contains("STDIN0040") && p.Contains("12345") && p.Contains("Black Toner") && p.Contains("Drum Unit"));
        // The organization is the one the DCA agent writes under AgentSdkSettings.
        Assert.All(posts, p => Assert.Contains("\"OrganizationId\":\"local-organization\"", p));
        // The blocked serial (.41) and the blocked address (.42) are never posted.
        Assert.DoesNotContain(posts, p => p.Contains("STDIN0041") || p.Contains("127.0.0.42"));
    }

    [Fact]
    public void Events_StoresTheAlertsMarksTheSolvedOnesAndSendsEachDueOneOnce()
    {
        var collector = Get<IDeviceEventsCollectorService>();
        var events = Get<IEventRepository>();
        // Counts the log lines reporting a sent event with the code and .40's address; the log
        // grows across tests, so counts from before this test are subtracted.
        int Sent(int code) => _fixture.AgentLog.Split('\n')
            .Count(l => l.Contains($"event sent: code {code},") && l.Contains("\"127.0.0.40\""));
        // Gives 1 when the collection pass succeeds, so each Assert.Equal(1, Run()) checks one
        // successful pass.
        int Run() => collector.DoEventCollectorAllPrinters(CancellationToken.None).Result.IsSuccess ? 1 : 0;
        var sentBefore = new[] { 1104, 808, 1101 }.Select(Sent).ToArray();

        Assert.Equal(1, Run());
        var printer = PrinterAt("STDIN0040");
        var open = events.GetAllOpenEventsByPrinter(printer.Id).Result.Success.ToList();
        // The power-up alert is on the blacklist and the second toner alert needs no intervention.
        Assert.Equal(new[] { 808, 1104 }, open.Select(e => e.DescriptionCode).OrderBy(c => c));
        // Nothing is sent yet: an event is due only TimeToEfetivationEvent (10) minutes after it
        // is raised.
        Assert.All(open, e => Assert.False(e.IsSent));

        // Fifteen minutes later (TimeToEfetivationEvent is 10), with a sent event for toner empty
        // that the printer no longer reports.
        var earlier = DateTime.Now.AddMinutes(-15).ToString("yyyy/MM/dd HH:mm:ss");
        // Moving the raise time 15 minutes back makes both events due, since 15 is more than 10.
        foreach (var e in open) { e.DateRaised = earlier; events.UpdateAsync(e).Wait(); }
        // A sent 1101 event that the printer no longer reports must be closed as solved.
        events.AddAsync(new Event { DescriptionCode = 1101, DateRaised = earlier, IsSent = true, PrinterDeviceID = printer.Id }).Wait();
        // Two passes run; the second must send nothing the first already sent.
        Assert.Equal(1, Run());
        Assert.Equal(1, Run());

        // Each of 1104, 808 and 1101 gets exactly one more "event sent" line across both passes.
        Assert.Equal(new[] { 1, 1, 1 }, new[] { 1104, 808, 1101 }.Select((code, i) => Sent(code) - sentBefore[i]));
        Assert.DoesNotContain(events.GetAllOpenEventsByPrinter(printer.Id).Result.Success, e => e.DescriptionCode == 1101);
    }

    [Fact]
    public void ForcedMonitoring_PostsTheSearchStatusAndStopsOnRequest()
    {
        // Writing a file named after an event into this folder raises that event in the agent.
        var listeners = Path.Combine(_fixture.WorkFolder, "listeners");
        var statusPath = "/printer-agent-data-collector-api/v1/remote-settings/printer-search-status";
        bool Finished(DateTimeOffset since, Func<JsonNode, bool> match) => _fixture.CloudRequests(statusPath)
            .Any(r => DateTimeOffset.Parse((string)r["time"]) >= since && (bool)r["body"]["IsSearchFinished"] && match(r));

        var started = DateTimeOffset.Now;
        File.WriteAllText(Path.Combine(listeners, "SearchAddressStart"), "");
        // Waits up to 180 seconds for a finished search status reporting at least four printers
        // found.
        WaitUntil(() => Finished(started, r => (int)r["body"]["PrintersFound"] >= 4), 180);

        started = DateTimeOffset.Now;
        // Only log text written after this length is searched, so messages from the first run do
        // not match.
        var logLength = _fixture.AgentLog.Length;
        File.WriteAllText(Path.Combine(listeners, "SearchAddressStart"), "");
        WaitUntil(() => _fixture.AgentLog.Substring(logLength).Contains("Starting a new forced monitoring."));
        // The stop is sent once the second forced monitoring has started; the test then waits up
        // to 20 seconds for its cancellation message.
        File.WriteAllText(Path.Combine(listeners, "SearchAddressStop"), "");
        WaitUntil(() => _fixture.AgentLog.Substring(logLength).Contains("cancelled by user, on forced monitoring step"), 20);
        // A stopped search still posts a finished status after its start.
        Assert.True(Finished(started, r => true));
    }

    [Fact]
    public void ReadingsRemoval_DropsReadingsOlderThan15Days()
    {
        var readings = Get<IReadingsRepository>();
        // Printer id 9999 is used only for these two readings, 16 and 14 days old.
        readings.AddAsync(new Reading { PrinterID = 9999, DataCollected = DateTime.Now.AddDays(-16) }).Wait();
        readings.AddAsync(new Reading { PrinterID = 9999, DataCollected = DateTime.Now.AddDays(-14) }).Wait();

        // ExecuteRemoval is private and takes one parameter, passed as null.
        typeof(PrinterDataCollectorAgent).GetMethod("ExecuteRemoval", BindingFlags.NonPublic | BindingFlags.Instance)
            .Invoke(_fixture.Agent, new object[] { null });

        // Example: 16 days is past the 15-day limit and is dropped, while 14 days is kept, leaving
        // exactly one reading.
        var left = Assert.Single(readings.GetAllByPrinterID(9999).Result.Success);
        Assert.True(left.DataCollected > DateTime.Now.AddDays(-15));
    }

    [Fact]
    public void LiveUpdate_RunsTheLinuxUpdateAndReportsItsOutcome()
    {
        // apt reads no package source here, so the upgrade finds no package and the agent
        // reports the failure (and nothing leaves the machine).
        var apt = Directory.CreateDirectory(Path.Combine(_fixture.WorkFolder, "apt")).FullName;
        // apt takes its sources from /dev/null and an empty parts folder, and keeps its lists and
        // cache under the work folder; the APT_CONFIG variable points apt at this file.
        Directory.CreateDirectory(Path.Combine(apt, "lists", "partial"));
        Directory.CreateDirectory(Path.Combine(apt, "cache", "archives", "partial"));
        File.WriteAllText(Path.Combine(apt, "apt.conf"),
            $"Dir::Etc::sourcelist \"/dev/null\";\nDir::Etc::sourceparts \"{apt}/none\";\n" +
            $"Dir::State::Lists \"{apt}/lists\";\nDir::Cache \"{apt}/cache\";\n");
        Environment.SetEnvironmentVariable("APT_CONFIG", Path.Combine(apt, "apt.conf"));
        var package = Path.Combine(apt, "printer-network-agent-2.0.0.zip");
        // The update package is an empty file with the version in its name.
        File.WriteAllText(package, "");
        var logLength = _fixture.AgentLog.Length;

        // Raises the LiveUpdate event with the package name, version and file path.
        File.WriteAllText(Path.Combine(_fixture.WorkFolder, "listeners", "LiveUpdate"), $"printer-network-agent 2.0.0 {package}");

        // Waits up to 60 seconds for the Error status, then checks that the request was logged and
        // that the agent's unit name appears in the log.
        WaitUntil(() => _fixture.AgentLog.Substring(logLength).Contains("live update status: Error"), 60);
        var log = _fixture.AgentLog.Substring(logLength);
        Assert.Contains("Received request to update agent.", log);
        Assert.Contains("torrelio-dca-printer-network-agent", log);
    }

    /// <summary>
    /// A printer that does not answer holds the monitoring pass no longer than the completion
    /// interval (MonitorationCompleteInterval seconds); it counts as an error and the pass returns.
    /// </summary>
    [Fact]
    public void Monitoring_ReturnsAfterTheCompletionIntervalWhenAPrinterDoesNotAnswer()
    {
        var addresses = Get<IAddressToMonitorRepository>();
        var stored = addresses.GetAll().Result.Success.ToList();
        // Stored addresses and the process-wide completion interval are saved so that the finally
        // block restores both.
        var completeInterval = MonitorationSettings.MonitorationCompleteInterval;
        try
        {
            // With every stored address removed, the silent socket is the only address the pass
            // monitors.
            addresses.RemoveAll();
            // A printer whose SNMP agent takes the requests but never answers.
            using var silent = new System.Net.Sockets.UdpClient(new System.Net.IPEndPoint(System.Net.IPAddress.Parse("127.0.0.160"), 161));
            addresses.AddAsync(new AddressToMonitor { AddressName = "127.0.0.160" }).Wait();
            // The completion interval is cut to 1 second.
            MonitorationSettings.MonitorationCompleteInterval = 1;

            var watch = System.Diagnostics.Stopwatch.StartNew();
            Assert.True(Get<IAddressToMonitorService>().DoMonitorAllPrinters(CancellationToken.None, 0).Result.IsSuccess);
            // Example: with a 1-second interval the pass must return in under 3 seconds, leaving 2
            // seconds for the rest of the pass.
            Assert.True(watch.Elapsed < TimeSpan.FromSeconds(3), $"took {watch.Elapsed}");
        }
        finally
        {
            // The completion interval and the stored addresses are put back exactly as they were.
            MonitorationSettings.MonitorationCompleteInterval = completeInterval;
            addresses.RemoveAll();
            foreach (var address in stored) addresses.AddAsync(address).Wait();
        }
    }

    /// <summary>
    /// A settings download whose search settings carry no unicast list keeps the stored ranges, so
    /// the addresses inside them stay monitored; one outside them and the static list still goes.
    /// </summary>
    [Fact]
    public void DownloadConfiguration_WithoutAUnicastListKeepsTheAddressesInTheStoredRanges()
    {
        var addresses = Get<IAddressToMonitorRepository>();
        foreach (var address in new[] { "127.0.0.46", "127.0.0.58" })
            if (!Addresses().Contains(address)) addresses.AddAsync(new AddressToMonitor { AddressName = address }).Wait();
        // The search settings carry only the static list, and no unicast list.
        var search = new SearchAddressSettings
        {
            StaticAddress = new[] { "127.0.0.40", "127.0.0.41", "127.0.0.42" }.Select(a => new StaticAddress { Address = a }).ToList()
        };

        // UpdateAddressesToMonitor is private and is invoked with these search settings alone.
        typeof(ConfigurationService).GetMethod("UpdateAddressesToMonitor", BindingFlags.NonPublic | BindingFlags.Instance)
            .Invoke(Get<IConfigurationService>(), new object[] { search });

        var stored = Addresses();
        // The stored range still holds .46, while .58, outside both the range and the static list,
        // is removed.
        Assert.Contains("127.0.0.46", stored);
        Assert.DoesNotContain("127.0.0.58", stored);
    }
}
