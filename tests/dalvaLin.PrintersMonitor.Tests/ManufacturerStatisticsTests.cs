using dalvaLin.Monitor.Business;
using dalvaLin.PrinterDataCollector.Domain.Commons;
using dalvaLin.PrinterDataCollector.Domain.Features.SnmpEntries;
using dalvaLin.PrinterDataCollector.Infra.Data;
using dalvaLin.PrinterDataCollector.Infra.Data.Context;
using dalvaLin.PrinterDataCollector.Infra.Settings;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics;
using dalvaLin.PrintersMonitor.Business.Events.HtmlHelpers;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace dalvaLin.PrintersMonitor.Tests;

/// <summary>
/// Gives Statistic.GetInstance its settings the way the network agent does: MonitorationSettings
/// over the agent's LiteDB parameter store, whose file is named in the agent's settings file under
/// /etc/orbix (a private tmpfs when run by stubs/run-tests.sh).
/// </summary>
public sealed class MonitorationSettingsFixture
{
    public MonitorationSettingsFixture()
    {
        string database = Path.Combine(Path.GetTempPath(), "printersmonitor-tests-" + Guid.NewGuid().ToString("N") + ".db");
        Directory.CreateDirectory(Path.GetDirectoryName(Paths.AppSettings));
        if (!File.Exists(Paths.AppSettings))
        {
            File.WriteAllText(Paths.AppSettings, "{ \"LiteDbOptions\": { \"DatabaseLocation\": \"" + database + "\" } }");
        }
        _ = new MonitorationSettings(new ParameterRepository(new LiteDbContext()));
    }
}

[CollectionDefinition("statistics")]
public class StatisticsCollection : ICollectionFixture<MonitorationSettingsFixture>
{
}

/// <summary>
/// Vendor readers chosen and read through Statistic.GetInstance against the stand-in printers
/// of stubs/printers (127.0.0.21-.26, started by stubs/printers/start.sh).
/// </summary>
[Collection("statistics")]
public class ManufacturerStatisticsTests
{
    private static Statistic Read(string address)
    {
        PrinterDevice device = new PrinterDevice { AddressName = address, SnmpEntry = new SnmpEntry() };
        Statistic statistic = Statistic.GetInstance(device);
        statistic.LoadCountersList();
        statistic.LoadSuppliesList();
        return statistic;
    }

    /// <summary>
    /// The Lexmark and Epson bases pick the model class from the reported model name, and a model
    /// without a class goes to the default model, which reads the printer MIB through the base.
    /// </summary>
    [Theory]
    [InlineData("127.0.0.21", "LexmarkX342", "LexmarkSheetsByPage", 18500)]
    [InlineData("127.0.0.25", "LexmarkDefaultModel", "Impressions", 7300)]
    [InlineData("127.0.0.22", "EpsonM100", "Impressions", 9876)]
    [InlineData("127.0.0.26", "EpsonDefaultModel", "Impressions", 4321)]
    public void Lexmark_and_Epson_models_are_chosen_by_name_with_the_default_model_as_fallback(string address, string model, string counter, int total)
    {
        Statistic statistic = Read(address);

        Assert.Equal(model, statistic.GetType().Name);
        Assert.Equal(total, statistic.PrinterDevice.CountersList.Single(c => c.Type.ToString() == counter).Total);
        Assert.NotEmpty(statistic.PrinterDevice.SuppliesList);
    }

    /// <summary>
    /// The Ricoh MP C2000 reads its scanner counts from the "Scanner" block of its counter page:
    /// the page is fetched, cleared and walked to that block before "total" and "black" are read.
    /// </summary>
    [Fact]
    public void Ricoh_scanner_counts_come_from_the_scanner_block_of_the_counter_page()
    {
        Statistic statistic = Read("127.0.0.23");

        var scan = statistic.PrinterDevice.CountersList.Single(c => c.Type.ToString() == "Scan");
        Assert.Equal((4321, 3000, 1321), (scan.Total, scan.Mono, scan.Color));
    }

    /// <summary>
    /// Download reports a missing page as false (the readers skip the page then), and the last-index
    /// reading works on the page as downloaded while the label reading clears it first.
    /// </summary>
    [Fact]
    public void Html_helper_reads_numbers_right_of_labels_and_reports_missing_pages()
    {
        HtmlHelper helper = new HtmlHelper();
        Assert.False(helper.Download("http://127.0.0.23/web/guest/en/websys/status/missing.cgi"));

        Assert.True(helper.Download("http://127.0.0.23/web/guest/en/websys/status/getUnificationCounter.cgi"));
        Assert.True(helper.GetValueAtRigthOfLastIndex("full color"));
        Assert.Equal(1321, helper.ValueBuffer);
        Assert.False(helper.GetValueAtRigthOfLastIndex("fullcolor"));
        Assert.True(helper.GetValueAtRigthOf("Full Color", new Walk("printer")));
        Assert.Equal(8000, helper.ValueBuffer);
    }

    /// <summary>
    /// The Brother hex dump parsers keep the last byte of the last record and drop only a partial
    /// trailing record.
    /// </summary>
    [Theory]
    [InlineData("01 00 04 00 00 01 F4")]
    [InlineData("01 00 04 00 00 01 F4 02 00")]
    public void Brother_hex_parsers_read_the_last_record_whole(string dump)
    {
        Assert.Equal(500, Assert.Single(dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels.Parsers.BrotherHexInfo.Split(dump, ' ', 7)).Value);
        Assert.Equal(500, Assert.Single(dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels.Parsers.BrotherHexReplaceCount.Split(dump, ' ', 7)).Value);
    }

    /// <summary>
    /// Brother maintenance block entries keep a type of their own: the paper feed kit of tray 1 is
    /// not typed as the multipurpose tray kit, and a drum is typed as a drum, not as toner.
    /// </summary>
    [Theory]
    [InlineData("127.0.1.1", "DCP8112DN", "PF KIT 1", "PF_KIT")]
    [InlineData("127.0.1.1", "DCP8112DN", "PF KIT MP", "PF_Kit_MP")]
    [InlineData("127.0.1.3", "DCPL5602DN", "Drum", "Drum")]
    public void Brother_maintenance_block_entries_keep_their_own_supply_type(string address, string model, string description, string type)
    {
        Statistic statistic = Read(address);

        Assert.Equal(model, statistic.GetType().Name);
        Assert.Equal(type, statistic.PrinterDevice.SuppliesList.Single(s => s.Description == description).Type.ToString());
    }

