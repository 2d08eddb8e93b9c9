/*
 * These tests check the agent's filtering, reading storage, device mapping and discovery rules
 * through its service container, without the running fixture. Each test builds its own host, which
 * is not started, with DbSettings:DatabaseLocation overridden to a new temp file, so each test
 * begins with an empty database. The collection's fixture must exist first, because it writes the
 * agent's settings file that BuildAgentHost reads. Dispose disposes the host and then deletes that
 * database file.
 */
using System.Text.Json.Nodes;
using dalvaLin.Sdk.DataCollector.Domain.Payload;
using dalvaLin.Workstation.Application.Features.Collectors;
using dalvaLin.Workstation.Domain.Exceptions;
using dalvaLin.Workstation.Domain.FilterRules;
using dalvaLin.Workstation.Domain.Parameters;
using dalvaLin.Workstation.Domain.Printers;
using dalvaLin.Workstation.Domain.Printers.Collectors;
using dalvaLin.Workstation.Domain.Printers.Details.Resolvers;
using dalvaLin.Workstation.Domain.Printers.Readings;
using dalvaLin.Workstation.Domain.Readings;
using dalvaLin.Workstation.Domain.Repository;
using dalvaLin.Workstation.Domain.Serial;
using dalvaLin.Workstation.Domain.Settings.LocalSettings;
using dalvaLin.Workstation.Domain.Settings.SDKSettings;
using dalvaLin.Workstation.Infra.Helper;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Options;

namespace dalvaLin.Workstation.Tests;

/// <summary>
/// The rules the USB agent's jobs rest on, through the agent's container (built as Program builds
/// it, not started) on a database of its own.
/// </summary>
[Collection(UsbAgentCollection.Name)]
public class UsbAgentRuleTests : IDisposable
{
    /// <summary>
    /// xUnit creates a new class instance for each test, so each test gets its own database file
    /// name.
    /// </summary>
    private readonly string _database = Path.Combine(Path.GetTempPath(), $"usb-agent-rules-{Guid.NewGuid():N}.db");
    private readonly IHost _host;

    // The fixture puts the agent's settings file in place.
    public UsbAgentRuleTests(UsbAgentFixture agent) =>
        _host = UsbAgentFixture.BuildAgentHost(new() { ["DbSettings:DatabaseLocation"] = _database });

    public void Dispose()
    {
        _host.Dispose();
        File.Delete(_database);
    }

    /// <summary>
    /// Resolves from this test's own host, so repositories and services work on this test's
    /// database only.
    /// </summary>
    private T Get<T>() => _host.Services.GetRequiredService<T>();

    /// <summary>
    /// Returns the manufacturers of the collected printers in the collector's order. The asserts
    /// compare against ordered lists, so the order matters.
    /// </summary>
    private List<string> Collect() =>
        Get<IUSBPrinterCollector>().CollectDataAsync().Result.Select(p => p.Manufacturer).ToList();

    [Fact]
    public void Settings_AreValidatedWhenTheAgentReadsThem()
    {
        // An empty value overrides the tenant name from the settings file.
        using var host = UsbAgentFixture.BuildAgentHost(new() { ["Orbix:TenantName"] = "" });

        // Validation runs when the options value is first read, not when the host is built.
        var error = Assert.Throws<SettingsException>(() => host.Services.GetRequiredService<IOptions<LocalOrbixSettings>>().Value);
        Assert.Contains("Orbix:TenantName is required", error.Message);
    }

    [Fact]
    public void ServiceDisabled_StopsTheAgentOnLinux()
    {
        // This is the settings file the fixture wrote. Any host built while it is changed reads
        // the change, so the original text is kept for the finally block.
        var settingsFile = "/etc/orbix/printer-usb-agent/appsettings.json";
        var settings = File.ReadAllText(settingsFile);
        // The replacement only matches the exact text "IsEnabled": true with one space, as the
        // settings file writes it.
        File.WriteAllText(settingsFile, settings.Replace("\"IsEnabled\": true", "\"IsEnabled\": false"));
        try
        {
            _host.StartAsync().Wait();
            // Passes only if the agent itself raises ApplicationStopping within 10 s of starting.
            Assert.True(_host.Services.GetRequiredService<IHostApplicationLifetime>().ApplicationStopping.WaitHandle.WaitOne(TimeSpan.FromSeconds(10)));
        }
        finally
        {
            File.WriteAllText(settingsFile, settings);
        }
    }

