/*
 * Fills a PrinterDevice with data for one multifunction model. Five capability flags are set to
 * constants, while the firmware text and the counters come from SNMP reads through SnmpHelper
 * against that same device. Supplies come from the base class list, with part numbers filled in
 * afterwards. Every method works on the printerDevice field assigned in the constructor, so the
 * constructor must run first; the other methods do not depend on one another's order. Each counter
 * reading is wrapped in its own Counter and passed, together with the device, to
 * Statistic.AddCounter.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KyoceraModels;

/// <summary>
/// Statistics reader for the Ecosys M3540idn; capability flags are fixed values, while firmware,
/// supplies and counters are read over SNMP from the device held in printerDevice.
/// </summary>
public class KyoceraEcosysM3540idn : KyoceraStatistics
{
    /// <summary>
    /// printerDevice must be set here, before the log call reads its fields, because every other method reads
    /// and writes the device through it.
    /// </summary>
    public KyoceraEcosysM3540idn(PrinterDevice printerDevice)
    {
        this.printerDevice = printerDevice;
        FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
    }

    /// <summary>
    /// The capability methods store a fixed flag on printerDevice instead of returning a value or
    /// querying the device: copier, fax, duplex and scan are true, and color is false.
    /// </summary>
    public override void GetIsCopier()
    {
        printerDevice.IsCopier = true;
    }

    public override void GetIsFax()
    {
        printerDevice.IsFax = true;
    }

    public override void GetIsColor()
    {
        printerDevice.IsColor = false;
    }

    public override void GetIsDuplex()
    {
        printerDevice.IsDuplex = true;
    }

    public override void GetIsScan()
    {
        printerDevice.IsScan = true;
    }

    public override string GetFirmwareVersion()
    {
        var firmwareVersion = "";
        // Six entries are read by appending the indices 1 to 6 to this prefix, each reply followed
        // by a "¬" separator.
        var firmwareOid = ".1.3.6.1.4.1.1347.42.5.4.1.5.";

        for (var i = 1; i <= 6; i++)
        {
            firmwareVersion += $"{SnmpHelper.GetResponse(firmwareOid + i.ToString(), printerDevice)}¬";
        }

        // The loop leaves one trailing "¬", and removing everything from its last index drops it:
        // replies A to F build "A¬B¬C¬D¬E¬F¬" and return "A¬B¬C¬D¬E¬F". Because the loop always
        // appends at least one separator, LastIndexOf cannot return -1 here.
        return firmwareVersion.Remove(firmwareVersion.LastIndexOf("¬"));
    }

    public override void LoadSuppliesList()
    {
        // Realizar as tarefas do método da classe base
        base.LoadSuppliesList();

        // Realizar Tarefas Particulares do Modelo
        foreach (var supply in printerDevice.SuppliesList)
        {
            // This runs over whatever SuppliesList holds after the base call. The match ignores
            // case, so a description such as "Black Tk-1" qualifies. Only supplies with a null or
            // empty part number are changed, and existing part numbers are kept.
            if (supply.Description.ToLower().Contains("tk") && string.IsNullOrEmpty(supply.PartNumber))
            {
                // The whole description, in its original case, becomes the part number, for
                // example "Black Tk-1" rather than just the matched token.
                supply.PartNumber = supply.Description;
            }
        }
    }

    public override void LoadCountersList()
    {
        // Total Printed
        var counter = new Counter(CounterType.TotalPrinted);
        // The grand total is read from OidGeneral, which this class does not set; every other
        // counter here uses a literal OID.
        counter.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
        // Each block creates a new Counter before filling it, so an object already passed to
        // AddCounter is not changed by later blocks even though the variable is reused.
        Statistic.AddCounter(printerDevice, counter);

        // Total Printed Mono
        counter = new Counter(CounterType.TotalPrintedMono);
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.1", printerDevice);
        // For the print totals, Mono copies Total, in line with GetIsColor marking the model as
        // not color. The usage, fax and copy counters below are given only a Total.
        counter.Mono = counter.Total;
        Statistic.AddCounter(printerDevice, counter);
        // PrintTotalBW
        counter = new Counter(CounterType.PrintTotalBlackWhite);
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.2", printerDevice);
        counter.Mono = counter.Total;
        Statistic.AddCounter(printerDevice, counter);
        // TotalPrintedDuplex
        counter = new Counter(CounterType.TotalPrintedDuplex);
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.4", printerDevice);
        counter.Mono = counter.Total;
        Statistic.AddCounter(printerDevice, counter);
        // TotalUsage
        counter = new Counter(CounterType.TotalUsage);
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.5.1.1.2.1", printerDevice);
        Statistic.AddCounter(printerDevice, counter);

        // SENT FAXES
        counter = new Counter(CounterType.FaxSent);
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.3.1.1.2", printerDevice);
        Statistic.AddCounter(printerDevice, counter);
        // RECEIVED FAXES
        counter = new Counter(CounterType.FaxReceived);
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.3.1.1.4", printerDevice);
        Statistic.AddCounter(printerDevice, counter);
        // FAXES PRINTED
        counter = new Counter(CounterType.PrintFaxBlackWhite);
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.4.1.1.1", printerDevice);
        Statistic.AddCounter(printerDevice, counter);

        // Copy Total Plain Box 2
        counter = new Counter(CounterType.CopyTotalPlainB2);
        // The copy-side counters take fixed indices from one table, with no check of what the
        // device supports: Box 2 reads index 1, origin documents index 3, reports index 6 and
        // third box index 2, added in that order.
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.1", printerDevice);
        Statistic.AddCounter(printerDevice, counter);
        // Copy Total Origin Doc
        counter = new Counter(CounterType.CopyTotalOriginDoc);
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.3", printerDevice);
        Statistic.AddCounter(printerDevice, counter);
        // Print Reports
        counter = new Counter(CounterType.PrintReports);
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.6", printerDevice);
        Statistic.AddCounter(printerDevice, counter);
        // Copy Total Third Box
        counter = new Counter(CounterType.CopyTotalThirdBox);
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.2", printerDevice);
        Statistic.AddCounter(printerDevice, counter);
    }
}