    /// <summary>
    /// The DCP-9045CDN without a maintenance block lists each printer MIB supply once.
    /// </summary>
    [Fact]
    public void Brother_DCP9045CDN_without_maintenance_block_lists_each_supply_once()
    {
        Statistic statistic = Read("127.0.1.2");

        Assert.Equal("DCP9045CDN", statistic.GetType().Name);
        Assert.Equal(new[] { "Black Toner Cartridge", "Drum Unit" }, statistic.PrinterDevice.SuppliesList.Select(s => s.Description));
    }

    /// <summary>
    /// Brother counters built by the model: the HL-3040CN and HL-4150CDN split the total they fall
    /// back to (the printer MIB total is 0) by the colour record of their counter block, the
    /// MFC-L6912DW reports the sum of its two duplex values as a Duplex counter, and the
    /// MFC-T4500DW lists its DuplexPages counter once.
    /// </summary>
    [Theory]
    [InlineData("127.0.1.4", "HL3040CN", "Total", 1000, 700, 300)]
    [InlineData("127.0.11.2", "HL4150CDN", "printTotal", 1000, 700, 300)]
    [InlineData("127.0.1.5", "MFCL6912DW", "Duplex", 50, 50, 0)]
    [InlineData("127.0.19.2", "MFCT4500DW", "DuplexPages", 40, 30, 10)]
    public void Brother_model_counters_are_read_as_the_device_gives_them(string address, string model, string type, int total, int mono, int color)
    {
        Statistic statistic = Read(address);

        Assert.Equal(model, statistic.GetType().Name);
        var counter = statistic.PrinterDevice.CountersList.Single(c => c.Type.ToString() == type);
        Assert.Equal((total, mono, color), (counter.Total, counter.Mono, counter.Color));
    }

    /// <summary>
    /// The EcoTank engine keeps a zero byte inside a counter field: 00 01 00 00 is 256, not 1.
    /// </summary>
    [Fact]
    public void Epson_ecotank_counter_keeps_a_zero_byte_inside_a_field()
    {
        Statistic statistic = Read("127.0.0.60");

        var total = statistic.PrinterDevice.CountersList.Single(c => c.Type.ToString() == "Total");
        Assert.Equal((10256, 10000, 256), (total.Total, total.Mono, total.Color));
    }

    /// <summary>
    /// The Riso base reports the printer MIB total as its Total counter, not 0.
    /// </summary>
    [Fact]
    public void Riso_total_counter_is_the_printer_total()
    {
        Statistic statistic = Read("127.0.0.61");

        Assert.Equal(54321, statistic.PrinterDevice.CountersList.Single(c => c.Type.ToString() == "Total").Total);
    }

    /// <summary>
    /// An HP FutureSmart model without a class of its own and without the XML usage page keeps its
    /// SNMP counters: the failed XML fallback of the default model does not abort the counter load.
    /// </summary>
    [Fact]
    public void Hp_default_model_keeps_snmp_counters_when_the_xml_usage_page_is_missing()
    {
        Statistic statistic = Read("127.0.0.70");

        Assert.Equal("HPDefaultModel", statistic.GetType().Name);
        Assert.Contains(statistic.PrinterDevice.CountersList, c => c.Total == 12345);
    }

    /// <summary>
    /// The HP CM8060 reads a usage page without a fax table: the missing table gives no counters
    /// instead of failing the load, and the ADF mono pages go into Mono with the flatbed mono pages.
    /// </summary>
    [Fact]
    public void Hp_cm8060_reads_a_usage_page_without_fax_table_and_counts_adf_mono_as_mono()
    {
        Statistic statistic = Read("127.0.0.71");

        Assert.Equal("HPCM8060Color", statistic.GetType().Name);
        var prints = statistic.PrinterDevice.CountersList.Single(c => c.Type.ToString() == "TotalPrints");
        Assert.Equal((2000, 700, 1300), (prints.Total, prints.Mono, prints.Color));
    }

    /// <summary>
    /// The HP LaserJet 9040 counter walks stop where each column of the HP counter table ends.
    /// </summary>
    [Fact]
    public void HP_LaserJet_9040_counter_walks_stop_at_the_end_of_each_column()
    {
        Statistic statistic = Read("127.0.0.80");

        Assert.Equal("HPLaserJet9040", statistic.GetType().Name);
        Assert.Equal(30, statistic.PrinterDevice.CountersList.Single(c => c.Type.ToString() == "PaperA4Scan").Total);
        Assert.Equal(210, statistic.PrinterDevice.CountersList.Single(c => c.Type.ToString() == "SheetEquivalent").Total);
    }

    /// <summary>
    /// The HP LaserJet E60055 gives a supply whose description names no "HP" no part number.
    /// </summary>
    [Fact]
    public void HP_LaserJet_E60055_supply_without_hp_in_its_description_gets_no_part_number()
    {
        Statistic statistic = Read("127.0.0.81");

        Assert.Equal("HPLaserJetE60055", statistic.GetType().Name);
        Assert.Equal("37X CF237X", statistic.PrinterDevice.SuppliesList.Single(s => s.Description == "Black Cartridge HP 37X CF237X").PartNumber);
        Assert.Equal(string.Empty, statistic.PrinterDevice.SuppliesList.Single(s => s.Description == "Maintenance Kit F2G77A").PartNumber);
    }

    /// <summary>
    /// The HP LaserJet MFP E73130 gives its drum and its developer each their own part number when
    /// the device describes them in Dutch.
    /// </summary>
    [Fact]
    public void HP_LaserJet_MFP_E73130_dutch_drum_and_developer_get_their_own_part_numbers()
    {
        Statistic statistic = Read("127.0.11.1");

        Assert.Equal("HPLaserJetMFPE73130", statistic.GetType().Name);
        Assert.Equal(("W9055MC", "W9059MC"), (statistic.PrinterDevice.SuppliesList.Single(s => s.Description == "Zwarte trommel HP W9055MC").PartNumber,
            statistic.PrinterDevice.SuppliesList.Single(s => s.Description == "Zwarte ontwikkelaar HP W9059MC").PartNumber));
    }

