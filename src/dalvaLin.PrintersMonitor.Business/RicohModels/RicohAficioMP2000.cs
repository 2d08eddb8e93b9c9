/*
 * Adjusts the base Ricoh counter and supply logic for this model. After the base counters load,
 * every Scanned counter is removed and replaced by one read from other vendor OIDs, and TotalAll's
 * total is re-read from OidGeneral. After the supplies load, Toner_Waste types are relabelled as
 * Waste. The firmware is reported as labelled system and NIB parts.
 */
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System.Collections.Generic;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels
{
    public class RicohAficioMP2000 : RicohStatistics
    {
        public RicohAficioMP2000(dalvaLin.Monitor.Business.PrinterDevice printerDevice)
        {
            PrinterDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {PrinterDevice.Manufacturer}, {PrinterDevice.Model}, {PrinterDevice.IpAddressResolved}");

        }

        public override void LoadCountersList()
        {
            base.LoadCountersList();

            // The loop walks a copy of the list, so removing entries from CountersList inside it
            // does not break enumeration.
            foreach (Counter counter in new List<Counter>(PrinterDevice.CountersList))
            {
                if (counter.Type == CounterType.Scanned)
                {
                    PrinterDevice.CountersList.Remove(counter);
                }

                if (counter.Type == CounterType.TotalAll)
                {
                    // Only Total is refreshed here; Mono and Color keep the values the base load
                    // set.
                    counter.Total = SnmpHelper.GetResponseInt32(OidGeneral, PrinterDevice);
                }
            }

            Counter t = new Counter(CounterType.Scanned);
            t.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.6", PrinterDevice);
            t.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.7", PrinterDevice);
            // The replacement Scanned counter sets Total and Mono but leaves Color unset.
            Statistic.AddCounter(PrinterDevice, t);
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
            foreach (Supply supply in PrinterDevice.SuppliesList)
            {
                if (supply.Type == SupplyType.Toner_Waste)
                {
                    supply.Type = SupplyType.Waste;
                }
            }
        }

        public override string GetFirmwareVersion()
        {
            string system = SnmpHelper.GetResponse(".1.3.6.1.4.1.367.3.2.1.1.1.2.0", PrinterDevice).ToString();
            string Nib = SnmpHelper.GetResponse(".1.3.6.1.4.1.367.3.2.1.6.1.1.4.1", PrinterDevice).ToString();
            // For example, system "1.0" and NIB "2.0" give "System:1.0¬NIB:2.0".
            return "System:" + system + "¬" + "NIB:" + Nib;
        }
    }
}
