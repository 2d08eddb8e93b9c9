/*
 * Reports a colour printer with no copy, duplex, fax or scan support and reads its serial number,
 * supplies and counters over SNMP. Supplies and counters start from the base-class lists and are
 * adjusted in place. The counter list gains a job counter that mirrors the colour-page total, and
 * a scan counter.
 */
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels
{
    public class EpsonCWC6000Pu : EpsonStatistics
    {
        public EpsonCWC6000Pu(Monitor.Business.PrinterDevice printerDevice)
        {
            _printerDevice = printerDevice;

            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {_printerDevice.Manufacturer}, {_printerDevice.Model}, {_printerDevice.IpAddressResolved}");

        }

        public override void GetIsCopier()
        {
            _printerDevice.IsCopier = false;
        }


        public override void GetIsDuplex()
        {
            _printerDevice.IsDuplex = false;
        }
        public override void GetIsColor()
        {
            _printerDevice.IsColor = true;
        }
        public override void GetIsFax()
        {
            _printerDevice.IsFax = false;
        }
        public override void GetIsScan()
        {
            _printerDevice.IsScan = false;
        }


        public override string GetSerialNumber()
        {
            return SnmpHelper.GetResponse(".1.3.6.1.2.1.43.5.1.1.17.1", _printerDevice).ToString();
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            foreach (var supply in _printerDevice.SuppliesList)
            {
                // Supplies described as cartridges, or typed as waste toner, get MaxCapacity -2.
                // Among them, ink becomes toner; ink with no "cartridge" in its description keeps
                // its type.
                if (supply.Description.ToLower().Contains("cartridge") || supply.Type == SupplyType.WasteToner)
                {
                    supply.MaxCapacity = -2;

                    if (supply.Type == SupplyType.Ink)
                    {
                        supply.Type = SupplyType.Toner;
                    }
                }
            }
        }

        public override void LoadCountersList()
        {
            base.LoadCountersList();

            foreach (var counter in _printerDevice.CountersList)
            {
                // Only the first ColorPages counter is handled. Its Mono is zeroed and its Total
                // is copied into a new MachinePerformedJobs counter, so Total 4200 gives a job
                // count of 4200.
                if (counter.Type == CounterType.ColorPages)
                {
                    counter.Mono = 0;

                    var deviceCounter = new Counter { Type = CounterType.MachinePerformedJobs, Total = counter.Total };

                    Statistic.AddCounter(_printerDevice, deviceCounter);

                    break;
                }
            }

            // The scan counter is added whether or not a ColorPages counter was found.
            var scanCounter = new Counter { Type = CounterType.Scans, Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.27.5.1.4.1.1", _printerDevice) };

            Statistic.AddCounter(_printerDevice, scanCounter);
        }
    }
}