    /// <summary>
    /// The HP DesignJet Z6 44in turns the square inches of its usage page into square feet for its
    /// SquareFeet counter: 14400 in² are 100 ft².
    /// </summary>
    [Fact]
    public void HP_DesignJet_Z6_44in_square_feet_counter_holds_square_feet()
    {
        Statistic statistic = Read("127.0.11.3");

        Assert.Equal("HPDesignJetZ644in", statistic.GetType().Name);
        Assert.Equal(100, statistic.PrinterDevice.CountersList.Single(c => c.Type.ToString() == "SquareFeet").Total);
    }

    /// <summary>
    /// The HP DesignJet T2600dr gives every ink cartridge of the consumable page the -2 capacity
    /// marker, not only the first.
    /// </summary>
    [Fact]
    public void HP_DesignJet_T2600dr_marks_the_capacity_of_every_ink()
    {
        Statistic statistic = Read("127.0.3.1");

        Assert.Equal("HPDesignJetT2600dr", statistic.GetType().Name);
        Assert.Equal(new[] { -2, -2 }, statistic.PrinterDevice.SuppliesList.Select(s => s.MaxCapacity));
    }

    /// <summary>
    /// The HP LaserJet MFP M227fdw takes its photoconductor from the imaging drum entry of the
    /// consumable page, not from the toner listed after it.
    /// </summary>
    [Fact]
    public void HP_LaserJet_MFP_M227fdw_photoconductor_is_the_imaging_drum()
    {
        Statistic statistic = Read("127.0.3.2");

        Assert.Equal("HPLaserJetMFPM227fdw", statistic.GetType().Name);
        var drum = statistic.PrinterDevice.SuppliesList.Single(s => s.Description == "Photoconductor");
        Assert.Equal(("CF232A", 80), (drum.PartNumber, drum.StatusRemain));
    }

    /// <summary>
    /// The HP Neverstop Laser MFP 1200w files the flatbed images of its usage page as flatbed
    /// images, not as feeder pages.
    /// </summary>
    [Fact]
    public void HP_Neverstop_1200w_files_flatbed_images_as_flatbed_images()
    {
        Statistic statistic = Read("127.0.3.3");

        Assert.Equal("HPNeverstopLaserMFP1200w", statistic.GetType().Name);
        Assert.Equal(25, statistic.PrinterDevice.CountersList.Single(c => c.Type.ToString() == "FlatbedImages").Total);
        Assert.DoesNotContain(statistic.PrinterDevice.CountersList, c => c.Type.ToString() == "ADFScannerPages");
    }

    /// <summary>
    /// The HP OfficeJet Pro 8710 files the raw impression counts as Impressions and the
    /// A4-equivalent counts as TotalA4E.
    /// </summary>
    [Fact]
    public void HP_OfficeJet_Pro_8710_files_raw_and_a4_equivalent_impressions_apart()
    {
        Statistic statistic = Read("127.0.3.4");

        Assert.Equal("HPOfficeJetPro8710", statistic.GetType().Name);
        var raw = statistic.PrinterDevice.CountersList.Single(c => c.Type.ToString() == "Impressions");
        var a4 = statistic.PrinterDevice.CountersList.Single(c => c.Type.ToString() == "TotalA4E");
        Assert.Equal(((1500, 1200, 300), (1400, 1100, 300)), ((raw.Total, raw.Mono, raw.Color), (a4.Total, a4.Mono, a4.Color)));
    }

    /// <summary>
    /// KonicaColor gives PrintMono and CopyMonoPages the black slots (.5.1.1 and .5.1.2) of the
    /// counter table, not the last colour slot read.
    /// </summary>
    [Fact]
    public void Konica_colour_engine_takes_mono_print_and_copy_from_the_black_slots()
    {
        Statistic statistic = Read("127.0.0.90");

        Assert.Equal("KonicaColor", statistic.GetType().Name);
        Assert.Equal(1000, statistic.PrinterDevice.CountersList.Single(c => c.Type.ToString() == "PrintMono").Total);
        Assert.Equal(500, statistic.PrinterDevice.CountersList.Single(c => c.Type.ToString() == "CopyMonoPages").Total);
    }

    /// <summary>
    /// The magicolor 5450 files the sum of the .x.1 (print) readings as PrintTotalPages, as
    /// KonicaColor does, apart from the Scanning sum of the .x.2 readings, and lists the .2.1
    /// reading as PrinterA4 beside the .3.1 and .4.1 ones.
    /// </summary>
    [Theory]
    [InlineData("Scanning", 575, 500, 75)]
    [InlineData("PrintTotalPages", 1234, 1000, 234)]
    [InlineData("PrinterA4", 200, 0, 0)]
    public void Konica_magicolor_5450_files_print_totals_apart_from_scan_totals(string type, int total, int mono, int color)
    {
        Statistic statistic = Read("127.0.19.1");

        Assert.Equal("MinoltaMagicolor5450", statistic.GetType().Name);
        var counter = statistic.PrinterDevice.CountersList.Single(c => c.Type.ToString() == type);
        Assert.Equal((total, mono, color), (counter.Total, counter.Mono, counter.Color));
    }

    /// <summary>
    /// The bizhub 3320 counts Legal paper (size 13) under Legal, apart from A4 (size 9).
    /// </summary>
    [Fact]
    public void Konica_bizhub_3320_counts_legal_paper_apart_from_a4()
    {
        Statistic statistic = Read("127.0.4.1");

        Assert.Equal("MinoltaBizhub3320", statistic.GetType().Name);
        Assert.Equal(300, statistic.PrinterDevice.CountersList.Single(c => c.Type.ToString() == "PaperCounterSize_A4").Total);
        Assert.Equal(40, statistic.PrinterDevice.CountersList.Single(c => c.Type.ToString() == "Legal").Total);
    }

