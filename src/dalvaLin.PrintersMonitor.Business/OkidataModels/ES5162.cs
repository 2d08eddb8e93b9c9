/*
 * Adjusts the Okidata base reading for one model. LoadSuppliesList keeps the base supplies and
 * retypes each Opc entry as a drum cartridge. LoadCountersList reads the total page count, reuses
 * it for the copier counter, and then reads four more counters from one OID each.
 */
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.Monitor.Business.EventMessages;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using dalvaLin.Monitor.Business;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.OkidataModels
{
    public class ES5162 : OkidataStatistics
    {
        public ES5162(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }
        /// <summary>
        /// The base call runs first, so the loop only sees entries that are present after it.
        /// </summary>
        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
            // The loop does not stop at the first match, so every Opc entry is retyped, and each
            // entry's capacity and level are left as they were.
            foreach (var supply in this.printerDevice.SuppliesList)
            {
                if (supply.Type == SupplyType.Opc)
                {
                    supply.Type = SupplyType.DrumCartridge;
                }
            }
        }
        public override void LoadCountersList()
        {
            Counter counter;
            counter = new Counter(CounterType.DevicePages);
            counter.Total = SnmpHelper.GetResponseInt32(OidGeneral, this.printerDevice);//Total counter
            Statistic.AddCounter(printerDevice, counter);

            Counter devCounter;
            devCounter = new Counter(CounterType.DevCountingCopierScannerCopies);
            // The copier counter is not read from the device: Total and Mono both reuse the
            // DevicePages total, so a total of 5000 makes both copier fields 5000.
            devCounter.Total = counter.Total;
            devCounter.Mono = devCounter.Total;
            Statistic.AddCounter(printerDevice, devCounter);

            // From here devCounter is reassigned to a new Counter for each remaining counter, and
            // each of these counters carries only a Total.
            devCounter = new Counter(CounterType.DevCountingPrinterScans);
            devCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.5.1", this.printerDevice);
            Statistic.AddCounter(printerDevice, devCounter);

            devCounter = new Counter(CounterType.DevCountingPrinterScansSheets);
            devCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.21.1", this.printerDevice);
            Statistic.AddCounter(printerDevice, devCounter);

            devCounter = new Counter(CounterType.DevCountingPrinterScansSheets2Sides);
            devCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.17.1", this.printerDevice);
            Statistic.AddCounter(printerDevice, devCounter);

            devCounter = new Counter(CounterType.PrinterMaintenanceCount01);
            devCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.23.1", this.printerDevice);
            Statistic.AddCounter(printerDevice, devCounter);
        }
    }
}
