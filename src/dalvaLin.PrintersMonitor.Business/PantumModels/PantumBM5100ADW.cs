using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.PantumModels
{
    public class PantumBM5100ADW : PantumStatistics
    {
        public PantumBM5100ADW(PrinterDevice printerDevice)
        {
            _printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {_printerDevice.Manufacturer}, {_printerDevice.Model}, {_printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// The capability flags here are constants set directly on the device, not values queried
        /// from the printer.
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

            // The break stops at the first Toner entry, so any later toner entry keeps the values
            // the base class gave it.
            foreach (var supply in _printerDevice.SuppliesList)
            {
                if (supply.Type == SupplyType.Toner)
                {
                    supply.MaxCapacity = PrinterDevice.SPECIAL_VALUE_UNKNOWN;
                    supply.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1", _printerDevice).ToString();
                    break;
                }
            }

            pc = new Supply(SupplyType.PhotoConductor);
            pc.Description = "PhotoConductor";
            // One integer response feeds both Level and StatusRemain, so the two always match for
            // this supply.
            pc.Level = pc.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.40093.8.1.4", _printerDevice);
            pc.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.40093.8.1.3", _printerDevice).ToString();
            pc.MaxCapacity = PrinterDevice.SPECIAL_VALUE_UNKNOWN;
            pc.ColorantValue = "Black";
            Statistic.AddSupply(_printerDevice, pc);
        }

        public override void LoadCountersList()
        {
            base.LoadCountersList();
            Counter count;

            // Every counter except the Pages type has Mono overwritten with its Total, which
            // matches the non-color flag above. For example, a counter with Total 1200 ends with
            // Mono 1200.
            foreach (var counter in _printerDevice.CountersList)
            {
                if (counter.Type != CounterType.Pages)
                {
                    counter.Mono = counter.Total;
                }
            }

            count = new Counter(CounterType.Copier);
            // A new Copier counter is built on each call, takes Mono and Total from a single
            // response, and is then registered through Statistic.AddCounter.
            count.Mono = count.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.40093.1.1.3.20", _printerDevice);
            Statistic.AddCounter(_printerDevice, count);
        }
    }
}
