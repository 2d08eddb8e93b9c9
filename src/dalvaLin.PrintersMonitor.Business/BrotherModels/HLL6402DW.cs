/*
 * Reads counters and supplies for another Brother model on top of the BrotherStatistics base
 * loaders. LoadCountersList keeps only the base Total counter, zeroes its Mono and Color, and adds
 * six counters, each read from one fixed OID. LoadSuppliesList reads a maintenance byte blob,
 * parses it with PrivateMibInfoMaintenance and replaces the device's supply list with the result.
 * It falls back to the base loader when the blob is blank.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels;

public class HLL6402DW : BrotherStatistics
{
    public HLL6402DW(PrinterDevice printerDevice)
    {
        this.printerDevice = printerDevice;
        AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
    }

    public override void LoadCountersList()
    {
    
        base.LoadCountersList();

        // Iterates over a copy because counters are removed from the live list; afterwards only
        // Total counters remain, each with Mono and Color set to 0.
        foreach (var counter in new List<Counter>(printerDevice.CountersList))
        {
            if (counter.Type == CounterType.Total)
            {
                counter.Mono = counter.Color = 0;
            }

            if (counter.Type != CounterType.Total)
            {
                printerDevice.CountersList.Remove(counter);
            }
        }

        // Paper in
        var pagesPrinted = new Counter(CounterType.PrintedTotal);
        pagesPrinted.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.1", printerDevice); // Paper in
        pagesPrinted.Mono = pagesPrinted.Total;
        Statistic.AddCounter(printerDevice, pagesPrinted);

        var copiedPagesMono = new Counter((CounterType)2300);
        copiedPagesMono.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.2", printerDevice);
        copiedPagesMono.Mono = copiedPagesMono.Total;
        Statistic.AddCounter(printerDevice, copiedPagesMono);

        // Unlike the other counters added here, the duplex counter reads only the .4 entry and
        // leaves Mono unset.
        var sides = new Counter(CounterType.DuplexPrinted);
        sides.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.4", printerDevice);
        Statistic.AddCounter(printerDevice, sides);

        var totalMono = new Counter(CounterType.TotalMono);
        totalMono.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3.1", printerDevice);
        totalMono.Mono = totalMono.Total;
        Statistic.AddCounter(printerDevice, totalMono);

        var cyanUnitCounter = new Counter(CounterType.CyanUnit);
        cyanUnitCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3.2", printerDevice);
        cyanUnitCounter.Mono = cyanUnitCounter.Total;
        Statistic.AddCounter(printerDevice, cyanUnitCounter);

        var printedColor = new Counter(CounterType.PrintedColor);
        printedColor.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3.6", printerDevice);
        printedColor.Mono = printedColor.Total;
        Statistic.AddCounter(printerDevice, printedColor);

    }

    public override void LoadSuppliesList()
    {
        // The string form decides the path: if it is blank after trimming, the base loader fills
        // supplies instead and nothing below runs.
        var brInfoMaintenance = SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.8.0", printerDevice).ToString();

        if (brInfoMaintenance.Trim() == string.Empty)
        {
            base.LoadSuppliesList();
            return;
        }
        try
        {
            
            string[] extractedList = null;
            
            // Text that already holds an ff token after a space or dash is parsed as it is.
            // Otherwise the raw bytes are fetched again and formatted by BitConverter.ToString as
            // dash-separated pairs, so bytes 01 and 04 become "01-04".
            if (!brInfoMaintenance.ToLower().Contains(" ff") && !brInfoMaintenance.ToLower().Contains("-ff"))
            {
                brInfoMaintenance = System.BitConverter.ToString(SnmpHelper.GetResponseArray(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.8.0", printerDevice) as byte[]).Trim();

                // Rewrites specific byte runs after 01-04, 01-03 and 01-02 to 00 before parsing.
                // Longer patterns go first because once "01-04-20" is replaced, "01-04-20-20-20"
                // no longer matches.
                brInfoMaintenance = brInfoMaintenance.Replace("01-04-20-20-20", "01-04-00-00-00").Replace("01-04-20-20", "01-04-00-00").Replace("01-04-20", "01-04-00");
                brInfoMaintenance = brInfoMaintenance.Replace("01-03-20-20", "01-03-00-00").Replace("01-03-20", "01-03-00");
                brInfoMaintenance = brInfoMaintenance.Replace("01-02-20", "01-02-00");
            }
            
            // Splits on dashes and falls back to spaces when that yields a single piece. Each
            // token must be a hex byte or Byte.Parse throws, and the catch below rethrows that
            // exception unchanged.
            extractedList = brInfoMaintenance.Trim().Split('-');
            if (extractedList.Length == 1)
            {
                extractedList = brInfoMaintenance.Trim().Split(' ');
            }

            List<byte> fullList = new List<byte>();

            foreach (var str in extractedList)
            {
                fullList.Add(Byte.Parse(str, System.Globalization.NumberStyles.HexNumber));
            }

            var privateMibInfo = new PrivateMibInfoMaintenance(fullList);
            privateMibInfo.DoParser();

            // Iterates over a copy while removing parsed supplies whose description contains ink
            // or unit; WasteInk entries get the colorant Black.
            foreach (var s in new List<Supply>(privateMibInfo.SuppliesList))
            {
                if (s.Description.ToLower().Contains("ink") || s.Description.ToLower().Contains("unit"))
                {
                    privateMibInfo.SuppliesList.Remove(s);
                }

                if (s.Type == SupplyType.WasteInk)
                {
                    s.ColorantValue = "Black";
                }
            }

            // The parsed list replaces the device's supply list outright, so no base-loader supply
            // is kept on this path.
            printerDevice.SuppliesList = privateMibInfo.SuppliesList;
        }
        catch
        {
            throw;
        }
    }
}
