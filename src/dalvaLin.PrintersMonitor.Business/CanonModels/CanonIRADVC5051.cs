/*
 * Supplies Canon readings for one device model: fixed capability flags, a firmware string read
 * over SNMP, and changes to the supply and counter lists that the CanonStatistics base builds.
 * Each override works on the printerDevice that the constructor stores, so the constructor must
 * run before any of them. Both list methods call the base first and then rewrite what it produced.
 */
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using System.Linq;
using static dalvaLin.PrintersMonitor.Business.SnmpHelpers.SnmpHelper;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels
{
    public class CanonIRADVC5051 : CanonStatistics
    {
        /// <summary>
        /// Stores the device that every override reads and writes, then logs which device is being
        /// read.
        /// </summary>
        public CanonIRADVC5051(Monitor.Business.PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// All five capability flags are constants set to true for this model. The device is not
        /// queried for them.
        /// </summary>
        public override void GetIsCopier()
        {
            this.printerDevice.IsCopier = true;
        }
        public override void GetIsDuplex()
        {
            this.printerDevice.IsDuplex = true;
        }
        public override void GetIsColor()
        {
            this.printerDevice.IsColor = true;
        }
        public override void GetIsFax()
        {
            this.printerDevice.IsFax = true;
        }
        public override void GetIsScan()
        {
            this.printerDevice.IsScan = true;
        }

        public override string GetFirmwareVersion()
        {
            // Any exception from the SNMP read gives an empty string instead.
            try
            {
                return GetResponse(".1.3.6.1.4.1.1602.1.1.1.4.0", this.printerDevice).ToString();
            }
            catch
            {
                return string.Empty;
            }
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
            // Every supply loaded by the base gets an unknown maximum capacity, whatever the base
            // read.
            foreach (Supply supply in this.printerDevice.SuppliesList)
                supply.MaxCapacity = SupplyEmptySpaceStatus.Unknow;
        }
        public override void LoadCountersList()
        {
            base.LoadCountersList();

            var counterTotal = new Counter(CounterType.Printer);
            // The loop runs over a copy made by ToList, because removing Color counters from the
            // list being enumerated would break the loop. If there are several Total counters, the
            // last one's value wins. If there is none, the new Printer counter keeps the value its
            // constructor gave it.
            foreach (var counter in this.printerDevice.CountersList.ToList())
            {
                if (counter.Type == CounterType.Total)
                {
                    counterTotal.Total = counter.Total;
                }
                else if (counter.Type == CounterType.Color)
                {
                    this.printerDevice.CountersList.Remove(counter);
                }
            }

            // The Printer counter is added only after the loop. The list ends with the base
            // counters, minus any Color ones, plus this counter.
            Statistic.AddCounter(this.printerDevice, counterTotal);
        }
    }
}
