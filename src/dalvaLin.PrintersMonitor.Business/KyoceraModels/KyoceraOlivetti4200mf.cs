/*
 * Reads page counters and firmware details over SNMP for one multifunction device model and
 * records them against the PrinterDevice given to the constructor. The constructor changes that
 * shared device's model and manufacturer names before anything else reads them. The override
 * methods then fill in counters, supplies, capability flags and the firmware string. Each counter
 * is a fresh object filled from one or two SNMP readings, with its Total copied into Mono except
 * for the generic one, and passed to Statistic.AddCounter. Capability flags are set to fixed
 * values and are not queried from the device.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System.Collections.Generic;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KyoceraModels
{
    public class KyoceraOlivetti4200mf : KyoceraStatistics
    {
        /// <summary>
        /// Changes the caller's PrinterDevice in place, so every later reader of Model and
        /// Manufacturer sees the adjusted names, not the values the device reported.
        /// </summary>
        public KyoceraOlivetti4200mf(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            this.printerDevice.Model = "Olivetti " + this.printerDevice.Model;
            this.printerDevice.Manufacturer = "Kyocera";
            // Logged after the rename, so the message shows the adjusted model and manufacturer.
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// Counters are registered in the order written here. The variable is reused, but each
        /// block creates a new Counter, so no registered counter is changed by a later block.
        /// </summary>
        public override void LoadCountersList()
        {
            // The generic counter reads the base class's OidGeneral and is the only one here that
            // leaves Mono as the Counter constructor set it.
            Counter coutner = new Counter(Monitor.Business.Counters.CounterType.Generic);
            coutner.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
            Statistic.AddCounter(printerDevice, coutner);

            coutner = new Counter(Monitor.Business.Counters.CounterType.Fax);
            coutner.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.2", printerDevice);
            // From here on each counter copies Total into Mono, so every page these counters
            // report is booked as monochrome.
            coutner.Mono = coutner.Total;
            Statistic.AddCounter(printerDevice, coutner);

            coutner = new Counter(Monitor.Business.Counters.CounterType.Copy);
            coutner.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.1", printerDevice);
            coutner.Mono = coutner.Total;
            Statistic.AddCounter(printerDevice, coutner);

            coutner = new Counter(Monitor.Business.Counters.CounterType.Print);
            coutner.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.4", printerDevice);
            coutner.Mono = coutner.Total;
            Statistic.AddCounter(printerDevice, coutner);

            coutner = new Counter(Monitor.Business.Counters.CounterType.Scan);
            coutner.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.3.1.1.2", printerDevice);
            coutner.Mono = coutner.Total;
            Statistic.AddCounter(printerDevice, coutner);

            coutner = new Counter(Monitor.Business.Counters.CounterType.ScanD2D);
            coutner.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.4.1.1.3", printerDevice);
            coutner.Mono = coutner.Total;
            Statistic.AddCounter(printerDevice, coutner);

            coutner = new Counter(Monitor.Business.Counters.CounterType.CopyPlusPrint);
            coutner.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.4.1.1.4", printerDevice);
            // Total is the sum of two readings. For example, readings of 1200 and 800 give Total
            // and Mono of 2000.
            coutner.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.4.1.1.1", printerDevice);
            coutner.Mono = coutner.Total;
            Statistic.AddCounter(printerDevice, coutner);

            coutner = new Counter(Monitor.Business.Counters.CounterType.A3);
            // A3 through B4Color map in order onto indices 1 to 10 under the same OID branch. Keep
            // the counter types and suffixes paired if this list is reordered.
            coutner.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.1", printerDevice);
            coutner.Mono = coutner.Total;
            Statistic.AddCounter(printerDevice, coutner);

            coutner = new Counter(Monitor.Business.Counters.CounterType.A3Color);
            coutner.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.2", printerDevice);
            coutner.Mono = coutner.Total;
            Statistic.AddCounter(printerDevice, coutner);

            coutner = new Counter(Monitor.Business.Counters.CounterType.A4);
            coutner.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.3", printerDevice);
            coutner.Mono = coutner.Total;
            Statistic.AddCounter(printerDevice, coutner);

            coutner = new Counter(Monitor.Business.Counters.CounterType.A4Color);
            coutner.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.4", printerDevice);
            coutner.Mono = coutner.Total;
            Statistic.AddCounter(printerDevice, coutner);

            coutner = new Counter(Monitor.Business.Counters.CounterType.A5);
            coutner.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.5", printerDevice);
            coutner.Mono = coutner.Total;
            Statistic.AddCounter(printerDevice, coutner);

            coutner = new Counter(Monitor.Business.Counters.CounterType.A5Color);
            coutner.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.6", printerDevice);
            coutner.Mono = coutner.Total;
            Statistic.AddCounter(printerDevice, coutner);

            coutner = new Counter(Monitor.Business.Counters.CounterType.A6);
            coutner.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.7", printerDevice);
            coutner.Mono = coutner.Total;
            Statistic.AddCounter(printerDevice, coutner);

            coutner = new Counter(Monitor.Business.Counters.CounterType.A6Color);
            coutner.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.8", printerDevice);
            coutner.Mono = coutner.Total;
            Statistic.AddCounter(printerDevice, coutner);

            coutner = new Counter(Monitor.Business.Counters.CounterType.B4);
            coutner.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.9", printerDevice);
            coutner.Mono = coutner.Total;
            Statistic.AddCounter(printerDevice, coutner);

            coutner = new Counter(Monitor.Business.Counters.CounterType.B4Color);
            coutner.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.10", printerDevice);
            coutner.Mono = coutner.Total;
            Statistic.AddCounter(printerDevice, coutner);

            coutner = new Counter(Monitor.Business.Counters.CounterType.PostCard);
            coutner.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.11", printerDevice);
            // PostCard adds indices 11 and 12. For example, readings of 5 and 3 give 8.
            coutner.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.12", printerDevice);
            coutner.Mono = coutner.Total;
            Statistic.AddCounter(printerDevice, coutner);
        }
        public override void LoadSuppliesList()
        {
            // No model-specific supply handling; the base class builds the list.
            base.LoadSuppliesList();
        }

        /// <summary>
        /// The capability flags below are fixed values set without an SNMP query.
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
            printerDevice.IsDuplex = false;
        }
        public override void GetIsScan()
        {
            printerDevice.IsScan = false;
        }

        /// <summary>
        /// Queries the eleven OIDs ending .1 to .11 and joins every non-empty reply with "¬". For
        /// example, replies "A", "" and "B" on the first three, with the rest empty, build "A¬B¬",
        /// and trimming gives "A¬B". If all replies are empty, the result is an empty string.
        /// </summary>
        public override string GetFirmwareVersion()
        {
            string oid = ".1.3.6.1.4.1.1347.42.5.4.1.5.";
            string version = "";
            for (int i = 1; i <= 11; i++)
            {
                string serial = SnmpHelper.GetResponse(oid + i.ToString(), printerDevice).ToString();
                if (!string.IsNullOrEmpty(serial))
                {
                    version += serial + "¬";
                }
            }
            // Removes the trailing separator. The length check matters because Remove at index -1
            // on an empty string throws ArgumentOutOfRangeException.
            if (version.Length > 0)
                version = version.Remove(version.Length - 1, 1);

            return version;
        }
    }
}
