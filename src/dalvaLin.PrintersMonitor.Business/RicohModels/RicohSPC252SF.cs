/*
 * Reads counters and supply levels for a colour model. Each of five counters gets its Total, Mono
 * and Color from separate fixed OIDs rather than deriving one from the others. Supplies are
 * matched to two SNMP tables by list position, and the second table can override the first.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;


namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels;

public class RicohSPC252SF : RicohStatistics
{
    public RicohSPC252SF(PrinterDevice printerDevice)
    {
        this.printerDevice = printerDevice;
        FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
    }

    public override void LoadCountersList()
    {

        // 1. Geral
        Counter pageCount = new Counter(CounterType.LifeCount);

        RicohDefaultHelper helper = new RicohDefaultHelper(printerDevice);
        // For the lifetime counter, Total is read independently, so it need not equal Mono +
        // Color.
        pageCount.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);

        pageCount.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.3", printerDevice);
        pageCount.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.2", printerDevice);
        Statistic.AddCounter(printerDevice, pageCount);

        // 2. Copier
        pageCount = new Counter(CounterType.ColorCopyCount);
        pageCount.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.4", printerDevice);
        pageCount.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.6", printerDevice);
        pageCount.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.5", printerDevice);
        Statistic.AddCounter(printerDevice, pageCount);

        // 3. Print
        pageCount = new Counter(CounterType.PrintBlackCount);
        pageCount.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.12", printerDevice);
        pageCount.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.15", printerDevice);
        pageCount.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.13", printerDevice);
        Statistic.AddCounter(printerDevice, pageCount);

        // 04. Scan
        pageCount = new Counter(CounterType.ScanTotalCount);
        // The scan counter only has Total, and its Mono and Color stay at their defaults.
        pageCount.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.18", printerDevice);
        Statistic.AddCounter(printerDevice, pageCount);

        // 5. Network
        pageCount = new Counter(CounterType.MonoCopyCount);
        pageCount.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.17", printerDevice);
        Statistic.AddCounter(printerDevice, pageCount);
    }

    public override void LoadSuppliesList()
    {
        base.LoadSuppliesList();

        // List position i is assumed to match table row i+1 in both OIDs queried below.
        for (int i = 0; i < printerDevice.SuppliesList.Count; i++)
        {

            int level;
            // Each response is turned into a string and parsed. When parsing fails, the entry
            // keeps the values from the base load.
            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.9.1." + (i + 1), printerDevice).ToString(), out level))
            {
                printerDevice.SuppliesList[i].Level = level;
                printerDevice.SuppliesList[i].StatusRemain = level;
            }
            // This second reading overwrites StatusRemain only. For example, if the first OID
            // gives 1500 and this one gives 60, Level stays 1500 and StatusRemain becomes 60.
            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.367.3.2.1.2.24.1.1.5." + (i + 1), printerDevice).ToString(), out level))
            {
                printerDevice.SuppliesList[i].StatusRemain = level;
            }
        }
    }
}
