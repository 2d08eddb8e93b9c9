/*
 * Adjusts the base Xerox results for a WorkCentre 6515. After the base loads counters,
 * clear-counter entries are zeroed and the first copy counter is replaced by one built from two
 * vendor-specific SNMP values. After the base loads supplies, OPC-type supplies get a colorant
 * name from colour words in their description, matched in Spanish, English or Portuguese.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System.Collections.Generic;
using System.Linq;
using System;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels
{
    public class XeroxWorkCentre6515 : XeroxStatistics
    {
        public XeroxWorkCentre6515(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            Log.Debug($"Reading => {printerDevice.Manufacturer}, {printerDevice.Model}, {printerDevice.IpAddressResolved}");
        }

        public override void LoadCountersList()
        {
            base.LoadCountersList();

            foreach (Counter counter in base.printerDevice.CountersList)
            {
                if (counter.Type == CounterType.ClearCounters)
                {
                    // Only mono and colour are zeroed; Total keeps the base's value.
                    counter.Mono = counter.Color = 0;
                }
            }

            // FirstOrDefault takes just the first match, so if the base produced more than one
            // copy counter the others stay in the list.
            Counter copyCounterByClear = base.printerDevice.CountersList.Where(counter => counter.Type == CounterType.Copy).FirstOrDefault();

            if (copyCounterByClear != default)
            {
                base.printerDevice.CountersList.Remove(copyCounterByClear);
            }

            Counter lastCopyCounter = new Counter(CounterType.Copy);
            // Mono and colour come from separate readings and Total is their sum, e.g. 1200 and
            // 300 give 1500.
            lastCopyCounter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.9", printerDevice);
            lastCopyCounter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.31", printerDevice);
            lastCopyCounter.Total = lastCopyCounter.Mono + lastCopyCounter.Color;
            Statistic.AddCounter(printerDevice, lastCopyCounter);
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            foreach (Supply supply in base.printerDevice.SuppliesList)
            {
                // BLACK COLOR FIX
                if (supply.Type == SupplyType.Opc)
                {
                    // The colour tests are separate ifs run in order black, yellow, magenta, cyan,
                    // so a description naming several ends with the last match, e.g. black and
                    // cyan gives "Cyan". A description with no colour word keeps the base's value.
                    if (supply.Description.ToLower().Contains("negro") || supply.Description.ToLower().Contains("black") || supply.Description.ToLower().Contains("preto"))
                    {
                        supply.ColorantValue = "Black";
                    }
                    if (supply.Description.ToLower().Contains("amarillo") || supply.Description.ToLower().Contains("yellow") || supply.Description.ToLower().Contains("amarelo"))
                    {
                        supply.ColorantValue = "Yellow";
                    }
                    if (supply.Description.ToLower().Contains("magenta"))
                    {
                        supply.ColorantValue = "Magenta";
                    }
                    if (supply.Description.ToLower().Contains("cian") || supply.Description.ToLower().Contains("cyan") || supply.Description.ToLower().Contains("ciano"))
                    {
                        supply.ColorantValue = "Cyan";
                    }
                }
            }
        }
    }
}
