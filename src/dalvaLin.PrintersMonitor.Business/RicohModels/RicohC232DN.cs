/*
 * Reads counters for this model over SNMP, deriving color counts as total minus mono, and records
 * untyped, printer, fax-scanner and fax counters. Supplies start from the base Ricoh list. Each
 * toner's remaining status is then replaced by a value read from an SNMP object chosen by its
 * colorant name.
 */
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System;
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels
{
    public class RicohC232DN : RicohStatistics
    {
        public RicohC232DN(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override void LoadCountersList()
        {
            var counters = new Counter(CounterType.Unknow);
            counters.Total = SnmpHelper.GetResponseInt32(OidGeneral, this.printerDevice);
            // The untyped counter takes its total from the general object but its mono figure from
            // the same object the printer counter uses, so the two counters share one mono value.
            counters.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.3", this.printerDevice);
            counters.Color = counters.Total - counters.Mono;
            Statistic.AddCounter(this.printerDevice, counters);

            counters = new Counter(CounterType.Printer);
            counters.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.2", this.printerDevice);
            counters.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.3", this.printerDevice);
            // Example: a printer total of 1000 and mono of 700 give 300 color pages; a mono figure
            // above the total gives a negative color count.
            counters.Color = counters.Total - counters.Mono;
            Statistic.AddCounter(this.printerDevice, counters);

            counters = new Counter(CounterType.FaxScanner);
            counters.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.21", this.printerDevice);
            Statistic.AddCounter(this.printerDevice, counters);

            counters = new Counter(CounterType.Fax);
            counters.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.20", this.printerDevice);
            Statistic.AddCounter(this.printerDevice, counters);
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            foreach (var supply in this.printerDevice.SuppliesList)
            {
                // A match needs Toner type and an exact, case-sensitive colorant such as "Cyan";
                // other spellings keep the base value. Only StatusRemain changes; Level stays as
                // the base loader set it. Cyan reads 5.2, magenta 5.3, yellow 5.4 and black 5.1.
                if (supply.Type == SupplyType.Toner && supply.ColorantValue == "Cyan")
                {
                    supply.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.24.1.1.5.2", this.printerDevice);
                }

                if (supply.Type == SupplyType.Toner && supply.ColorantValue == "Magenta")
                {
                    supply.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.24.1.1.5.3", this.printerDevice);
                }

                if (supply.Type == SupplyType.Toner && supply.ColorantValue == "Yellow")
                {
                    supply.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.24.1.1.5.4", this.printerDevice);
                }

                if (supply.Type == SupplyType.Toner && supply.ColorantValue == "Black")
                {
                    supply.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.24.1.1.5.1", this.printerDevice);
                }
            }
        }
    }
}
