/*
 * Reads one printer model by overriding CanonStatistics. The constructor stores the device in the
 * inherited printerDevice field, which every other method reads and writes. The capability methods
 * set fixed flags; of these, only IsColor is true. Serial number and firmware come from SNMP
 * reads, and any failure becomes an empty string. The supply and counter loaders first run the
 * base implementation and then adjust its result in place. LoadCountersList can only derive a
 * total from a copies counter that base.LoadCountersList has already put in CountersList.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels
{
    public class CanonTA30 : CanonStatistics
    {
        public CanonTA30(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            // The debug line logs manufacturer, model and resolved IP address before any SNMP read
            // is made.
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override void GetIsCopier() => printerDevice.IsCopier = false;
        public override void GetIsDuplex() => printerDevice.IsDuplex = false;
        public override void GetIsColor() => printerDevice.IsColor = true;
        public override void GetIsFax() => printerDevice.IsFax = false;
        public override void GetIsScan() => printerDevice.IsScan = false;
        public override string GetSerialNumber()
        {

            try
            {
                return SnmpHelper.GetResponse(".1.3.6.1.4.1.1602.1.2.1.8.1.3.1.1", printerDevice).ToString();

            }
            catch
            {
                // Any exception from the SNMP read or from ToString gives an empty serial number,
                // so one failed read does not abort the whole device read.
                return string.Empty;
            }
        }
        public override string GetFirmwareVersion()
        {

            try
            {
                return SnmpHelper.GetResponse(".1.3.6.1.4.1.1602.1.1.1.4.0", printerDevice).ToString();

            }
            catch
            {
                return string.Empty;
            }
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            foreach (var supply in printerDevice.SuppliesList)
            {
                // Every supply, whatever its type, gets the fixed MaxCapacity -2, overwriting what
                // the base loader set.
                supply.MaxCapacity = -2;

                if (supply.Type == SupplyType.MarkerSupply)
                {
                    // Marker supplies are retyped as ink cartridges before their colorant is
                    // checked.
                    supply.Type = SupplyType.InkCartridge;

                    // The colorant is lower-cased before the check, so "Matte Black" or "MATTE
                    // BLACK" both become the name of ColorType.MatteBlack.
                    if (supply.ColorantValue.ToLower().Contains("matte black"))
                    {
                        supply.ColorantValue = ColorType.MatteBlack.ToString();
                    }
                }
                else if (supply.Type == SupplyType.WasteTonerReceptacle)
                {
                    // Waste receptacles get the NoApply colorant name instead of a colour.
                    supply.ColorantValue = ColorCanonTonerType.NoApply.ToString();
                }
            }
        }

        public override void LoadCountersList()
        {
            base.LoadCountersList();

            foreach (var counter in printerDevice.CountersList)
            {
                if (counter.Type == CounterType.Impressions_Copies)
                {
                    // The first Impressions_Copies counter is copied into a new total-impressions
                    // counter; only Total is copied, so Mono and Color are not carried over.
                    Counter totalCounter = new Counter(CounterType.Impressions_TotalImpressions)
                    {
                        Total = counter.Total
                    };
                    Statistic.AddCounter(printerDevice, totalCounter);
                    // The loop ends after the first match, so at most one total counter is added.
                    // If no copies counter exists, none is added.
                    break;
                }
            }
        }
    }
}