    /// <summary>
    /// The bizhub PRESS 1250P adds a supply without a colorant row once its colour is taken from
    /// the description.
    /// </summary>
    [Fact]
    public void Konica_bizhub_press_1250p_adds_a_toner_coloured_by_its_description()
    {
        Statistic statistic = Read("127.0.4.2");

        Assert.Equal("MinoltaBizhubPress1250P", statistic.GetType().Name);
        var toner = statistic.PrinterDevice.SuppliesList.Single();
        Assert.Equal(("Black Toner", "black", 80), (toner.Description, toner.ColorantValue, toner.Level));
    }

    /// <summary>
    /// The Samsung counter page of twenty values gives counters whose Total is the sum of their
    /// mono and colour values.
    /// </summary>
    [Fact]
    public void Samsung_counter_page_of_twenty_values_gives_counters()
    {
        Statistic statistic = Read("127.0.0.91");

        Assert.Equal("SamsungJsonModelArray", statistic.GetType().Name);
        var total = statistic.PrinterDevice.CountersList.Single(c => c.Type.ToString() == "Total");
        Assert.Equal((50, 15, 35), (total.Total, total.Mono, total.Color));
    }

    /// <summary>
    /// A mono Kyocera read through the KyoceraStatistics base keeps its whole page total as Mono
    /// on the main print counter, instead of Mono 0.
    /// </summary>
    [Fact]
    public void Kyocera_base_keeps_the_page_total_as_mono_on_a_mono_device()
    {
        Statistic statistic = Read("127.0.0.100");

        Assert.Equal("KyoceraDefaultModel", statistic.GetType().Name);
        var print = statistic.PrinterDevice.CountersList.Single(c => c.Type.ToString() == "Impressao");
        Assert.Equal((5000, 5000, 0), (print.Total, print.Mono, print.Color));
    }

    /// <summary>
    /// The TASKalfa 520i reads its Total counter from the printer MIB life count.
    /// </summary>
    [Fact]
    public void Kyocera_TASKalfa_520i_reads_its_total_from_the_life_count()
    {
        Statistic statistic = Read("127.0.0.101");

        Assert.Equal("KyoceraTaskAlfa520i", statistic.GetType().Name);
        var total = statistic.PrinterDevice.CountersList.Single(c => c.Type.ToString() == "Total");
        Assert.Equal((6000, 6000), (total.Total, total.Mono));
    }

    /// <summary>
    /// The ECOSYS M6035cidn gives each toner the part number of its own supply row, so the
    /// colour cartridges do not carry the black one's.
    /// </summary>
    [Fact]
    public void Kyocera_ECOSYS_M6035cidn_gives_each_toner_its_own_part_number()
    {
        Statistic statistic = Read("127.0.5.1");

        Assert.Equal("KyoceraEcoSysM6035cidn", statistic.GetType().Name);
        Assert.Equal(["Cyan Toner", "Magenta Toner", "Yellow Toner", "Black Toner"],
            statistic.PrinterDevice.SuppliesList.Select(s => s.PartNumber));
    }

    /// <summary>
    /// The Lexmark Pro5500 counts copy scans as scanned pages and scan-to-mail scans as mail messages.
    /// </summary>
    [Fact]
    public void Lexmark_Pro5500_counts_copy_scans_as_scanned_pages_and_mail_scans_as_mail_messages()
    {
        Statistic statistic = Read("127.0.0.110");

        Assert.Equal("LexmarkPro5500", statistic.GetType().Name);
        Assert.Equal(40, statistic.PrinterDevice.CountersList.Single(c => c.Type.ToString() == "CountPagesScanFlatbedMFonly").Total);
        Assert.Equal(7, statistic.PrinterDevice.CountersList.Single(c => c.Type.ToString() == "CountMailMessagesMFonly").Total);
    }

    /// <summary>
    /// The Lexmark X543 reads a statistics page without per-size sides sections and keeps its copy counter once, unchanged.
    /// </summary>
    [Fact]
    public void Lexmark_X543_page_without_paper_size_sections_leaves_the_copy_counter_as_read()
    {
        Statistic statistic = Read("127.0.0.111");

        Assert.Equal("LexmarkX543", statistic.GetType().Name);
        var copy = statistic.PrinterDevice.CountersList.Single(c => c.Type.ToString() == "Copy");
        Assert.Equal((400, 300, 100), (copy.Total, copy.Mono, copy.Color));
    }

    /// <summary>
    /// A Ricoh Pro model keeps the reader its name picks when the Aficio name check finds none.
    /// </summary>
    [Fact]
    public void Ricoh_pro_model_keeps_its_reader_when_the_aficio_check_finds_none()
    {
        Statistic statistic = Read("127.0.0.120");

        Assert.Equal("RicohPro8100S", statistic.GetType().Name);
        Assert.Equal(new[] { 80, 60 }, statistic.PrinterDevice.SuppliesList.Select(s => s.StatusRemain));
    }

    /// <summary>
    /// The OKI B430 toner keeps a special level code (-3, kept as -100) instead of reporting 0.
    /// </summary>
    [Fact]
    public void Okidata_B430_toner_keeps_its_special_level_code()
    {
        Statistic statistic = Read("127.0.0.121");

        Assert.Equal("B430", statistic.GetType().Name);
        Assert.Equal(-100, statistic.PrinterDevice.SuppliesList.First().StatusRemain);
    }

    /// <summary>
    /// A Samsung model whose counters page cannot be fetched keeps the base counters, each once.
    /// </summary>
    [Theory]
    [InlineData("127.0.0.151", "SamsungSCX8128", 8128)]
    [InlineData("127.0.0.152", "SamsungSLM3820ND", 3820)]
    public void Samsung_model_without_counters_page_keeps_the_base_counters_once(string address, string model, int total)
    {
        Statistic statistic = Read(address);

        Assert.Equal(model, statistic.GetType().Name);
        var counter = Assert.Single(statistic.PrinterDevice.CountersList);
        Assert.Equal(("TotalImpressions", total), (counter.Type.ToString(), counter.Total));
    }

