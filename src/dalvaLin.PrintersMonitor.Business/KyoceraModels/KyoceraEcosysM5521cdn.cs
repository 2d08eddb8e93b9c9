/*
 * Reads firmware, toner part numbers and counters over SNMP for one colour multifunction model and
 * stores them on the shared PrinterDevice. Both loaders call the inherited load first and then
 * adjust its entries. Toners get part numbers matched by colorant, PrintCounter becomes Duplex,
 * DeviceChargedTotalPrints loses its mono and colour split, and a copy counter is added.
 */
using System;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KyoceraModels
{
    public class KyoceraEcosysM5521cdn : KyoceraStatistics
    {
        public KyoceraEcosysM5521cdn(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// Capability flags are constants for this model; all five, colour included, are true.
        /// </summary>
        public override void GetIsCopier()
        {
            this.printerDevice.IsCopier = true;
        }

        public override void GetIsDuplex()
        {
            this.printerDevice.IsDuplex = true;
        }

        public override void GetIsColor()
        {
            this.printerDevice.IsColor = true;
        }

        public override void GetIsFax()
        {
            this.printerDevice.IsFax = true;
        }

        public override void GetIsScan()
        {
            this.printerDevice.IsScan = true;
        }

        public override string GetFirmwareVersion()
        {
            // Three parts are read in the order 2, 5, 1 of the firmware branch, each trimmed of
            // surrounding whitespace and joined by ¬. There is no try here, so an exception from
            // any read reaches the caller instead of yielding an empty string.
            return 
            SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.2", this.printerDevice).ToString().Trim() + "¬" +
            SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.5", this.printerDevice).ToString().Trim() + "¬" +
            SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.1", this.printerDevice).ToString().Trim();
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
            foreach (Supply supply in this.printerDevice.SuppliesList)
            {
                if (supply.Type == SupplyType.Toner)
                {
                    // Colorant names are compared exactly and in lower case, so a toner whose
                    // ColorantValue matches none of the four keeps the part number the base load
                    // gave it. The row order is not the colour order: black reads row 1.4, cyan
                    // 1.1, magenta 1.2, yellow 1.3.
                    if(supply.ColorantValue == "black")
                    {
                        supply.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.4", this.printerDevice).ToString();
                    }

                    if(supply.ColorantValue == "cyan")
                    {
                        supply.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.1", this.printerDevice).ToString();
                    }

                    if(supply.ColorantValue == "magenta")
                    {
                        supply.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.2", this.printerDevice).ToString();
                    }

                    if(supply.ColorantValue == "yellow")
                    {
                        supply.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.3", this.printerDevice).ToString();
                    }
                }
            }
        }

        public override void LoadCountersList()
        {
            base.LoadCountersList();

            foreach (Counter counter in this.printerDevice.CountersList)
            {
                if(counter.Type == CounterType.PrintCounter)
                {
                    counter.Type = CounterType.Duplex;
                }

                // Mono and Color are zeroed but Total is kept, so this counter reports only its
                // overall figure.
                if(counter.Type == CounterType.DeviceChargedTotalPrints)
                {
                    counter.Mono = 0;
                    counter.Color = 0;
                }
            }

            Counter copyMonoCounter = new Counter(CounterType.CopyMono);
            // The copy counter is added after the loop, so it is not subject to the relabelling
            // above; only its Total is set.
            copyMonoCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.5.1.1.2.1", this.printerDevice);
            Statistic.AddCounter(this.printerDevice, copyMonoCounter);
        }
    }
}
