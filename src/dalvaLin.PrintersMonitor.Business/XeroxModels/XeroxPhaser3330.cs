/*
 * Reads counters and supplies through the base XeroxStatistics readers and then adjusts their
 * results: impression totals lose their mono and color split, unknown supplies become black toner,
 * and part numbers keep only their last hyphen-separated piece.
 */
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using System;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels
{
    public class XeroxPhaser3330 : XeroxStatistics
    {
        public XeroxPhaser3330(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override void LoadCountersList()
        {
            base.LoadCountersList();

            // Every TotalImpressions counter in the list keeps its Total but has Mono and Color
            // set to 0.
            foreach (Counter c in printerDevice.CountersList)
            {
                if (c.Type == CounterType.TotalImpressions)
                {
                    c.Mono = 0;
                    c.Color = 0;
                }
            }
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            foreach (Supply s in printerDevice.SuppliesList)
            {
                if (s.Type == SupplyType.Unknown)
                {
                    s.Type = SupplyType.TonerCartridge;
                    s.ColorantValue = "Black";
                }

                // Keeps the text after the last hyphen, so AB-12-XY becomes XY; a part number with
                // no hyphen stays whole.
                string[] toks = s.PartNumber.Split('-');
                s.PartNumber = toks[toks.Length - 1];
            }
        }
    }
}