    /// <summary>
    /// The Sharp MX-M503N keeps its print-size counter (row 6.4) and files the row 10.4 values as
    /// its fax counter.
    /// </summary>
    [Fact]
    public void Sharp_MXM503N_reads_print_size_and_fax_counters_apart()
    {
        Statistic statistic = Read("127.0.0.153");

        Assert.Equal("MXM503N", statistic.GetType().Name);
        var size = statistic.PrinterDevice.CountersList.Single(c => c.Type.ToString() == "PrinterSize");
        var fax = statistic.PrinterDevice.CountersList.Single(c => c.Type.ToString() == "Fax");
        Assert.Equal(((300, 200, 100), (40, 30, 10)), ((size.Total, size.Mono, size.Color), (fax.Total, fax.Mono, fax.Color)));
    }

    /// <summary>
    /// The Toshiba e-STUDIO263CS files its 300 dpi scans under Scan300PageCount, apart from its
    /// 200 dpi scans.
    /// </summary>
    [Fact]
    public void Toshiba_263cs_files_300_dpi_scans_apart_from_200_dpi_scans()
    {
        Statistic statistic = Read("127.0.0.154");

        Assert.Equal("Toshiba263cs", statistic.GetType().Name);
        Assert.Equal(20, statistic.PrinterDevice.CountersList.Single(c => c.Type.ToString() == "Scan200PageCount").Total);
        Assert.Equal(30, statistic.PrinterDevice.CountersList.Single(c => c.Type.ToString() == "Scan300PageCount").Total);
    }

    /// <summary>
    /// The Xerox Phaser 8560DN keeps its SNMP counters when its usage page lacks the Portuguese
    /// billing-meters heading: the colour-level counts stay 0 instead of failing the counter load.
    /// </summary>
    [Fact]
    public void Xerox_Phaser_8560DN_keeps_snmp_counters_when_the_usage_page_lacks_the_billing_heading()
    {
        Statistic statistic = Read("127.0.0.130");

        Assert.Equal("XeroxPhaser8560DN", statistic.GetType().Name);
        var printed = statistic.PrinterDevice.CountersList.Single(c => c.Type.ToString() == "PagesPrinted");
        Assert.Equal((30000, 20000, 10000), (printed.Total, printed.Mono, printed.Color));
    }

    /// <summary>
    /// The Xerox ColorQube 8900X digitization counter reads each fax unit once (.131: fax at 104,
    /// internet fax at 139, which are also fixed units of the sum) and is left out on a device
    /// whose table lists no fax unit (.135).
    /// </summary>
    [Theory]
    [InlineData("127.0.0.131", 35)]
    [InlineData("127.0.0.135", 0)]
    public void Xerox_ColorQube_8900X_digitization_counter_reads_each_fax_unit_it_has_once(string address, int total)
    {
        Statistic statistic = Read(address);

        Assert.Equal("XeroxColorQube8900X", statistic.GetType().Name);
        Assert.Equal(total, statistic.PrinterDevice.CountersList.Where(c => c.Type.ToString() == "UnidadesDigitaliza\u00e7\u00e3o").Sum(c => c.Total));
    }

    /// <summary>
    /// A Xerox 110 V fuser listed first does not end the part-number pass: the toner after it still
    /// gets its part number and its remaining status.
    /// </summary>
    [Fact]
    public void Xerox_D95_parses_the_supplies_after_a_110_volt_fuser()
    {
        Statistic statistic = Read("127.0.0.132");

        Assert.Equal("XeroxD95", statistic.GetType().Name);
        var toner = statistic.PrinterDevice.SuppliesList.Last();
        Assert.Equal(("006R01379", 60), (toner.PartNumber, toner.StatusRemain));
    }

    /// <summary>
    /// The Xerox Phaser 3635MFP loads its supplies when one of them has no part number.
    /// </summary>
    [Fact]
    public void Xerox_Phaser_3635MFP_loads_supplies_when_one_has_no_part_number()
    {
        Statistic statistic = Read("127.0.0.133");

        Assert.Equal("XeroxPhaser3635MFP", statistic.GetType().Name);
        Assert.Equal(new[] { "Toner Cartridge", "Drum Cartridge" }, statistic.PrinterDevice.SuppliesList.Select(s => s.Description));
    }

    /// <summary>
    /// The Xerox Phaser 6180MFP-D reads its Total counter from the integer column of the Xerox
    /// counter table.
    /// </summary>
    [Fact]
    public void Xerox_Phaser_6180MFP_D_reads_its_total_from_the_integer_column()
    {
        Statistic statistic = Read("127.0.0.134");

        Assert.Equal("XeroxPhaser6180MFP_D", statistic.GetType().Name);
        Assert.Equal(15500, statistic.PrinterDevice.CountersList.Single(c => c.Type.ToString() == "Total").Total);
    }

    /// <summary>
    /// A Xerox supply whose P/N description names a 110 V part does not end the parsing of the
    /// supplies after it: the next supply still gets its part number.
    /// </summary>
    [Theory]
    [InlineData("127.0.0.140", "XeroxVersaLinkC405")]
    [InlineData("127.0.0.141", "XeroxWorkCentre7535")]
    [InlineData("127.0.0.142", "XeroxWorkCentre7835")]
    public void Xerox_110_V_part_number_leaves_the_next_supplies_parsed(string address, string model)
    {
        Statistic statistic = Read(address);

        Assert.Equal(model, statistic.GetType().Name);
        Assert.Equal("106R01294", statistic.PrinterDevice.SuppliesList.Single(s => s.Description == "Black Toner Cartridge (106R01294)").PartNumber);
    }

    /// <summary>
    /// A Xerox supply description naming "Genuine Xerox" keeps the text after that phrase, with
    /// its part number once.
    /// </summary>
    [Theory]
    [InlineData("127.0.0.140")]
    [InlineData("127.0.0.141")]
    [InlineData("127.0.0.142")]
    public void Xerox_genuine_xerox_description_keeps_the_text_after_the_phrase_and_one_part_number(string address)
    {
        Statistic statistic = Read(address);

        Assert.Contains(statistic.PrinterDevice.SuppliesList, s => s.Description == "Cyan Toner (106R03500)" && s.PartNumber == "106R03500");
    }

