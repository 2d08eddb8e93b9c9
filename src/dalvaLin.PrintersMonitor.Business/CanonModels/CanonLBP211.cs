/*
 * Handles a model whose capability flags come from the CanonStatistics base, while firmware,
 * supply part numbers and counters are read here over SNMP. Supplies are loaded by the base and
 * then given part numbers. Counters are built as three new entries, without calling the base
 * counter load.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System.Collections.Generic;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels
{
    public class CanonLBP211 : CanonStatistics
    {

        public CanonLBP211(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override string GetFirmwareVersion()
        {
            try
            {
                // A failed read gives an empty string.
                return SnmpHelper.GetResponse(".1.3.6.1.4.1.1602.1.1.1.4.0", this.printerDevice).ToString();
            }
            catch
            {
                return string.Empty;
            }
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
            // The OID read inside the loop does not depend on the supply. Every supply therefore
            // gets the same part number, and that number is fetched again on each pass.
            foreach (var supply in this.printerDevice.SuppliesList)
            {
                try
                {
                    string tmp = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.1", this.printerDevice).ToString();
                    // Drops the first 6 characters, then removes 12 characters starting at index 6
                    // of what remains. For a 24-character response only original characters 6 to
                    // 11 survive, and longer responses also keep everything from index 24 on.
                    // Anything shorter than 24 characters makes Remove throw, and the catch then
                    // sets an empty part number.
                    tmp = tmp.Remove(0, 6).Remove(6, 12);
                    supply.PartNumber = tmp;
                }
                catch
                {
                    supply.PartNumber = string.Empty;
                }
            }
        }


        public override void LoadCountersList()
        {

            // Total counter: its Total is the OidGeneral reading, and Mono and Color are zeroed.
            var canonCounterPrintCurrentPeriod = new Counter(CounterType.Total);
            canonCounterPrintCurrentPeriod.Total = SnmpHelper.GetResponseInt32(OidGeneral, this.printerDevice);
            canonCounterPrintCurrentPeriod.Mono = canonCounterPrintCurrentPeriod.Color = 0;
            Statistic.AddCounter(this.printerDevice, canonCounterPrintCurrentPeriod);

            // Printer counter treated as mono only: Mono equals Total and Color is 0.
            var canonCounterLifeCycleCopies = new Counter(CounterType.Printer);
            canonCounterLifeCycleCopies.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1602.1.11.2.1.1.3.1", this.printerDevice);
            canonCounterLifeCycleCopies.Mono = canonCounterLifeCycleCopies.Total;
            canonCounterLifeCycleCopies.Color = 0;
            Statistic.AddCounter(this.printerDevice, canonCounterLifeCycleCopies);

            // Duplex counter sets only Total. Mono and Color keep the values from the Counter
            // constructor.
            var canonCounterImpressions = new Counter(CounterType.Duplex);
            canonCounterImpressions.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1602.1.11.2.1.1.3.10", this.printerDevice);
            Statistic.AddCounter(this.printerDevice, canonCounterImpressions);
        }
    }
}
