/*
 * Supplies fixed capability flags, the firmware version, toner part numbers and page counters for
 * one Ecosys colour printer. The GetIs methods set flags on PrinterDevice without querying the
 * device. GetFirmwareVersion and the Load methods read SNMP values through SnmpHelper.
 * LoadSuppliesList maps each toner's colorant name to a fixed index of one supplies OID.
 * LoadCountersList replaces the base PrintedPages counters with a freshly read one and adds a
 * JamPages counter.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System;
using System.Collections.Generic;
using System.Linq;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KyoceraModels
{
    public class KyoceraEcosysP7240cdn : KyoceraStatistics
    {
        public KyoceraEcosysP7240cdn(PrinterDevice printerDevice)
        {
            this.PrinterDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.PrinterDevice.Manufacturer}, {this.PrinterDevice.Model}, {this.PrinterDevice.IpAddressResolved}");
        }

        /// <summary>
        /// The capability methods below hard-code this model's answers: it is not a copier, fax or
        /// scanner, but it is duplex and colour.
        /// </summary>
        public override void GetIsCopier()
        {
            this.PrinterDevice.IsCopier = false;
        }

        public override void GetIsDuplex()
        {
            this.PrinterDevice.IsDuplex = true;
        }

        public override void GetIsColor()
        {
            this.PrinterDevice.IsColor = true;
        }

        public override void GetIsFax()
        {
            this.PrinterDevice.IsFax = false;
        }

        public override void GetIsScan()
        {
            this.PrinterDevice.IsScan = false;
        }

        public override string GetFirmwareVersion()
        {
            // The raw SNMP response is converted with ToString, so its text becomes the version
            // string unchanged.
            return SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.43.5.4.1.5.1.1", this.PrinterDevice).ToString();
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
            foreach (var supply in PrinterDevice.SuppliesList)
            {
                // Colorant names are compared in lower case, and cyan, magenta, yellow and black
                // read indexes 1 to 4 of the same OID. A toner with any other colorant name keeps
                // the part number set by the base load, and so does any supply that is not a
                // toner.
                if (supply.Type == SupplyType.Toner && supply.ColorantValue.ToLower() == "cyan")
                {
                    supply.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.1", this.PrinterDevice).ToString();
                }

                if (supply.Type == SupplyType.Toner && supply.ColorantValue.ToLower() == "magenta")
                {
                    supply.PartNumber =  SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.2", this.PrinterDevice).ToString();
                }

                if (supply.Type == SupplyType.Toner && supply.ColorantValue.ToLower() == "yellow")
                {
                    supply.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.3", this.PrinterDevice).ToString();
                }

                if (supply.Type == SupplyType.Toner && supply.ColorantValue.ToLower() == "black")
                {
                    supply.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.4", this.PrinterDevice).ToString();
                }
            }
        }

        public override void LoadCountersList()
        {
            base.LoadCountersList();

            // ToList iterates over a snapshot, so every PrintedPages counter can be removed from
            // the live list inside the loop, not just the first one.
            foreach (var counter in this.PrinterDevice.CountersList.ToList())
            {
                if (counter.Type == CounterType.Prints)
                {
                    counter.Mono = 0;
                    counter.Color = 0;
                }

                if (counter.Type == CounterType.PrintedPages)
                {
                    PrinterDevice.CountersList.Remove(counter);
                }
            }

            var cntStatistic1 = new Counter(CounterType.PrintedPages);
            cntStatistic1.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.2.1.1.3.1.1", this.PrinterDevice);
            cntStatistic1.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.2.1.1.3.1.2", this.PrinterDevice);
            // Mono, Color and Total come from three separate reads, and Total is not computed from
            // the other two.
            cntStatistic1.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.5.1.1.1.1", this.PrinterDevice);
            Statistic.AddCounter(PrinterDevice, cntStatistic1);

            var cntStatistic2 = new Counter(CounterType.JamPages);
            cntStatistic2.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.5.1.1.2.1", this.PrinterDevice);
            Statistic.AddCounter(PrinterDevice, cntStatistic2);
        }
       
    }
}
