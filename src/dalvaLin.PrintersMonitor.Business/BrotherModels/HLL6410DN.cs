/*
 * Reports fixed capabilities for a monochrome duplex Brother model and adjusts what the
 * BrotherStatistics base loaders produce. LoadSuppliesList runs the base loader and appends
 * supplies parsed from a maintenance byte blob. It then prunes the combined list through
 * ClearUnusedSupplies and fixes types, names and the waste toner capacity. LoadCountersList edits
 * the base counters in place and adds one duplex counter, so the base loader must run first for
 * those edits to find anything.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels;

public class HLL6410DN : BrotherStatistics
{
    public HLL6410DN(PrinterDevice printerDevice)
    {
        this.printerDevice = printerDevice;
        AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
    }

    public override void GetIsCopier()
    {
        printerDevice.IsCopier = false;
    }

    public override void GetIsFax()
    {
        printerDevice.IsFax = false;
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
        printerDevice.IsScan = false;
    }

    #region Supplies

    public override void LoadSuppliesList()
    {
        base.LoadSuppliesList();

        // Read after the base loader has run, and parsed into extra supplies appended to
        // printerDevice.SuppliesList.
        var t = SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.8.0", printerDevice).ToString();

        // The whole try block runs only when the text holds something besides 0x markers and
        // spaces; otherwise the base supplies are left as they are.
        if (t.Replace("0x", string.Empty).Trim().Length > 0)
        try
        {
            // Remove(0, 2) strips the first two characters, the position of a leading 0x prefix.
            if (t.Contains("0x"))
            {
                t = t.Remove(0, 2);
            }

            string[] extractedList = null;
            
            // Same normalisation as the HLL6402DW loader. Text without an ff token is replaced by
            // the raw bytes as dash-separated hex, and specific runs after 01-04, 01-03 and 01-02
            // become 00, longest pattern first.
            if (!t.ToLower().Contains(" ff") && !t.ToLower().Contains("-ff"))
            {
                t = BitConverter.ToString(SnmpHelper.GetResponseArray(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.8.0", printerDevice) as byte[]).Trim();

                t = t.Replace("01-04-20-20-20", "01-04-00-00-00").Replace("01-04-20-20", "01-04-00-00").Replace("01-04-20", "01-04-00");
                t = t.Replace("01-03-20-20", "01-03-00-00").Replace("01-03-20", "01-03-00");
                t = t.Replace("01-02-20", "01-02-00");
            }
            
            extractedList = t.Trim().Split('-');
            if (extractedList.Length == 1)
            {
                extractedList = t.Trim().Split(' ');
            }

            List<byte> fullList = new List<byte>();

            foreach (var str in extractedList)
            {
                fullList.Add(Byte.Parse(str, System.Globalization.NumberStyles.HexNumber));
            }

            PrivateMibInfoMaintenance pMib = new PrivateMibInfoMaintenance(fullList);
            pMib.DoParser();
            // Parsed supplies are appended, so the list now holds both base and parsed entries,
            // and ClearUnusedSupplies prunes both kinds.
            printerDevice.SuppliesList.AddRange(pMib.SuppliesList);

            ClearUnusedSupplies();

            // Updating max capacity, description and supply types
            foreach (var supply in printerDevice.SuppliesList)
            {
                var descR = supply.Description.ToLower();
                // The branches are exclusive and tested in order, so a description containing both
                // pf and laser becomes PickUpKit.
                if (supply.Type.Equals(Monitor.Business.Supplies.SupplyType.WasteToner))
                {
                    // Each WasteToner entry gets its max capacity from a separate SNMP read of
                    // this fixed OID.
                    supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.2", printerDevice);
                    supply.ColorantValue = "Black";
                }
                else if (supply.Type.Equals(Monitor.Business.Supplies.SupplyType.TonerCartridge))
                {
                    supply.Description = "Black Toner Cartridge";
                }
                else if (descR.Contains("pf"))
                {
                    supply.Type = Monitor.Business.Supplies.SupplyType.PickUpKit;
                }
                else if (descR.Contains("laser"))
                {
                    supply.Type = Monitor.Business.Supplies.SupplyType.Laser;
                }
            }
        }
        catch (Exception ex)
        {
            // Any failure in parsing or post-processing is rethrown as a new Exception whose
            // message carries the raw text t, the original message and its stack trace.
            throw new Exception("brInfoMaintenance = " + t + "\r\n" +
                                "Falha ao realizar parser do info maintenance: " + ex.Message + " Stack trace: " +
                                ex.StackTrace);
        }
    }

    #endregion

    #region Counters

    public override void LoadCountersList()
    {
        base.LoadCountersList();

        foreach (var counter in printerDevice.CountersList)
        {
            if (counter.Type.Equals(CounterType.Total))
            {
                // Total keeps its Total value but has Mono and Color zeroed.
                counter.Mono = counter.Color = 0;
            }
            else if (counter.Type.Equals(CounterType.Mono))
            {
                // A Mono counter from the base is retyped to CopyPageMono, with Total and Mono
                // both reset from one OID. Only properties change, so editing inside this foreach
                // over the live list is allowed.
                counter.Type = CounterType.CopyPageMono;
                counter.Total = counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.2", printerDevice);
                counter.Color = 0;
            }
            else if (counter.Type.Equals(CounterType.PrintedTotal))
            {
                counter.Total = counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.1", printerDevice);
                counter.Color = 0;
            }
        }

        // Duplex sums two entries and mirrors the sum into Mono; readings of 120 and 30 give Total
        // and Mono of 150.
        var counter2 = new Counter(CounterType.DuplexPrinted);
        counter2.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.3", printerDevice);
        counter2.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.4", printerDevice);
        counter2.Mono = counter2.Total;
        Statistic.AddCounter(printerDevice, counter2);
    }

    #endregion

    /// <summary>
    /// Works on a ToList copy because it removes from the live list. It removes OtherPartToReplace
    /// and WasteInk entries, any description containing cartridge, and any containing unit unless
    /// the supply is WasteToner.
    /// </summary>
    private void ClearUnusedSupplies()
    {
        foreach (var supply in printerDevice.SuppliesList.ToList())
        {
            var desc = supply.Description.ToLower();

            if (supply.Type.Equals(Monitor.Business.Supplies.SupplyType.OtherPartToReplace) ||
                desc.Contains("cartridge") ||
                (desc.Contains("unit") && !supply.Type.Equals(Monitor.Business.Supplies.SupplyType.WasteToner)) ||
                supply.Type.Equals(Monitor.Business.Supplies.SupplyType.WasteInk))
            {
                printerDevice.SuppliesList.Remove(supply);
            }
        }
    }
}
