using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrinterDataCollector.Domain.Exceptions.Monitoring;
using dalvaLin.PrinterDataCollector.Domain.Features.SnmpEntries;
using dalvaLin.PrinterDataCollector.Domain.Features.SnmpEntries.Enums;
using dalvaLin.PrinterDataCollector.Infra.Settings;
using dalvaLin.PrintersMonitor.Business;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics;

namespace dalvaLin.PrintersMonitor.Tests;

/// <summary>
/// The generic stand-in printer (127.0.0.10, sysDescr "MF ...", read by the Unknown model) taken the
/// way the network agent takes a printer: DataInformation.LoadSnmpEntry, Statistic.GetInstance, then
/// the counters and supplies.
/// </summary>
[Collection("statistics")]
public class GenericPrinterTests
{
    private static Statistic Identify(string address, params SnmpEntry[] entries)
    {
        PrinterDevice device = new PrinterDevice { AddressName = address };
        DataInformation.LoadSnmpEntry(ref device, entries.Length > 0 ? entries.ToList() : new List<SnmpEntry> { new SnmpEntry() }, MonitorationSettings.EnablePingTest);
        return Statistic.GetInstance(device);
    }

    [Fact]
    public void Generic_printer_is_identified()
    {
        Statistic statistic = Identify("127.0.0.10");
        PrinterDevice device = statistic.PrinterDevice;

        Assert.Equal("UnknownDefaultModel", statistic.GetType().Name);
        Assert.Equal(("MF", "Generic 1000"), (device.Manufacturer, device.Model));
        Assert.Equal((false, true, false, false, false, true), (device.IsColor, device.IsDuplex, device.IsCopier, device.IsFax, device.IsScan, device.IsPrint));
        Assert.Equal(("STDIN0010", "00-1B-78-AA-BB-10"), (device.SerialNumber, device.MacAddress));
        Assert.Equal(("Office 2nd floor", "Printer Admin", "MF-STANDIN-10"), (device.Location, device.Contact, device.MibPrinterDeviceName));
    }

    [Fact]
    public void Generic_printer_counters_and_supplies_are_read()
    {
        Statistic statistic = Identify("127.0.0.10");
        statistic.LoadCountersList();
        statistic.LoadSuppliesList();

        Counter impressions = Assert.Single(statistic.PrinterDevice.CountersList);
        Assert.Equal(("Impressions", 12345), (impressions.Type.ToString(), impressions.Total));

        // The toner reports in percent, so its level is the status; the drum reports impressions
        // against a capacity, so its status is worked out: 21000 of 30000 is 70.
        Assert.Collection(statistic.PrinterDevice.SuppliesList,
            toner => Assert.Equal(("Black Toner", "Toner", "black", -2, 80), (toner.Description, toner.Type.ToString(), toner.ColorantValue, toner.MaxCapacity, toner.StatusRemain)),
            drum => Assert.Equal(("Drum Unit", "Opc", "NoApply", 30000, 70), (drum.Description, drum.Type.ToString(), drum.ColorantValue, drum.MaxCapacity, drum.StatusRemain)));
    }

    [Fact]
    public void Unknown_manufacturer_ends_in_the_not_homologated_exception()
    {
        Assert.Throws<ManufacturerNotHomologatedException>(() => Identify("127.0.0.27"));
    }

    /// <summary>The first SNMP entry the printer answers is kept; one it does not answer is skipped.</summary>
    [Fact]
    public void The_snmp_entry_the_printer_answers_is_chosen()
    {
        SnmpEntry wrong = new SnmpEntry { Id = 1, CommunityRead = "wrong", Timeout = 300, Retries = 0 };
        SnmpEntry right = new SnmpEntry { Id = 2 };

        Statistic statistic = Identify("127.0.0.10", wrong, right);

        Assert.Same(right, statistic.PrinterDevice.SnmpEntry);
        Assert.Equal("STDIN0010", statistic.PrinterDevice.SerialNumber);
    }

    /// <summary>
    /// SNMP v3 with each authentication and privacy pair the helper builds providers for; 127.0.18.1
    /// has the users whose privacy keys are longer than the authentication hash.
    /// </summary>
    [Theory]
    [InlineData("standin-md5", "md5-auth-pass", AuthenticationDigests.MD5, "des-priv-pass", PrivacyProtocols.DES)]
    [InlineData("standin-sha", "sha-auth-pass", AuthenticationDigests.SHA1, "aes-priv-pass", PrivacyProtocols.AES128)]
    [InlineData("standin-aes192", "sha-auth-pass", AuthenticationDigests.SHA1, "aes192-priv-pass", PrivacyProtocols.AES192, "127.0.18.1", "STDIN1801")]
    [InlineData("standin-aes256", "md5-auth-pass", AuthenticationDigests.MD5, "aes256-priv-pass", PrivacyProtocols.AES256, "127.0.18.1", "STDIN1801")]
    [InlineData("standin-3des", "sha-auth-pass", AuthenticationDigests.SHA1, "3des-priv-pass", PrivacyProtocols.TripleDES, "127.0.18.1", "STDIN1801")]
    public void Generic_printer_is_read_over_snmp_v3(string user, string authPassword, AuthenticationDigests digest, string privacyPassword, PrivacyProtocols privacy,
        string address = "127.0.0.11", string serial = "STDIN0011")
    {
        SnmpEntry v3 = new SnmpEntry
        {
            Version = SnmpVersion.Version3, UserReadV3 = user, PassWordUserReadV3 = authPassword,
            AuthenticationHash = digest, PrivacyPassword = privacyPassword, AuthenticationLevel = privacy
        };

        Statistic statistic = Identify(address, v3);
        statistic.LoadCountersList();

        Assert.Equal(("Generic 1000", serial), (statistic.PrinterDevice.Model, statistic.PrinterDevice.SerialNumber));
        Assert.Equal(12345, Assert.Single(statistic.PrinterDevice.CountersList).Total);
    }

    /// <summary>
    /// An interface that reports the all-zero placeholder MAC is skipped, and the next interface's
    /// address is taken.
    /// </summary>
    [Fact]
    public void Placeholder_mac_address_is_skipped_for_the_next_interface()
    {
        Statistic statistic = Identify("127.0.0.150");

        Assert.Equal("00-1B-78-AA-BB-50", statistic.PrinterDevice.MacAddress);
    }

    /// <summary>
    /// A text whose first word is made of hex letters, such as "Feed Roller", comes back as text
    /// instead of failing to decode as bytes.
    /// </summary>
    [Fact]
    public void Hex_to_string_keeps_a_text_whose_first_word_is_hex_letters()
    {
        Statistic statistic = Identify("127.0.0.10");

        Assert.Equal("Feed Roller", statistic.HexToString("Feed Roller"));
    }
}
