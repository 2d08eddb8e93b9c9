/*
 * Reports a colour printer with no copy, fax, duplex or scan support. Firmware, serial number,
 * supplies and counters are read over SNMP, with supplies and counters mostly post-processed from
 * the base-class results. Firmware and serial reads return an empty string when a query throws.
 */
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels
{
    public class EpsonCWC6500Ae : EpsonStatistics
    {
        public EpsonCWC6500Ae(Monitor.Business.PrinterDevice printerDevice)
        {
            _printerDevice = printerDevice;

            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {_printerDevice.Manufacturer}, {_printerDevice.Model}, {_printerDevice.IpAddressResolved}");

        }

        public override void GetIsCopier()
        {
            _printerDevice.IsCopier = false;
        }
        public override void GetIsFax()
        {
            _printerDevice.IsFax = false;
        }
        public override void GetIsColor()
        {
            _printerDevice.IsColor = true;
        }
        public override void GetIsDuplex()
        {
            _printerDevice.IsDuplex = false;
        }
        public override void GetIsScan()
        {
            _printerDevice.IsScan = false;
        }

        public override string GetFirmwareVersion()
        {
            try
            {
                // If either query throws, the result is an empty string, not half a version.
                return SnmpHelper.GetResponse(".1.3.6.1.4.1.1248.1.2.2.2.1.1.2.1.1", _printerDevice).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.1248.1.2.2.2.1.1.2.1.3", _printerDevice).ToString();
            }
            catch
            {
                return string.Empty;
            }
        }

        public override string GetSerialNumber()
        {
            try
            {
                return SnmpHelper.GetResponse(".1.3.6.1.2.1.43.5.1.1.17.1", _printerDevice).ToString();
            }
            catch
            {
                return string.Empty;
            }
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            foreach (var supply in _printerDevice.SuppliesList)
            {
                // Every supply gets MaxCapacity -2. Ink becomes toner and takes the text after the
                // last space as its part number, so "Black Ink X99" gives "X99", and a description
                // with no space is used whole.
                supply.MaxCapacity = -2;

                if (supply.Type == Monitor.Business.Supplies.SupplyType.Ink)
                {
                    supply.Type = Monitor.Business.Supplies.SupplyType.Toner;

                    supply.PartNumber = supply.Description.Substring(supply.Description.LastIndexOf(" ") + 1);
                }
            }
        }

        public override void LoadCountersList()
        {
            base.LoadCountersList();

            foreach (var counter in _printerDevice.CountersList)
            {
                if (counter.Type == CounterType.ColorPages)
                {
                    // For the first ColorPages counter, both it and the new job counter get Mono
                    // 0, and the job counter copies its Total.
                    var deviceCounter = new Counter { Type = CounterType.MachinePerformedJobs };

                    deviceCounter.Mono = counter.Mono = 0;

                    deviceCounter.Total = counter.Total;

                    Statistic.AddCounter(_printerDevice, deviceCounter);

                    // Returning right after the add means at most one job counter is added.
                    return;
                }
            }
        }
    }
}
