/*
 * Reads counters and toner details over SNMP for one monochrome multifunction model and stores
 * them on the shared PrinterDevice. Both loaders start with the inherited load, then add or
 * rewrite entries in the lists it filled. Capability flags are fixed constants.
 */
using System;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KyoceraModels
{
    public class KyoceraEcosysM3660idn : KyoceraStatistics
    {
        public KyoceraEcosysM3660idn(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override void LoadCountersList()
        {
            // This runs before the additions, so the copy, print and total readings are added
            // after what the base load produced.
            base.LoadCountersList();

            // The variable name copyMonoCounter holds the CopyMono reading here. Total and Mono are equal on
            // a mono device.
            Counter copyMonoCounter = new Counter(CounterType.CopyMono);
            copyMonoCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.5.1.1.2.1", this.printerDevice);
            copyMonoCounter.Mono = copyMonoCounter.Total;
            Statistic.AddCounter(this.printerDevice, copyMonoCounter);

            Counter printMonoCounter = new Counter(CounterType.PrintMono);
            printMonoCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.2", this.printerDevice);
            printMonoCounter.Mono = printMonoCounter.Total;
            Statistic.AddCounter(this.printerDevice, printMonoCounter);

            Counter totalCounter = new Counter(CounterType.Total);
            totalCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.1", this.printerDevice);
            totalCounter.Mono = totalCounter.Total;
            Statistic.AddCounter(this.printerDevice, totalCounter);


            // Entries of type PrintCounter are relabelled Duplex in place; the three counters just
            // added are of other types and are untouched.
            foreach (Counter variable in this.printerDevice.CountersList)
            {
                if (variable.Type == CounterType.PrintCounter)
                {
                    variable.Type = CounterType.Duplex;
                }
            }
        }


        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            // Declared outside the loop, but reassigned by a fresh SNMP read on each toner entry.
            string partNumber = "";

            foreach (Supply supply in this.printerDevice.SuppliesList)
            {
                if (supply.Type == SupplyType.Toner)
                {
                    // Row 1.1 of the Printer MIB supply description column, so every toner entry
                    // receives the same value.
                    partNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.1", this.printerDevice).ToString();

                    // The description is rebuilt from the part number, so a reading of X gives
                    // "Toner Black X" and replaces the text the base load set.
                    supply.Description = "Toner Black " + partNumber;
                    supply.PartNumber = partNumber;
                }
            }
        }

        /// <summary>
        /// Fixed flags for this model; only colour is false.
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
    }
}
