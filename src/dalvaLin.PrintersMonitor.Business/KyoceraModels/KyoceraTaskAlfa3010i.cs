/*
 * Reads status and page counters from a monochrome Kyocera device over SNMP and reports them
 * through the shared device object. The capability methods do not query the device: each writes a
 * fixed flag onto `device`. The firmware string is built from four SNMP reads. LoadCountersList
 * reads one SNMP integer per counter type and passes each new Counter to Statistic.AddCounter.
 * Every method reads the `device` field set by the constructor, so an instance must be built
 * before any of them is called.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using static FensaTra.SDK.Setup.AgentSDK;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KyoceraModels;

/// <summary>
/// Calc for Kyocera TaskAlfa 3010i
/// </summary>
public class KyoceraTaskAlfa3010i : KyoceraStatistics
{

    /// <summary>
    /// Constructor with printerDevice
    /// </summary>
    /// <param name="printerDevice"></param>
    public KyoceraTaskAlfa3010i(PrinterDevice printerDevice)
    {
        // `device` is assigned before the log line because that line reads Manufacturer, Model and
        // IpAddressResolved through it; with the null-forgiving access, a null printerDevice
        // throws here.
        device = printerDevice;
        Log.Debug($"Reading => {device!.Manufacturer}, {device.Model}, {device.IpAddressResolved}");
    }

    public override void GetIsCopier()
    {
        // Hard-coded rather than probed: every instance of this class reports a copier, whatever
        // the device answers.
        device!.IsCopier = true;
    }

    public override void GetIsFax()
    {
        device!.IsFax = true;
    }

    public override void GetIsColor()
    {
        // Fixed to false; the counters below match this by storing Color = 0 on every entry.
        device!.IsColor = false;
    }

    public override void GetIsDuplex()
    {
        device!.IsDuplex = true;
    }

    public override void GetIsScan()
    {
        device!.IsScan = true;
    }

    public override string GetFirmwareVersion()
    {
        try
        {
            // Joins four SNMP values with "¬" in the order of the final OID arc 1 to 4, giving
            // "a¬b¬c¬d".
            return
                SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.1", device!).ToString() + "¬" +
                SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.2", device!).ToString() + "¬" +
                SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.3", device!).ToString() + "¬" +
                SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.4", device!).ToString()
                ;
        }
        catch
        {
            // An exception from any of the four reads discards the parts already fetched, so
            // callers get either the full joined string or an empty one.
            return string.Empty;
        }
    }

    public override void LoadSuppliesList()
    {
        // Supplies for this model come entirely from the shared Kyocera base logic.
        base.LoadSuppliesList();
    }

    /// <inheritdoc />
    public override void LoadCountersList()
    {
        // General
        // DualCopy PrintUnitCount Copy Duplex DualCopy Total
        // LORDETEC Metering.V_Counter.CopyCounter.Total
        var c = new Counter(CounterType.General) { Total = SnmpHelper.GetResponseInt32(OidGeneral, device!) };
        // `c` is reassigned to a new Counter before each following block, so a counter is never
        // changed after it has been passed to AddCounter.
        Statistic.AddCounter(device!, c);

        // Copy Copy.Copy_Meter Copy.Meter_Mono Copy.Meter_Col
        c = new Counter(CounterType.Copy) { Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.1", device!), Color = 0 };
        // Color is pinned at 0, so Mono is a copy of the reading: a Total of 1200 gives Mono 1200
        // and Color 0.
        c.Mono = c.Total;
        Statistic.AddCounter(device!, c);

        // PrintTotal PrintTotal.Meter_Mono PrintTotal.Meter_Color
        c = new Counter(CounterType.PrintTotal) { Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.2", device!), Color = 0 };
        c.Mono = c.Total;
        Statistic.AddCounter(device!, c);

        // Print Print.Print_Meter Print.Meter_Mono Print.Meter_Col
        c = new Counter(CounterType.PrintCounter) { Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.3", device!), Color = 0, Mono = 0 };
        // PrintCounter sets both Mono and Color to 0, so only Total carries the reading.
        Statistic.AddCounter(device!, c);

        // DualCopy DualCopy.Copy_Meter DualCopy.Meter_Mono
        // LORDETEC Metering.V_Counter.CopyCounter.Total
        // LORDETEC Metering.V_Counter.CopyCounter.Mono
        c = new Counter(CounterType.DualCopy) { Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.5.1.1.2.1", device!), Color = 0, Mono = 0 };
        Statistic.AddCounter(device!, c);

        // The next blocks read sibling OIDs under the same ...6.1.n branch, one index per counter
        // type, each keeping Mono = Total and Color = 0.
        c = new Counter(CounterType.ScannerColor) { Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.1", device!), Color = 0 };
        c.Mono = c.Total;
        Statistic.AddCounter(device!, c);

        c = new Counter(CounterType.PageCounterColor) { Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.3", device!), Color = 0 };
        c.Mono = c.Total;
        Statistic.AddCounter(device!, c);

        c = new Counter(CounterType.SearchNandLX11) { Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.6", device!), Color = 0 };
        c.Mono = c.Total;
        Statistic.AddCounter(device!, c);

        c = new Counter(CounterType.CopySizeMetric) { Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.11", device!), Color = 0 };
        c.Mono = c.Total;
        Statistic.AddCounter(device!, c);

        c = new Counter(CounterType.PageCounterBlank) { Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.2", device!), Color = 0 };
        c.Mono = c.Total;
        Statistic.AddCounter(device!, c);

        c = new Counter(CounterType.SearchNAndN) { Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.4", device!), Color = 0 };
        c.Mono = c.Total;
        Statistic.AddCounter(device!, c);

        c = new Counter(CounterType.SearchHxH) { Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.5", device!), Color = 0 };
        c.Mono = c.Total;
        Statistic.AddCounter(device!, c);

        c = new Counter(CounterType.SearchHxHOver) { Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.7", device!), Color = 0 };
        c.Mono = c.Total;
        Statistic.AddCounter(device!, c);

        c = new Counter(CounterType.SearoNandLX14) { Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.8", device!), Color = 0 };
        c.Mono = c.Total;
        Statistic.AddCounter(device!, c);

        c = new Counter(CounterType.ProcessDfinish) { Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.9", device!), Color = 0 };
        c.Mono = c.Total;
        Statistic.AddCounter(device!, c);

        c = new Counter(CounterType.TransmissionSFK) { Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.10", device!), Color = 0 };
        c.Mono = c.Total;
        Statistic.AddCounter(device!, c);

        // ScanSFooter Memorie_Scan.NAS
        // LORDETEC Metering.V_Counter.ScanCounter.NAS
        c = new Counter(CounterType.ScannerFooter) { Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.46.10.1.1.5.3", device!), Color = 0, Mono = 0 };
        // ScannerFooter reads from a separate OID branch and, like PrintCounter, keeps only Total.
        Statistic.AddCounter(device!, c);

        // From here to the end, Mono and Color are set to 0, so each counter stores only Total.
        c = new Counter(CounterType.Printer) { Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.3.1.1.2", device!), Color = 0, Mono = 0 };
        Statistic.AddCounter(device!, c);

        // ScanCounter Scan_Tranth.Acc Scan_Tranth.Meter_Mono
        c = new Counter(CounterType.Scan) { Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.3.1.1.3", device!), Color = 0, Mono = 0 };
        Statistic.AddCounter(device!, c);

        c = new Counter(CounterType.ControlFunctionNumber) { Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.4.1.1.1", device!), Color = 0, Mono = 0 };
        Statistic.AddCounter(device!, c);
    }
}
