using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.Monitor.Business.EventMessages;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using dalvaLin.Monitor.Business;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.OkidataModels
{
    public class ES5112 : OkidataStatistics
    {
        public ES5112(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// Takes the base supply list and changes only the first Opc entry found, which then counts
        /// as a drum with the drum life quantity as its capacity.
        /// </summary>
        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
            foreach (var supply in this.printerDevice.SuppliesList)
            {
                if (supply.Type == SupplyType.Opc)
                {
                    supply.Type = SupplyType.DrumCartridge;
                    // The capacity is the drum life quantity in pages, read as for the other
                    // models' drums.
                    supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.100.4.1.1.4.1", this.printerDevice);
                    // Stops after the first match; any further Opc entries keep their original
                    // type.
                    break;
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
            // Copies are read once and the mono value mirrors the total.
            devCounter = new Counter(CounterType.DevCountingCopierScannerCopies);
            devCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.6.102", this.printerDevice);
            devCounter.Mono = devCounter.Total;
            Statistic.AddCounter(printerDevice, devCounter);

            Counter devCounter5;
            devCounter5 = new Counter(CounterType.DevCountingCopierScannerCopiesSheets);
            // The sheets counter copies the copies counter, so both always report the same
            // numbers.
            devCounter5.Total = devCounter.Total;
            devCounter5.Mono = devCounter.Mono;
            Statistic.AddCounter(printerDevice, devCounter5);
        }
    }
}
