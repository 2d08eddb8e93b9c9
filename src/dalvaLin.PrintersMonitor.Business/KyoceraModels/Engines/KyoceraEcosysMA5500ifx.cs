/*
 * Reads one monochrome multifunction device over SNMP. The constructor binds the device and logs
 * it. Each capability override writes a fixed flag onto that device. Firmware is read as several
 * module values joined into one string. Supplies are loaded by the base class and then toner part
 * numbers are overwritten. Counters are built one at a time and handed to Statistic.AddCounter in
 * a fixed order, each bound to the same PrinterDevice, which every method here reads and so must
 * be set by the constructor first.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KyoceraModels.Engines;

/// <summary>
/// Reader for one monochrome multifunction model; counters are all built here, without calling the
/// base counter load.
/// </summary>
public class KyoceraEcosysMA5500ifx : KyoceraStatistics
{
    /// <summary>
    /// Every other member goes through PrinterDevice, so this constructor is the only place the
    /// instance gets its device.
    /// </summary>
    public KyoceraEcosysMA5500ifx(PrinterDevice printerDevice)
    {
        // Assigned before logging because the debug message reads fields from it; a null device
        // makes the log line throw.
        PrinterDevice = printerDevice;

        // Only logs; nothing is read from the device here, so a freshly built reader has not
        // touched the network.
        AgentSDK.Log.Debug($"Reading => {PrinterDevice.Manufacturer}, {PrinterDevice.Model}, {PrinterDevice.IpAddressResolved}");
    }

    /// <summary>
    /// Each capability is written straight onto the device instead of being returned or probed, so
    /// these five calls cost no SNMP traffic.
    /// </summary>
    public override void GetIsCopier() => PrinterDevice.IsCopier = true;

    public override void GetIsFax() => PrinterDevice.IsFax = true;

    public override void GetIsColor() => PrinterDevice.IsColor = false;

    public override void GetIsDuplex() => PrinterDevice.IsDuplex = true;

    public override void GetIsScan() => PrinterDevice.IsScan = true;

    /// <summary>
    /// Joins only modules 1, 2, 4 and 6 with "¬"; any failed read returns an empty string.
    /// </summary>
    public override string GetFirmwareVersion()
    {
        try
        {
            // Four values join with three separators, so values a, b, c, d give "a¬b¬c¬d". Modules
            // 3 and 5 are never requested.
            return SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.1", PrinterDevice).ToString() + "¬" +
                   SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.2", PrinterDevice).ToString() + "¬" +
                   SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.4", PrinterDevice).ToString() + "¬" +
                   SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.6", PrinterDevice).ToString();
        }
        catch
        {
            return string.Empty;
        }
    }

    public override void LoadSuppliesList()
    {
        // The base call fills SuppliesList first; the loop below only edits entries it produced
        // and adds none.
        base.LoadSuppliesList();

        // Unlike the other models, every toner supply gets the same part number read, not just the
        // first, and the list is iterated directly because nothing is removed.
        foreach (var supply in PrinterDevice.SuppliesList)
        {
            if (supply.Type == SupplyType.Toner)
            {
                // The same OID is requested once per toner entry, so two toners cost two identical
                // reads. No try/catch wraps this, so a failing read or ToString leaves the method
                // with any earlier toner already updated.
                supply.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.1", PrinterDevice).ToString();
            }
        }
    }

    /// <summary>
    /// The base counters are never loaded, so only the counters added here are reported for this
    /// model.
    /// </summary>
    public override void LoadCountersList()
    {
        // The total is read from OidGeneral, which is inherited and not set in this class.
        var general = new Counter(CounterType.PrintHighlightColor)
        {
            Total = SnmpHelper.GetResponseInt32(OidGeneral, PrinterDevice)
        };

        // This counter is added without setting Mono, so it keeps the Counter default.
        Statistic.AddCounter(PrinterDevice, general);

        var totalpages = new Counter(CounterType.Pages)
        {
            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.5.1.1.2.1", PrinterDevice)
        };

        // Mono mirrors Total for the monochrome counters; those added without it keep whatever
        // Counter defaults to.
        totalpages.Mono = totalpages.Total;

        // Mono is copied before adding, so the counter handed to AddCounter already carries both
        // values.
        Statistic.AddCounter(PrinterDevice, totalpages);

        var fulltotalpages = new Counter(CounterType.Copies)
        {
            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.5.1.1.1.1", PrinterDevice)
        };

        fulltotalpages.Mono = fulltotalpages.Total;

        Statistic.AddCounter(PrinterDevice, fulltotalpages);

        // The Scanner counter takes its Total from the 42.3 branch of OIDs, while the Pages and
        // Copies counters above take theirs from 42.2.
        var totalprints = new Counter(CounterType.Scanner)
        {
            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.2", PrinterDevice)
        };

        totalprints.Mono = totalprints.Total;

        Statistic.AddCounter(PrinterDevice, totalprints);

        // This counter and the next two are added with Total only.
        var totalscans = new Counter(CounterType.PrintMonoFromColor)
        {
            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.3.1.1.2", PrinterDevice)
        };

        Statistic.AddCounter(PrinterDevice, totalscans);

        var totalfax = new Counter(CounterType.ScanTotal)
        {
            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.3.1.1.4", PrinterDevice)
        };

        Statistic.AddCounter(PrinterDevice, totalfax);

        // FaxTotal is added here directly; nothing in this class removes or re-adds it.
        var fax = new Counter(CounterType.FaxTotal)
        {
            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.4.1.1.1", PrinterDevice)
        };

        Statistic.AddCounter(PrinterDevice, fax);

        var prints = new Counter(CounterType.CopyTotal)
        {
            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.1", PrinterDevice)
        };

        prints.Mono = prints.Total;

        Statistic.AddCounter(PrinterDevice, prints);

        var scantototaljobs = new Counter(CounterType.ScanTotalJobs)
        {
            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.2", PrinterDevice)
        };

        scantototaljobs.Mono = scantototaljobs.Total;

        Statistic.AddCounter(PrinterDevice, scantototaljobs);

        var emailscan = new Counter(CounterType.EmailScan)
        {
            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.3", PrinterDevice)
        };

        emailscan.Mono = emailscan.Total;

        Statistic.AddCounter(PrinterDevice, emailscan);

        var filedscan = new Counter(CounterType.FileScan)
        {
            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.4", PrinterDevice)
        };

        filedscan.Mono = filedscan.Total;

        Statistic.AddCounter(PrinterDevice, filedscan);

        var ftpscan = new Counter(CounterType.FtpScan)
        {
            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.5", PrinterDevice)
        };

        ftpscan.Mono = ftpscan.Total;

        Statistic.AddCounter(PrinterDevice, ftpscan);

        var macscan = new Counter(CounterType.MacScan)
        {
            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.6", PrinterDevice)
        };

        macscan.Mono = macscan.Total;

        Statistic.AddCounter(PrinterDevice, macscan);

        var twaincolorscan = new Counter(CounterType.TwainColorScan)
        {
            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.7", PrinterDevice)
        };

        twaincolorscan.Mono = twaincolorscan.Total;

        Statistic.AddCounter(PrinterDevice, twaincolorscan);

        // Sum of two reads. Example: 30 + 12 gives 42.
        var wssscan = new Counter(CounterType.Scan)
        {
            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.8", PrinterDevice)
                  + SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.9", PrinterDevice)
        };

        // Mono takes the combined value, so in the example above both Total and Mono are 42.
        wssscan.Mono = wssscan.Total;

        Statistic.AddCounter(PrinterDevice, wssscan);

        var wssscanduplex = new Counter(CounterType.WsdScanDuplex)
        {
            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.10", PrinterDevice)
        };

        wssscanduplex.Mono = wssscanduplex.Total;

        // This is the last of the counters added here; their order in the list follows the order
        // of these AddCounter calls.
        Statistic.AddCounter(PrinterDevice, wssscanduplex);
    }
}
