/*
 * Reads firmware, toner part numbers and page counters over SNMP for one monochrome multifunction
 * model and stores them on the shared PrinterDevice. The supply and counter loaders each call the
 * inherited loader first, then adjust the lists it filled. Toner entries get a part number, three
 * counters are read and handed to Statistic.AddCounter, and any PrintCounter entries are
 * relabelled as Duplex. Capability flags are fixed values rather than device queries.
 */
using System;
using HtmlAgilityPack;

using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using FensaTra.SDK.Setup;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KyoceraModels
{
    public class KyoceraEcosysM3655idn : KyoceraStatistics
    {
        public KyoceraEcosysM3655idn(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override string GetFirmwareVersion()
        {
            // Fifteen values, indexes 1 to 15 of one OID branch, are joined with ¬ between them,
            // giving fourteen separators. A failure in any single read returns an empty string for
            // the whole version.
            try
            {
                return SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.11.1.3.1", this.printerDevice).ToString() + "¬" +
                    SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.11.1.3.2", this.printerDevice).ToString() + "¬" +
                    SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.11.1.3.3", this.printerDevice).ToString() + "¬" +
                    SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.11.1.3.4", this.printerDevice).ToString() + "¬" +
                    SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.11.1.3.5", this.printerDevice).ToString() + "¬" +
                    SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.11.1.3.6", this.printerDevice).ToString() + "¬" +
                    SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.11.1.3.7", this.printerDevice).ToString() + "¬" +
                    SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.11.1.3.8", this.printerDevice).ToString() + "¬" +
                    SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.11.1.3.9", this.printerDevice).ToString() + "¬" +
                    SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.11.1.3.10", this.printerDevice).ToString() + "¬" +
                    SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.11.1.3.11", this.printerDevice).ToString() + "¬" +
                    SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.11.1.3.12", this.printerDevice).ToString() + "¬" +
                    SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.11.1.3.13", this.printerDevice).ToString() + "¬" +
                    SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.11.1.3.14", this.printerDevice).ToString() + "¬" +
                    SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.11.1.3.15", this.printerDevice).ToString();
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// Fixed flags for this model: copier, fax, duplex and scan are true, colour is false.
        /// </summary>
        public override void GetIsCopier()
        {
            this.printerDevice.IsCopier = true;
        }

        public override void GetIsFax()
        {
            this.printerDevice.IsFax = true;
        }

        public override void GetIsColor()
        {
            this.printerDevice.IsColor = false;
        }

        public override void GetIsDuplex()
        {
            this.printerDevice.IsDuplex = true;
        }

        public override void GetIsScan()
        {
            this.printerDevice.IsScan = true;
        }

        public override void LoadSuppliesList()
        {
            // The base load must run first, since the loop only edits supplies already present in
            // SuppliesList.
            base.LoadSuppliesList();

            foreach (Supply supply in this.printerDevice.SuppliesList)
            {
                if (supply.Type == SupplyType.Toner)
                {
                    // Every toner entry gets the same value, the description from row 1.1 of the
                    // standard Printer MIB supplies table, so with several toner entries all share
                    // one part number.
                    supply.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.1", this.printerDevice).ToString();
                }
            }
        }

        public override void LoadCountersList()
        {
            base.LoadCountersList();

            Counter copyMonoCounter = new Counter(CounterType.CopyMono);
            // Mono is read and Total copied from it, the reverse order of the other models in this
            // folder but the same result: both hold the one reading.
            copyMonoCounter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.5.1.1.2.1", this.printerDevice);
            copyMonoCounter.Total = copyMonoCounter.Mono;
            Statistic.AddCounter(this.printerDevice, copyMonoCounter);

            Counter totalCounter = new Counter(CounterType.Total);
            totalCounter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.1", this.printerDevice);
            totalCounter.Total = totalCounter.Mono;
            Statistic.AddCounter(this.printerDevice, totalCounter);

            Counter printMonoCounter = new Counter(CounterType.PrintMono);
            printMonoCounter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.2", this.printerDevice);
            printMonoCounter.Total = printMonoCounter.Mono;
            Statistic.AddCounter(this.printerDevice, printMonoCounter);

            // This runs after the three additions, none of which is a PrintCounter, so only
            // entries left by the base load are relabelled. The loop changes Type in place without
            // adding or removing items, so enumerating the live list directly does not throw.
            foreach (Counter c in this.printerDevice.CountersList)
            {
                if (c.Type == CounterType.PrintCounter)
                {
                    c.Type = CounterType.Duplex;
                }
            }
        }
    }
}
