/*
 * Adjusts the shared Xerox reading for one device over SNMP. LoadSuppliesList lets the base class
 * fill the device's supply list, then trims each description and clears placeholder part numbers.
 * LoadCountersList defers to the base unchanged. GetColorLevelListCounters reads unit-1
 * colour-mode counters from the Xerox enterprise tree, derives two totals from them and registers
 * all five through Statistic.AddCounter.
 */
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels.Interfaces;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System.Collections.Generic;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels
{
    public class XeroxColorQube8900S : XeroxStatistics, IColorLevelBehavior
    {
        public XeroxColorQube8900S(dalvaLin.Monitor.Business.PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            foreach (var item in printerDevice.SuppliesList)
            {
                // Remove excesso de texto
                if (item.Description.Contains("(") && item.Description.Contains(")") && item.Description.IndexOf("(") < item.Description.IndexOf(")"))
                {
                    // Keeps only the text before the first '(' when the first ')' comes after it,
                    // so "Cyan Ink (Solid) Stick" becomes "Cyan Ink".
                    item.Description = item.Description.Substring(0, item.Description.IndexOf("(")).Trim();
                }

                // The lower-cased test matches "Unknown", "UNKNOWN" and similar spellings, and
                // empties the part number for them.
                if (item.PartNumber.ToLower().Contains("unknow"))
                {
                    item.PartNumber = string.Empty;
                }
            }
        }

        public List<Counter> GetColorLevelListCounters()
        {
            List<Counter> listCounters = new List<Counter>();

            var auxDuplexMono = 0;
            var colorModeTotalBWFinal = 0;
            var sColorfulImpressionsColorFinal = 0;

            Counter colorModeTotalA3 = new Counter(CounterType.ColorModeTotalA3);
            auxDuplexMono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.34", printerDevice);
            // The A3 total is reading .80 minus reading .34, e.g. 1000 − 150 = 850, and
            // auxDuplexMono holds the .34 value only for this subtraction.
            colorModeTotalA3.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.80", printerDevice) - auxDuplexMono;

            Statistic.AddCounter(printerDevice, colorModeTotalA3);

            Counter colorModeTotalBW = new Counter(CounterType.ColorModeTotalBW);
            colorModeTotalBW.Total = colorModeTotalBWFinal = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.81", printerDevice);
            Statistic.AddCounter(printerDevice, colorModeTotalBW);

            Counter colorModeTotalColor = new Counter(CounterType.ColorModeTotalColor);
            colorModeTotalColor.Total = sColorfulImpressionsColorFinal = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.82", printerDevice);
            Statistic.AddCounter(printerDevice, colorModeTotalColor);

            Counter aLLDevicesImpressionTotals = new Counter(CounterType.AllDevicesImpressionTotals);
            // Reads the same .80 OID as the A3 counter but without subtracting .34, so with the
            // numbers above this total is 1000.
            aLLDevicesImpressionTotals.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.80", printerDevice);
            Statistic.AddCounter(printerDevice, aLLDevicesImpressionTotals);

            Counter allDevicesColorImpressions = new Counter(CounterType.AllDevicesColorImpressions);
            // Reuses the values kept from the BW and colour reads instead of querying the device
            // again, e.g. 600 + 400 = 1000.
            allDevicesColorImpressions.Total = colorModeTotalBWFinal + sColorfulImpressionsColorFinal;
            Statistic.AddCounter(printerDevice, allDevicesColorImpressions);

            return listCounters;
        }

        public override void LoadCountersList()
        {
            base.LoadCountersList();
        }
    }
}