    /// <summary>
    /// A Xerox supply list without one of the rows a model looks for, or with a P/N description
    /// without a comma, is still read to its end.
    /// </summary>
    [Theory]
    [InlineData("127.0.0.143", "XeroxWorkCentre3655X", "106R02740")]
    [InlineData("127.0.0.144", "XeroxPhaser8860", "108R00749")]
    public void Xerox_supply_list_with_a_missing_row_or_no_comma_is_read(string address, string model, string partNumber)
    {
        Statistic statistic = Read(address);

        Assert.Equal(model, statistic.GetType().Name);
        Assert.Equal(partNumber, statistic.PrinterDevice.SuppliesList.Single().PartNumber);
    }

    /// <summary>
    /// A Xerox model read by the XeroxStatistics base takes the part number of a ", PN"
    /// description with a "(" after it, and cuts a "Genuine Xerox" description after that phrase
    /// with its part number once.
    /// </summary>
    [Fact]
    public void Xerox_base_parses_genuine_xerox_and_pn_descriptions()
    {
        Statistic statistic = Read("127.0.0.136");

        Assert.Equal("XeroxDefaultModel", statistic.GetType().Name);
        Assert.Equal(new[] { ("Cyan Toner (106R03500)", "106R03500"), ("Genuine Xerox Magenta Toner (106R03501)", "106R03501") },
            statistic.PrinterDevice.SuppliesList.Select(s => (s.Description, s.PartNumber)));
    }

    /// <summary>
    /// A Xerox model read by the XeroxStatistics base counts a fax sub-unit that discovery found
    /// at a fixed index (138) once, and reads no sub-unit the device lacks.
    /// </summary>
    [Fact]
    public void Xerox_base_counts_a_fixed_fax_sub_unit_once()
    {
        Statistic statistic = Read("127.0.0.136");

        Assert.Equal(5, statistic.PrinterDevice.CountersList.Single(c => c.Type.ToString() == "SCAN_COLOR").Total);
    }

    /// <summary>
    /// The Canon default engine reads a counter from the secondary table when the device has no
    /// primary counter table.
    /// </summary>
    [Fact]
    public void Canon_default_engine_reads_the_secondary_table_when_there_is_no_primary_table()
    {
        Statistic statistic = Read("127.0.2.1");

        Assert.Equal("CanonDefaultEngine2", statistic.GetType().Name);
        Assert.Equal((1501, 2801), (statistic.PrinterDevice.CountersList.Single(c => c.Type.ToString() == "PrintedFaxPages").Total,
            statistic.PrinterDevice.CountersList.Single(c => c.Type.ToString() == "PrintedScanPages").Total));
    }

    /// <summary>
    /// The Epson SC-T3100 reports its magenta, yellow and cyan inks as ink cartridges.
    /// </summary>
    [Fact]
    public void Epson_sct3100_colour_inks_are_ink_cartridges()
    {
        Statistic statistic = Read("127.0.2.2");

        Assert.Equal(new[] { ("Magenta", "InkCartridge"), ("Yellow", "InkCartridge"), ("Cyan", "InkCartridge") },
            statistic.PrinterDevice.SuppliesList.Skip(1).Take(3).Select(s => (s.ColorantValue, s.Type.ToString())));
    }

    /// <summary>
    /// The Epson TM-T20X, whose port 9100 this test serves, fills its manual cutter counter with the
    /// cutter count (counter 148), not with the lifetime count (198).
    /// </summary>
    [Fact]
    public void Epson_TM_T20X_manual_cutter_counter_is_the_cutter_count()
    {
        var counts = new Dictionary<byte, string> { [198] = "5000", [148] = "300", [149] = "200", [150] = "100", [178] = "50" };
        var listener = new TcpListener(IPAddress.Parse("127.0.11.4"), 9100);
        listener.Start();
        _ = Task.Run(async () =>
        {
            while (true)
            {
                using Socket printer = await listener.AcceptSocketAsync();
                var command = new byte[6];
                while (await printer.ReceiveAsync(command) > 0)
                {
                    await printer.SendAsync(Encoding.ASCII.GetBytes("_" + (command[1] == 103 ? counts[command[4]] : "TMT20X") + "\0"));
                }
            }
        });
        try
        {
            Statistic statistic = Read("127.0.11.4");

            Assert.Equal("EpsonTMT20X", statistic.GetType().Name);
            Assert.Equal((5000, 300), (statistic.PrinterDevice.CountersList.Single(c => c.Type.ToString() == "Lifetime").Total,
                statistic.PrinterDevice.CountersList.Single(c => c.Type.ToString() == "ManualCutter").Total));
        }
        finally
        {
            listener.Stop();
        }
    }

    /// <summary>
    /// The Epson WF-M5399 loads its supplies when asked for supplies and its counters when asked
    /// for counters.
    /// </summary>
    [Fact]
    public void Epson_wfm5399_loads_each_list_from_its_own_method()
    {
        Statistic statistic = Statistic.GetInstance(new PrinterDevice { AddressName = "127.0.2.3", SnmpEntry = new SnmpEntry() });

        statistic.LoadSuppliesList();
        Assert.Equal("Black Ink Cartridge T01C1", Assert.Single(statistic.PrinterDevice.SuppliesList ?? []).Description);
        Assert.Null(statistic.PrinterDevice.CountersList);

        statistic.LoadCountersList();
        Assert.Equal(5399, statistic.PrinterDevice.CountersList.Single(c => c.Type.ToString() == "Printer").Total);
    }

    /// <summary>
    /// The Lexmark CS921de keeps the level as the status of a toner whose marker reports a max
    /// capacity of 0 or the unknown value -2, instead of dividing by it.
    /// </summary>
    [Fact]
    public void Lexmark_cs921de_toner_with_zero_or_unknown_capacity_keeps_its_level()
    {
        Statistic statistic = Read("127.0.6.1");

        Assert.Equal("LexmarkCS921de", statistic.GetType().Name);
        Assert.Equal(new[] { 50, 60 }, statistic.PrinterDevice.SuppliesList.Select(s => s.StatusRemain));
    }

