/*
 * Handles a color duplex printer without copy, fax or scan. Firmware joins two SNMP values, and
 * the serial number turns a "0" result from the base into empty. The base supply list is trimmed,
 * and zero capacities are marked unknown.
 */
using System.Linq;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels.Engines;
using static dalvaLin.PrintersMonitor.Business.SnmpHelpers.SnmpHelper;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels
{
    public class CanonLBP7210C : CanonStatistics
    {

        public CanonLBP7210C(Monitor.Business.PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override void GetIsColor()
        {
            this.printerDevice.IsColor = true;
        }
        public override void GetIsDuplex()
        {
            this.printerDevice.IsDuplex = true;
        }
        public override void GetIsFax()
        {
            this.printerDevice.IsFax = false;
        }
        public override void GetIsScan()
        {
            this.printerDevice.IsScan = false;
        }
        public override void GetIsCopier()
        {
            this.printerDevice.IsCopier = false;
        }
        public override string GetFirmwareVersion()
        {
            try
            {
                // Makes two separate reads joined by ¬, so values A and B give "A¬B". If either
                // read throws, the catch returns empty, so a partly built string is never
                // returned.
                string version = GetResponse(".1.3.6.1.4.1.1602.1.3.1.1.1.1.1", this.printerDevice).ToString();
                string engine = GetResponse(".1.3.6.1.4.1.1602.1.3.1.1.1.5.1", this.printerDevice).ToString();
                return version + "¬" + engine;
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
                // A base result of "0" means no serial and becomes empty. Anything else passes
                // through, and exceptions also give empty.
                var serialNumber = base.GetSerialNumber();
                if (serialNumber == "0")
                {
                    return string.Empty;
                }
                return serialNumber;

            }
            catch
            {
                return string.Empty;
            }
        }

        public override void LoadCountersList()
        {
            // Passes straight through to the base counter load.
            base.LoadCountersList();
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
            // Trimming happens only when there are more than five entries, and then the first four
            // are kept. For example, 7 supplies lose 3 and keep 4, while exactly 5 are kept whole.
            if (this.printerDevice.SuppliesList.Count() > 5)
            {
                this.printerDevice.SuppliesList.RemoveRange(4, this.printerDevice.SuppliesList.Count - 4);
            }
            // A MaxCapacity of zero is replaced by SupplyEmptySpaceStatus.Unknow; other capacities
            // are kept as read.
            foreach (var supply in this.printerDevice.SuppliesList)
                if (supply.MaxCapacity == 0)
                {
                    supply.MaxCapacity = SupplyEmptySpaceStatus.Unknow;
                }
        }
    }
}
