/*
 * Sets fixed capability flags for this model and extends the PantumStatistics supply and counter
 * lists. Each Load method runs the base first so its loop sees the base entries, then appends one
 * SNMP-read item to the device. The toner part number comes from a different response than in the
 * other models.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.PantumModels
{
    public class PantumM7310DW : PantumStatistics
    {
        public PantumM7310DW(PrinterDevice printerDevice)
        {
            _printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {_printerDevice.Manufacturer}, {_printerDevice.Model}, {_printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// The capability flags are constants for this model, not values read from the device.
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

            // The loop has no break, so every Toner entry is updated and each one triggers its own
            // part-number read.
            foreach (var supply in _printerDevice.SuppliesList)
            {
                if (supply.Type == SupplyType.Toner)
                {
                    supply.MaxCapacity = PrinterDevice.SPECIAL_VALUE_UNKNOWN;
                    supply.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.40093.10.1.5.2.1.5.1", _printerDevice).ToString();
                }
            }

            pc = new Supply(SupplyType.DrumUnit);
            pc.Description = "Drum Unit";
            pc.MaxCapacity = PrinterDevice.SPECIAL_VALUE_UNKNOWN;
            pc.ColorantValue = "Black";
            pc.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.40093.8.1.3", _printerDevice).ToString();
            // Level and StatusRemain of the drum unit share one integer response.
            pc.Level = pc.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.40093.8.1.4", _printerDevice);
            Statistic.AddSupply(_printerDevice, pc);
        }

        public override void LoadCountersList()
        {
            base.LoadCountersList();
            Counter count;

            // All counters except Pages have Mono overwritten with Total. For example, Total 75
            // gives Mono 75.
            foreach (var counter in _printerDevice.CountersList)
            {
                if (counter.Type != CounterType.Pages)
                {
                    counter.Mono = counter.Total;
                }
            }

            count = new Counter(CounterType.Copier);
            // A Copier counter is appended with Mono and Total taken from one response.
            count.Mono = count.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.40093.1.1.3.20", _printerDevice);
            Statistic.AddCounter(_printerDevice, count);
        }
    }
}