    /// <summary>
    /// OKI drums, belts and fusers carry their own type and their page life as max capacity; an
    /// MPS5502mb drum whose capacity reads 0 is still loaded.
    /// </summary>
    [Theory]
    [InlineData("127.0.6.2", "B4350", "Image Drum", "DrumCartridge", 20000)]
    [InlineData("127.0.6.5", "ES5112", "Image Drum", "DrumCartridge", 25000)]
    [InlineData("127.0.16.4", "B430", "Image Drum", "Drum", 20000)]
    [InlineData("127.0.16.2", "MPS5502mb", "Image Drum", "DrumKit", 0)]
    [InlineData("127.0.6.3", "MC780", "Belt Unit", "TransferBelt", 60000)]
    [InlineData("127.0.6.3", "MC780", "Fuser Unit", "Fuser", 100000)]
    public void Okidata_drum_belt_and_fuser_have_their_own_type_and_page_life(string address, string model, string description, string type, int maxCapacity)
    {
        Statistic statistic = Read(address);

        Assert.Equal(model, statistic.GetType().Name);
        var supply = statistic.PrinterDevice.SuppliesList.Single(s => s.Description.Contains(description));
        Assert.Equal((type, maxCapacity), (supply.Type.ToString(), supply.MaxCapacity));
    }

    /// <summary>
    /// The OKI B930 drum status is worked out from the drum row: 5000 of 20000 pages left is 25.
    /// </summary>
    [Fact]
    public void Okidata_B930_drum_status_comes_from_the_drum_row()
    {
        Statistic statistic = Read("127.0.16.1");

        Assert.Equal("B930", statistic.GetType().Name);
        Assert.Equal(25, statistic.PrinterDevice.SuppliesList.Single(s => s.Description == "Drum").StatusRemain);
    }

    /// <summary>
    /// The OKI C5750 reader types its four toners as toners.
    /// </summary>
    [Fact]
    public void Okidata_C5750_types_its_toners_as_toners()
    {
        PrinterDevice device = new PrinterDevice { AddressName = "127.0.13.3", IpAddressResolved = "127.0.13.3", SnmpEntry = new SnmpEntry() };
        new dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.OkidataModels.C5750(device).LoadSuppliesList();

        Assert.Equal(new[] { "Toner", "Toner", "Toner", "Toner", "Drum", "Drum", "Drum", "Drum" }, device.SuppliesList.Select(s => s.Type.ToString()));
    }

    /// <summary>
    /// Each supply of an OKI ES5460 or MC780 has a control ID of its own.
    /// </summary>
    [Theory]
    [InlineData("127.0.6.4", "Es5460")]
    [InlineData("127.0.6.3", "MC780")]
    public void Okidata_supplies_each_have_their_own_control_id(string address, string model)
    {
        Statistic statistic = Read(address);

        Assert.Equal(model, statistic.GetType().Name);
        var ids = statistic.PrinterDevice.SuppliesList.Select(s => s.ClientControlID).ToList();
        Assert.Equal(ids.Count, ids.Distinct().Count());
    }

    /// <summary>
    /// A Pantum P3500DW that does not answer the firmware byte string gets an empty firmware
    /// version and serial number.
    /// </summary>
    [Fact]
    public void Pantum_p3500dw_without_firmware_bytes_has_empty_firmware_and_serial()
    {
        Statistic statistic = Read("127.0.6.6");

        Assert.Equal("PantumP3500DW", statistic.GetType().Name);
        Assert.Equal((string.Empty, string.Empty), (statistic.PrinterDevice.FirmwareVersion, statistic.PrinterDevice.SerialNumber));
    }

    /// <summary>
    /// The Xerox Phaser 4620 loads its supplies when the toner description names no "P/N " part
    /// number: that toner's part number stays empty and the drum still gets its own.
    /// </summary>
    [Fact]
    public void Xerox_Phaser_4620_loads_supplies_when_the_toner_has_no_part_number()
    {
        Statistic statistic = Read("127.0.8.1");

        Assert.Equal("XeroxPhaser4620", statistic.GetType().Name);
        Assert.Equal(new[] { "", "101R00435" }, statistic.PrinterDevice.SuppliesList.Select(s => s.PartNumber));
    }

    /// <summary>
    /// A Xerox drum is read as a drum with its own capacity: the VersaLink C505 drum takes the
    /// capacity of its drum row, not of the toner row, and the WorkCentre 3335 image kit is a drum.
    /// </summary>
    [Theory]
    [InlineData("127.0.8.2", "XeroxVersaLinkC505S", "Black Drum Cartridge", "DrumCartridge")]
    [InlineData("127.0.8.3", "XeroxWorkCentre3335", "Imaging Unit", "Drum")]
    public void Xerox_drum_is_read_as_a_drum_with_its_own_capacity(string address, string model, string description, string type)
    {
        Statistic statistic = Read(address);

        Assert.Equal(model, statistic.GetType().Name);
        var drum = statistic.PrinterDevice.SuppliesList.Single(s => s.Description == description);
        Assert.Equal((type, 40000), (drum.Type.ToString(), drum.MaxCapacity));
    }

    /// <summary>
    /// A Xerox counter read from the Xerox counter table holds only the entries and units it names:
    /// the ColorQube 9203 A4 scan total is entry 80 alone, and a Phaser 3300MFP (.2) or FUJIFILM
    /// ApeosPort (.4) without a fax or internet fax unit has no scan or fax total, and one whose fax
    /// unit sits at a fixed index (.3 at 138, .5 at 104) counts that unit once; each count is filed
    /// once under its own type: the Phaser 3300MFP gives its total impressions once and its mono
    /// impressions from counter 7 of unit 1, and the WorkCentre 4250 with a fax unit keeps its
    /// scanner send jobs apart from its fax pages.
    /// </summary>
    [Theory]
    [InlineData("127.0.14.1", "XeroxColorQube_9203", "ScannedImagesTotalA4", 5000)]
    [InlineData("127.0.14.2", "XeroxPhaser3300MFP", "PagesScanned", 0)]
    [InlineData("127.0.14.4", "FujiFilmDefaultModel", "CopyOrPrintTotal", 0)]
    [InlineData("127.0.14.3", "XeroxPhaser3300MFP", "PagesScanned", 5)]
    [InlineData("127.0.14.5", "FujiFilmDefaultModel", "CopyOrScanTotal", 10)]
    [InlineData("127.0.14.5", "FujiFilmDefaultModel", "CopyOrPrintTotal", 6)]
    [InlineData("127.0.17.1", "XeroxPhaser3300MFP", "TotalImpressions", 8000)]
    [InlineData("127.0.17.1", "XeroxPhaser3300MFP", "TotalBWimpressions", 7900)]
    [InlineData("127.0.17.3", "XeroxWorkCentre4250", "TotalFaxPages", 42)]
    [InlineData("127.0.17.3", "XeroxWorkCentre4250", "TotalJobs", 10)]
    public void Xerox_table_counter_holds_only_the_entries_and_units_it_names(string address, string model, string counter, int total)
    {
        Statistic statistic = Read(address);

        Assert.Equal(model, statistic.GetType().Name);
        Assert.Equal(total, statistic.PrinterDevice.CountersList.Where(c => c.Type.ToString() == counter).Sum(c => c.Total));
    }

