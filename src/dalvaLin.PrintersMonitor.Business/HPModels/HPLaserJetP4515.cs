/*
 * Reads identity, firmware, supplies and counters for one monochrome duplex printer over SNMP.
 * Counters come from the base loader, then from HPNewA4Units. A pass then rewrites any existing
 * General, CancelJob, PrintDuplex and paper-size counters, and a new Print counter is added last.
 * The two key lists are instance fields used both by the rewrite pass and by the Print total.
 * GetCounters turns each key into one OID read and sums the results.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System.Collections.Generic;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    public class HPLaserJetP4515 : HPStatistics
    {
        # region Constants

        /// <summary>
        /// Key suffixes that GetCounters appends to an OID prefix. The duplex list is read under
        /// the prefix ending "1.1.3." and the simplex list under the prefix ending "1.1.1.".
        /// </summary>
        private List<int> _oidKeySimplex = new List<int>() { 1, 2, 3, 10, 15, 17, 18, 24, 25, 26, 34, 45, 71, 72, 80, 81, 89, 90, 91, 100, 101, 32767 };
        private List<int> _oidKeyDuplex = new List<int>() { 1, 2, 3, 10, 17, 18, 25, 26, 34, 45, 89, 101 };

        #endregion

        #region Constructors

            public HPLaserJetP4515(PrinterDevice printerDevice)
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
        /// Two firmware strings are each decoded by HexToString, stripped of their first two
        /// characters and joined with "¬". Any exception during the reads, the decoding or Remove
        /// returns an empty string.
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

            // Entries that arrive as OPCUnitBlack become TonerBlack, with a part number taken from
            // their description. The second check then cannot match them.
            foreach (var item in Device.SuppliesList)
            {
                if (item.Type == SupplyType.OPCUnitBlack)
                {
                    item.Type = SupplyType.TonerBlack;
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

            var engineCounters = new HPNewA4Units(Device);
            engineCounters.LoadCountersList();

            // Runs after both loaders, so it also rewrites counters they added. Counter types that
            // are not in the list are not created.
            foreach (var counter in Device.CountersList)
            {
                if (counter.Type == Monitor.Business.Counters.CounterType.General)
                {
                    counter.Mono = counter.Color = 0;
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
                            _oidKeyDuplex,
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

            // The Print total is the duplex sum plus the simplex sum. If the duplex reads add up
            // to 40 and the simplex reads to 300, Total and Mono are both 340. The duplex OIDs are
            // read a second time here, after the PrintDuplex rewrite.
            var counter2 = new Counter(CounterType.Print);
            counter2.Total = GetCounters(_oidKeyDuplex, ".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.1.3.");
            counter2.Total += GetCounters(_oidKeySimplex, ".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.1.1.");
            counter2.Mono = counter2.Total;
            Statistic.AddCounter(Device, counter2);
        }

        /// <summary>
        /// Adds one SNMP integer read per key, building each OID as prefix + key + ".0". An empty
        /// key list returns 0.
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
