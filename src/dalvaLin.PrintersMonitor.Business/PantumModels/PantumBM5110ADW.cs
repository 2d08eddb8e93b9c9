/*
 * Sets fixed capability flags for this model and extends the PantumStatistics supply and counter
 * lists. Each Load method runs the base first, then edits the resulting lists on _printerDevice
 * and appends one SNMP-read item. Unlike sibling models, the toner's MaxCapacity and the drum's
 * MaxCapacity are read from the device rather than set to the unknown marker.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.PantumModels
{
    public class PantumBM5110ADW : PantumStatistics
    {
        public PantumBM5110ADW(PrinterDevice printerDevice)
        {
            _printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {_printerDevice.Manufacturer}, {_printerDevice.Model}, {_printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// The capability flags are hard-coded for this model rather than read from the printer.
        /// </summary>
        public override void GetIsCopier()
        {
            _printerDevice.IsCopier = true;
        }

        public override void GetIsDuplex()
        {
            _printerDevice.IsDuplex = true;
        }

        public override void GetIsColor()
        {
            _printerDevice.IsColor = false;
        }

        public override void GetIsFax()
        {
            _printerDevice.IsFax = true;
        }
        public override void GetIsScan()
        {
            _printerDevice.IsScan = true;
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
            Supply pc;

            // Only the first Toner entry is updated, because of the break. It receives a
            // device-read MaxCapacity and a part number.
            foreach (var supply in _printerDevice.SuppliesList)
            {
                if (supply.Type.Equals(SupplyType.Toner))
                {
                    supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.40093.10.1.5.2.1.4.4", _printerDevice);
                    supply.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1", _printerDevice).ToString();
                    break;
                }
            }

            // The drum unit gets StatusRemain from the device but no Level assignment, so Level
            // keeps whatever default Supply gives it.
            pc = new Supply(SupplyType.DrumUnit);
            pc.Description = "Drum Unit";
            pc.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.40093.10.1.5.3.1.3", _printerDevice);
            pc.ColorantValue = "Black";
            pc.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.40093.8.1.3", _printerDevice).ToString();
            pc.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.40093.8.1.4", _printerDevice);
            Statistic.AddSupply(_printerDevice, pc);
        }

        public override void LoadCountersList()
        {
            base.LoadCountersList();
            Counter count;

            // For every non-Pages counter, Mono is set to Total. For example, Total 850 gives Mono
            // 850.
            foreach (var counter in _printerDevice.CountersList)
            {
                if (!counter.Type.Equals(CounterType.Pages))
                {
                    counter.Mono = counter.Total;
                }
            }

            count = new Counter(CounterType.Copier);
            // This appends a Copier counter whose Mono and Total share one integer response.
            count.Mono = count.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.40093.1.1.3.20", _printerDevice);
            Statistic.AddCounter(_printerDevice, count);
        }
    }
}