    /// <summary>
    /// The Xerox Phaser 3300MFP loads its supplies when they have no part number, and still reads
    /// the one of unknown type as black toner.
    /// </summary>
    [Fact]
    public void Xerox_Phaser_3300MFP_loads_supplies_without_part_number()
    {
        Statistic statistic = Read("127.0.17.2");

        Assert.Equal("XeroxPhaser3300MFP", statistic.GetType().Name);
        Assert.Equal(new[] { ("Drum Cartridge", "Opc", ""), ("Toner Cartridge", "TonerCartridge", "") },
            statistic.PrinterDevice.SuppliesList.Select(s => (s.Description, s.Type.ToString(), s.PartNumber)));
    }

    /// <summary>
    /// A counter page that labels the scan row "Scanner" gives the Ricoh SP 3410SF its scan count,
    /// and a Samsung SL-M4072FD counters page holding only a line break keeps the base print count.
    /// </summary>
    [Theory]
    [InlineData("127.0.7.1", "RicohSP3410SF", "NumberofScans", 1500)]
    [InlineData("127.0.7.2", "SamsungSLM4072FD", "PrintedImpressions", 4072)]
    public void Model_keeps_its_counter_from_an_unusual_web_counter_page(string address, string model, string counter, int total)
    {
        Statistic statistic = Read(address);

        Assert.Equal(model, statistic.GetType().Name);
        Assert.Equal(total, statistic.PrinterDevice.CountersList.Single(c => c.Type.ToString() == counter).Total);
    }

    /// <summary>
    /// A model reader gives each counter from its own rows of the device's counters: the Lexmark
    /// T644 Portuguese statistics page whose colour table has no Ofício row still gives its other
    /// paper sizes, and one without the per-size sides sections gives its print counter once, as
    /// read; its A4 counter adds the A4 card stock rows, not the A3 ones above them; a Spanish page
    /// whose side count heading is spelt "Cómputo" gives its print counter, and a Spanish or
    /// English page without that table the printer's page count; the OKI C9650 sums its portrait
    /// max-size counts from row 101 only, the Ricoh MFP Type 104 files its duplex rows as Duplex,
    /// the HP LaserJet MFP E42540 sums its A4 media total from the 38.13 subtree only, and the OKI
    /// MB780 takes its copy and scan counts from the copy section of its Portuguese statistics
    /// page, whole; the Lexmark X543's A4 counter, too, adds the A4 card stock rows, not the A3
    /// ones above them.
    /// </summary>
    [Theory]
    [InlineData("127.0.13.1", "LexmarkT644", "PRINT_RESUME_1_VALUE", 800, 500, 300)]
    [InlineData("127.0.13.2", "LexmarkT644", "PRINT_VALUE", 1100, 900, 200)]
    [InlineData("127.0.15.5", "LexmarkT644", "PRINT_RESUME_1_VALUE", 830, 520, 310)]
    [InlineData("127.0.20.1", "LexmarkX543", "Envelope_A4_Mono", 830, 520, 310)]
    [InlineData("127.0.15.4", "LexmarkT644", "PRINT_VALUE", 1250, 1000, 250)]
    [InlineData("127.0.15.2", "LexmarkT644", "Impressions", 640, 0, 0)]
    [InlineData("127.0.15.3", "LexmarkT644", "Impressions", 730, 0, 0)]
    [InlineData("127.0.15.1", "HPLaserJetMFPE42540", "TotalMediaA4", 500, 500, 0)]
    [InlineData("127.0.13.4", "C9650", "PagesInPortraitMaxSize", 175, 120, 55)]
    [InlineData("127.0.13.5", "RicohMFPType104", "Duplex", 40, 40, 0)]
    [InlineData("127.0.16.3", "OKIMB780", "CopyCount", 400, 300, 100)]
    [InlineData("127.0.16.3", "OKIMB780", "ScanCount", 400, 300, 100)]
    public void Model_counter_is_read_from_its_own_rows(string address, string model, string type, int total, int mono, int color)
    {
        Statistic statistic = Statistic.GetInstance(new PrinterDevice { AddressName = address, SnmpEntry = new SnmpEntry() });
        statistic.LoadCountersList();

        Assert.Equal(model, statistic.GetType().Name);
        var counter = statistic.PrinterDevice.CountersList.Single(c => c.Type.ToString() == type);
        Assert.Equal((total, mono, color), (counter.Total, counter.Mono, counter.Color));
    }

    /// <summary>
    /// The Lexmark C935 reads a Portuguese statistics page without a space before its picked sides
    /// value, and its A4 counter adds the A4 card stock rows, not the A3 ones above them.
    /// </summary>
    [Fact]
    public void Lexmark_C935_a4_counter_adds_its_own_card_stock_rows()
    {
        PrinterDevice device = new PrinterDevice { AddressName = "127.0.15.5", IpAddressResolved = "127.0.15.5", SnmpEntry = new SnmpEntry() };
        new dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels.LexmarkC935(device).LoadCountersList();

        var a4 = device.CountersList.Single(c => c.Type.ToString() == "NumberA4");
        Assert.Equal((830, 520, 310), (a4.Total, a4.Mono, a4.Color));
    }
}