    [Fact]
    public void ModelFiltersAndSerialBlock_DecideWhichPrintersAreCollected()
    {
        var filters = Get<IFilterModelsRepository>();

        // Monitoring only the listed model ("... series" is resolved away): the other printer falls
        // under the inverted default and is left out.
        filters.AddAsync(new FilterModels { Manufacturer = "Brother", Model = "HL-L3270CDW", FilterType = "MonitoringSpecific" }).Wait();
        // Only the listed Brother model is kept. HP has no rule, and with a MonitoringSpecific
        // rule present it falls under the inverted default and is left out.
        Assert.Equal(["Brother"], Collect());

        // Blocking the Brother printer's serial removes the last printer the model rule kept.
        Get<ISerialBlockRepository>().AddAsync(new BlockSerial(UsbAgentFixture.BrotherSerial)).Wait();
        Assert.Empty(Collect());

        // An exact model rule wins over its manufacturer's rule; the manufacturer rule covers the
        // other models; a manufacturer with no rule is monitored.
        filters.RemoveAll();
        // The manufacturer rule has an empty model and blocks every HP model. The next rule names
        // one HP model to monitor.
        filters.AddAsync(new FilterModels { Manufacturer = "HP", Model = "", FilterType = "BlockingSpecific" }).Wait();
        filters.AddAsync(new FilterModels { Manufacturer = "HP", Model = "LaserJet Pro M404dn", FilterType = "MonitoringSpecific" }).Wait();
        var rules = Get<IMonitoringFilterService>();
        Assert.True(rules.ShouldMonitorModel("LaserJet Pro M404dn", "HP"));
        // This other HP model has no exact rule, so the manufacturer's blocking rule applies.
        Assert.False(rules.ShouldMonitorModel("LaserJet M110w", "HP"));
        Assert.False(rules.ShouldMonitorManufacturer("HP"));
        // Brother has no rule here, so it is monitored.
        Assert.True(rules.ShouldMonitorManufacturer("Brother"));
    }

    [Fact]
    public void Readings_AreRemovedOneByOne_WithTheirFirmware_AndOnlyOldOnesByAge()
    {
        var readings = Get<IReadingService>();
        // The service takes printers and stores them as readings, keeping their firmware.
        readings.Add(new USBPrinter { PortName = "LinuxPort", Manufacturer = "HP", Model = "A", SerialNumber = "A1", Firmware = "1.0" });
        readings.Add(new USBPrinter { PortName = "LinuxPort", Manufacturer = "HP", Model = "B", SerialNumber = "B1", Firmware = "2.0" });

        // Every Linux reading has the same port: removing B must leave A.
        readings.Remove(readings.GetAll().Success.Single(r => r.SerialNumber == "B1"));
        // Removing B leaves A with its own serial and firmware, so the removal did not match on
        // the shared port.
        var left = Assert.Single(readings.GetAll().Success);
        Assert.Equal(("A1", "1.0"), (left.SerialNumber, left.Firmware));

        // Added straight through the repository with a date 16 days back. The service's Add sets
        // no collection date.
        Get<IReadingRepository>().Add(new Reading { PortName = "LinuxPort", SerialNumber = "OLD", DateCollected = DateTime.Now.AddDays(-16) });
        // 16 days is past the 15-day limit, so only OLD goes. A1 has a current date and stays.
        readings.RemoveByDaysOld(15);
        Assert.Equal(["A1"], readings.GetAll().Success.Select(r => r.SerialNumber));
    }

