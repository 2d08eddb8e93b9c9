/*
 * Reads identity, firmware, supplies and counters for one monochrome duplex printer over SNMP,
 * with fixed capability flags. LoadCountersList runs in a fixed order. First the base loader, then
 * HPNewA4Units, then a pass over Device.CountersList that rewrites existing counters. Last, a new
 * Print counter is added, summed by GetCounters from many per-key OIDs.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System.Collections.Generic;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    public class HPLaserJetP4015 : HPStatistics
    {
        #region Constructors

        public HPLaserJetP4015(PrinterDevice printerDevice)
        {
            Device = printerDevice;

            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {Device.Manufacturer}, {Device.Model}, {Device.IpAddressResolved}");
        }

        #endregion

        #region Public Methods

        public override string GetSerialNumber()
        {
            return Device.SerialNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.5.1.1.17.1", Device).ToString();
        }

        /// <summary>
        /// Joins two firmware strings with "¬". Each string is decoded by HexToString and has its
        /// first two characters dropped. Any exception returns an empty string instead, for example
        /// when a decoded string is shorter than two characters and Remove fails.
        /// </summary>
        public override string GetFirmwareVersion()
        {
            try
            {
                return HexToString(SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.5.0", Device)).Remove(0, 2)
                    + "¬"
                    + HexToString(SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.6.0", Device)).Remove(0, 2);
            }
            catch
            {
                return string.Empty;
            }
        }

        public override void GetIsCopier()
        {
            Device.IsCopier = false;
        }

        public override void GetIsFax()
        {
            Device.IsFax = false;
        }

        public override void GetIsColor()
        {
            Device.IsColor = false;
        }

        public override void GetIsDuplex()
        {
            Device.IsDuplex = true;
        }

        public override void GetIsScan()
        {
            Device.IsScan = false;
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            foreach (var item in Device.SuppliesList)
            {
                if (item.Type == SupplyType.OPCUnitBlack)
                {
                    item.Type = SupplyType.TonerBlack;
                    // A part number is derived only for entries that arrived as OPCUnitBlack,
                    // after they become TonerBlack.
                    item.PartNumber = GetPartNumberFromDescription(item.Description);
                }
                if (item.Type == SupplyType.OPCUnitMagenta)
                {
                    item.Type = SupplyType.OPCUnitKit;
                }
            }
        }

        public override void LoadCountersList()
        {
            base.LoadCountersList();

	        // GetCounters appends each key to an OID prefix. The simplex list feeds the new Print
	        // counter, and the duplex list feeds the PrintDuplex counter.
	        List<int> oidKeySimplex = new List<int>() { 1, 2, 3, 10, 15, 17, 18, 24, 25, 26, 34, 45, 71, 72, 80, 81, 89, 90, 91, 100, 101, 32767 };
	        List<int> oidKeyDuplex = new List<int>() { 1, 2, 3, 10, 17, 18, 25, 26, 34, 45, 89, 101 };

            var engineCounters = new HPNewA4Units(Device);
            engineCounters.LoadCountersList();

            // Only counters already in the list are rewritten; if no PrintDuplex or CancelJob
            // counter exists, none is created here. General keeps its Total but its Mono and Color
            // are set to 0.
            foreach (var counter in Device.CountersList)
            {
                if (counter.Type == Monitor.Business.Counters.CounterType.General)
                {
                    counter.Mono = 0;
                    counter.Color = 0;
                }
                if (counter.Type == CounterType.CancelJob)
                {
                    // Get value with OID HP-CANCELLED-JOBS (1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.2.0)
                    counter.Total = GetValueFromByteArray(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.2.0");
                    counter.Mono = counter.Total;
                }
                if (counter.Type == CounterType.PrintDuplex)
                {
                    counter.Total =
                        GetCounters(
                            oidKeyDuplex,
                            ".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.1.3.");
                    counter.Mono = counter.Total;
                }
                if (counter.Type == CounterType.PrintLetter ||
                    counter.Type == CounterType.PrintA4 ||
                    counter.Type == CounterType.PrintA5)
                {
                    counter.Mono = counter.Total;
                }
            }

            // Print is added after the loop in every case. Its Total is the sum of the simplex-key
            // reads, and Mono is set equal to it.
            var counter2 = new Counter(CounterType.Print);
            counter2.Total =
                GetCounters(
                    oidKeySimplex,
                    ".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.1.1.");
            counter2.Mono = counter2.Total;
            Statistic.AddCounter(Device, counter2);
        }

        /// <summary>
        /// Sums one SNMP integer read per key, building each OID as prefix + key + ".0". For prefix
        /// ".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.1.3." and key 26, the OID read ends in "3.26.0". An
        /// empty list gives 0.
        /// </summary>
        private int GetCounters(List<int> oidList, string oid)
        {
            int total = 0;
            foreach (int oidKey in oidList)
            {
                total += SnmpHelper.GetResponseInt32(oid + oidKey.ToString() + ".0", Device);
            }
            return total;
        }

        #endregion
    }
}
