/*
 * Reads page counters for one printer model from vendor SNMP OIDs and adjusts the supplies loaded
 * by the base class. LoadCountersList adds five counters in order: general, a PageS sum of four
 * reads, PageI, PageC and PageM. LoadSuppliesList lets PanasonicStatistics build the supply list
 * first and then rewrites type and colorant on its entries.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.PanasonicModels
{
    public class PanasonicKXmb2545la : PanasonicStatistics
    {
        public PanasonicKXmb2545la(PrinterDevice printerDevice) : base()
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }


        public override void LoadCountersList()
        {
            //"General counter"
            Counter cGeneral = new Counter(CounterType.Page);
            cGeneral.Total = SnmpHelper.GetResponseInt32(OidGeneral, this.printerDevice);
            // The general counter sets only Total; Mono and Color are not assigned.
            Statistic.AddCounter(this.printerDevice, cGeneral);


            //"Inkjet pages"
            Counter cInkjetPages = new Counter(CounterType.PageS);
            // PageS is a running sum: the four reads add into one Total, so 100, 40, 10 and 5 give
            // 155, and the counter is only added after the last read.
            cInkjetPages.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.258.402.1.4.2.1.7.3", this.printerDevice);

            //"Laser Count"
            cInkjetPages.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.258.402.1.4.2.1.7.4", this.printerDevice); ;
            //Inkjet Duplex pages
            cInkjetPages.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.258.402.1.4.2.1.7.7", this.printerDevice); ;
            //Laser Duplex pages
            cInkjetPages.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.258.402.1.4.2.1.7.8", this.printerDevice); ;
            Statistic.AddCounter(this.printerDevice, cInkjetPages);

            //IntegratedFaxTransmission pages
            Counter cIntegratedFaxTransmission = new Counter(CounterType.PageI);
            cIntegratedFaxTransmission.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.258.402.1.4.2.1.7.9", this.printerDevice);
            Statistic.AddCounter(this.printerDevice, cIntegratedFaxTransmission);

            //Color pages
            Counter cColor = new Counter(CounterType.PageC);
            cColor.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.258.402.1.4.2.1.7.5", this.printerDevice);
            // Both PageC and PageM copy Total into Mono, so the color counter's value also lands
            // in its Mono field.
            cColor.Mono = cColor.Total;
            Statistic.AddCounter(this.printerDevice, cColor);

            //Mono pages
            Counter cMono = new Counter(CounterType.PageM);
            cMono.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.258.402.1.4.2.1.7.6", this.printerDevice);
            cMono.Mono = cMono.Total;
            Statistic.AddCounter(this.printerDevice, cMono);
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
            // Runs after base.LoadSuppliesList so the list is already filled; toner kit cartridges
            // are retyped as Toner, and every supply, whatever its type, gets colorant "Black".
            foreach (var item in this.printerDevice.SuppliesList)
            {
                if (item.Type == SupplyType.TonerKitCartridge)
                {
                    item.Type = SupplyType.Toner;
                    item.ColorantValue = "Black";
                }
                else
                {
                    item.ColorantValue = "Black";
                }
            }
        }
    }
}
