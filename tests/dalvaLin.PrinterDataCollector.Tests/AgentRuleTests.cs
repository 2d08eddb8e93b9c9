/*
 * Checks, on the single agent the "agent" collection's fixture starts, three rules the monitoring
 * and events jobs depend on: how model filters decide whether a manufacturer or model is
 * monitored, how EventGenerator drops or keeps printer alerts under the Include parameters, and
 * that a model rule lets a printer be monitored under a blocked manufacturer. The tests change the
 * shared filter table and parameters, and undo that in finally: filters by calling
 * DownloadConfiguration, parameters by setting them back to "False", so the next test in the
 * collection starts from the same state.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.PrinterDataCollector.Application.Features.AddressesToMonitor.Interfaces;
using dalvaLin.PrinterDataCollector.Application.Features.Configuration;
using dalvaLin.PrinterDataCollector.Domain.Features.AddressesToMonitor;
using dalvaLin.PrinterDataCollector.Domain.Features.Events;
using dalvaLin.PrinterDataCollector.Domain.Features.RemoteSettings;
using dalvaLin.PrinterDataCollector.Domain.Features.SnmpEntries;
using dalvaLin.PrinterDataCollector.Infra.PrinterEvents;
using static dalvaLin.PrinterDataCollector.Tests.AgentFixture;

namespace dalvaLin.PrinterDataCollector.Tests;

/// <summary>
/// The rules the monitoring and events jobs rest on, on the agent's own classes and settings store.
/// </summary>
[Collection("agent")]
public class AgentRuleTests
{
    /// <summary>
    /// Taking the fixture ties this class to the collection's one running agent; the tests reach
    /// its services through the static Get imported from AgentFixture.
    /// </summary>
    public AgentRuleTests(AgentFixture fixture)
    {
    }

    [Fact]
    public void ModelFilters_AModelRuleBeatsItsMakersAndTheDefaultDecidesTheRest()
    {
        var filters = Get<IFilterModelRepository>();
        var monitor = Get<IMonitorService>();
        try
        {
            // Clears every filter so only the rules added below decide.
            filters.RemoveAll();
            // The rule with empty manufacturer and model is the default; with BlockingSpecific
            // only listed entries are blocked, so ACME and its model X2 are blocked, X1 is let
            // through by its own model rule, and the unlisted maker "Other" is monitored.
            filters.AddAsync(new FilterModel { Manufacturer = "", Model = "", FilterType = "BlockingSpecific" }).Wait();
            filters.AddAsync(new FilterModel { Manufacturer = "ACME", Model = "", FilterType = "BlockingSpecific" }).Wait();
            filters.AddAsync(new FilterModel { Manufacturer = "ACME", Model = "X1", FilterType = "MonitoringSpecific" }).Wait();
            Assert.False(monitor.ShouldMonitorManufacturer("ACME"));
            Assert.True(monitor.ShouldMonitorModel("X1", "ACME"));
            Assert.False(monitor.ShouldMonitorModel("X2", "ACME"));
            Assert.True(monitor.ShouldMonitorModel("Z", "Other"));

            // With monitoring of listed printers only, an unlisted model is left out.
            filters.RemoveAll();
            // With a MonitoringSpecific default only listed entries are monitored, so X1 passes
            // and "Other" model "Z" is left out.
            filters.AddAsync(new FilterModel { Manufacturer = "", Model = "", FilterType = "MonitoringSpecific" }).Wait();
            filters.AddAsync(new FilterModel { Manufacturer = "ACME", Model = "X1", FilterType = "MonitoringSpecific" }).Wait();
            Assert.True(monitor.ShouldMonitorModel("X1", "ACME"));
            Assert.False(monitor.ShouldMonitorModel("Z", "Other"));
        }
        finally
        {
            Get<IConfigurationService>().DownloadConfiguration().Wait();
        }
    }

    [Fact]
    public void EventGeneration_AppliesTheBlacklistAndTheIncludeSettings()
    {
        // The device Id 7 is what each generated event carries as PrinterDeviceID; the Alert
        // helper defaults to training 3 and the description "Alert".
        var generator = new EventGenerator(new PrinterDevice { Id = 7 });
        Alert Alert(int code, int training = 3, string description = "Alert") =>
            new() { DescriptionCode = code, Training = training, Description = description };
        try
        {
            // With the Include parameters at False, each of these gives null: a power-up alert,
            // code 1104 with training 7, and codes 1, 4242 and -1.
            Assert.Null(generator.GetEvent(Alert(503, description: "Power up")));
            Assert.Null(generator.GetEvent(Alert(1104, training: 7)));
            Assert.Null(generator.GetEvent(Alert(1)));
            Assert.Null(generator.GetEvent(Alert(4242, description: "Vendor alert")));
            Assert.Null(generator.GetEvent(Alert(-1)));

            // The same generator instance gives events once these are set, so it reads the
            // parameters when GetEvent runs, not when it is built.
            SetParameter("IncludeOtherAlerts", "True");
            SetParameter("IncludeAllAlerts", "True");
            SetParameter("IncludePrinterOfflineAlerts", "True");
            Assert.NotNull(generator.GetEvent(Alert(1)));
            Assert.NotNull(generator.GetEvent(Alert(4242, description: "Vendor alert")));
            Assert.NotNull(generator.GetEvent(Alert(-1)));

            // Code 1104 with the default training 3 gives an event, unlike training 7 above, and
            // the description's trailing spaces are trimmed.
            var generated = generator.GetEvent(Alert(1104, description: "Black toner low  "));
            Assert.Equal((1104, 7, "Black toner low"), (generated.DescriptionCode, generated.PrinterDeviceID, generated.Description));
        }
        finally
        {
            // Set back to "False" rather than removed: SetParameter adds a parameter that is
            // missing and updates one that exists.
            SetParameter("IncludeOtherAlerts", "False");
            SetParameter("IncludeAllAlerts", "False");
            SetParameter("IncludePrinterOfflineAlerts", "False");
        }
    }

    /// <summary>
    /// Monitoring asks the model rule alone, so a model allowed under a blocked manufacturer is
    /// still monitored.
    /// </summary>
    [Fact]
    public void Monitoring_AModelRuleWinsOverItsManufacturersBlockingRule()
    {
        var filters = Get<IFilterModelRepository>();
        var communication = Get<IPrinterCommunicationServiceFactory>()
            .Create(new AddressToMonitor { AddressName = "127.0.0.40" }, Get<ISnmpEntryRepository>());
        var read = communication.GetPrinterProperties().Result.Success;
        try
        {
            filters.RemoveAll();
            // The manufacturer is blocked as a whole, while its exact model is listed for
            // monitoring.
            filters.AddAsync(new FilterModel { Manufacturer = read.Brand, Model = "", FilterType = "BlockingSpecific" }).Wait();
            filters.AddAsync(new FilterModel { Manufacturer = read.Brand, Model = read.Model, FilterType = "MonitoringSpecific" }).Wait();

            var monitored = Get<IAddressToMonitorService>().DoMonitorSinglePrinter(communication, CancellationToken.None).Result;

            // The null-conditional turns a filtered-out printer with no Success into a failed
            // assertion rather than a NullReferenceException.
            Assert.Equal("STDIN0040", monitored.Success?.SerialNumber);
        }
        finally
        {
            Get<IConfigurationService>().DownloadConfiguration().Wait();
        }
    }
}