    [Fact]
    public void ConvertToDevice_MapsAPrinterAndAStoredReading()
    {
        // The DateTime kind is Unspecified, so new DateTimeOffset(read) uses the local offset. The
        // mapping must give the same offset.
        var read = new DateTime(2026, 3, 4, 5, 6, 7);
        var printer = new USBPrinter { PortName = "LinuxPort", Manufacturer = "HP", Model = "LaserJet Pro M404dn", SerialNumber = "S1", Firmware = "F1", LastDataCollected = read };
        printer.AddCounter(new Counter { Total = 10, Mono = 10, Type = "Total" });

        var device = DeviceInfo.ConvertToDevice(printer);
        Assert.Equal(("HP", "LaserJet Pro M404dn", "S1", new DateTimeOffset(read)), (device.Manufacturer, device.Model, device.SerialNumber, device.DateTimeReadOffSet));
        Assert.Equal(10, (int)JsonNode.Parse(device.RawData)!["Counters"]![0]!["Total"]!);
        var expert = JsonNode.Parse(device.ExpertData)!;
        // ExpertData carries the firmware, the port name as PortAddress, and the printer type
        // Local.
        Assert.Equal(("F1", "LinuxPort", "Local"), ((string)expert["Firmware"], (string)expert["PortAddress"], (string)expert["PrinterType"]));

        // Without counters and supplies there is no raw data.
        Assert.Null(DeviceInfo.ConvertToDevice(new USBPrinter { SerialNumber = "S2", LastDataCollected = read }).RawData);

        // A stored reading with only supplies still gets RawData, unlike the printer with neither
        // counters nor supplies above.
        var reading = new Reading { PortName = "LinuxPort", Manufacturer = "HP", Model = "M1", SerialNumber = "S3", Firmware = "F3", DateCollected = read, SuppliesList = [new Supply { PartNumber = "P1" }] };
        var fromReading = DeviceInfo.ConvertToDevice(reading);
        Assert.Equal(("S3", new DateTimeOffset(read)), (fromReading.SerialNumber, fromReading.DateTimeReadOffSet));
        Assert.Equal("P1", (string)JsonNode.Parse(fromReading.RawData)!["Supplies"]![0]!["PartNumber"]);
        Assert.Equal("F3", (string)JsonNode.Parse(fromReading.ExpertData)!["Firmware"]);
    }

    /// <summary>
    /// The collector lets an exact model rule win over its manufacturer's blocking rule.
    /// </summary>
    [Fact]
    public void Collector_AModelRuleWinsOverItsManufacturersBlockingRule()
    {
        var filters = Get<IFilterModelsRepository>();
        filters.AddAsync(new FilterModels { Manufacturer = "HP", Model = "", FilterType = "BlockingSpecific" }).Wait();
        filters.AddAsync(new FilterModels { Manufacturer = "HP", Model = "LaserJet Pro M404dn", FilterType = "MonitoringSpecific" }).Wait();

        // The exact model rule keeps the HP printer despite the HP blocking rule. Brother has no
        // rule, so both are collected in the caller's order.
        Assert.Equal(["HP", "Brother"], Collect());
    }

    /// <summary>
    /// A caller that logs more to stderr than a pipe holds still gives its discovery.
    /// </summary>
    [Fact]
    public void Discovery_ReadsACallerThatLogsALot()
    {
        var script = Path.Combine(Path.GetTempPath(), $"loud-caller-{Guid.NewGuid():N}.sh");
        // The script writes 200000 bytes to stderr, then execs the real caller with the same
        // arguments. The discovery must drain stderr or the caller blocks.
        File.WriteAllText(script, $"#!/bin/sh\nhead -c 200000 /dev/zero | tr '\\0' x >&2\nexec '{Path.Combine(AppContext.BaseDirectory, "torrelio.UsbHomologLib.Caller")}' \"$@\"\n");
        // The script needs the user execute bit to be started as the caller.
        File.SetUnixFileMode(script, UnixFileMode.UserRead | UnixFileMode.UserWrite | UnixFileMode.UserExecute);
        try
        {
            // ActivatorUtilities fills the collector's services from the container and passes the
            // script path as the extra string argument.
            var collector = ActivatorUtilities.CreateInstance<LoudCallerCollector>(_host.Services, script);
            // Run on its own task so a blocked discovery fails the timeout below instead of
            // hanging the test.
            var discovery = Task.Run(collector.Discovery);

            Assert.True(discovery.Wait(TimeSpan.FromSeconds(20)), "the discovery did not return");
            Assert.Equal(2, discovery.Result.Printers.Count);
        }
        finally
        {
            File.Delete(script);
        }
    }

    private class LoudCallerCollector(IManufacturerResolver manufacturerResolver, IModelResolver modelResolver, IRemoteLogger remoteLogger, IMonitoringFilterService monitoringFilterService, IBlockSerialService blockSerialService, IAppSettingsHelper appSettingsHelper, string caller)
        : LinuxUsbPrinterCollector(manufacturerResolver, modelResolver, remoteLogger, monitoringFilterService, blockSerialService, appSettingsHelper)
    {
        /// <summary>
        /// The only change from the Linux collector: discovery starts the loud script instead of
        /// the caller.
        /// </summary>
        protected override string ResolveCallerExecutablePath() => caller;
    }
}
