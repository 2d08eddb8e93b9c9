/*
 * Describes a mono duplex printer without copy, fax or scan. It reads firmware over SNMP, renames
 * two supply kinds after the base load, and delegates counters to CanonDefaultEngine2.
 */
using dalvaLin.Monitor.Business.Supplies;
using static dalvaLin.PrintersMonitor.Business.SnmpHelpers.SnmpHelper;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels
{
    public class CanonLBP161 : CanonStatistics
    {

        public CanonLBP161(Monitor.Business.PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// The flags are hard-coded for this model, and only duplex is true.
        /// </summary>
        public override void GetIsCopier()
        {
            this.printerDevice.IsCopier = false;
        }

        public override void GetIsDuplex()
        {
            this.printerDevice.IsDuplex = true;
        }

        public override void GetIsColor()
        {
            this.printerDevice.IsColor = false;
        }
        public override void GetIsFax()
        {
            this.printerDevice.IsFax = false;
        }


        public override void GetIsScan()
        {
            this.printerDevice.IsScan = false;
        }
        public override string GetFirmwareVersion()
        {
            try
            {
                // Any exception from the read returns an empty string.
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
            // After the base load, PhotoConductor supplies become DrumUnit and Ribbon supplies get
            // the colorant "Black". Other types are left unchanged. The two checks exclude each
            // other, so each supply is changed at most once.
            foreach (var supply in this.printerDevice.SuppliesList)
            {
                if (supply.Type == SupplyType.PhotoConductor)
                {
                    supply.Type = SupplyType.DrumUnit;
                }
                else if (supply.Type == SupplyType.Ribbon)
                {
                    supply.ColorantValue = "Black";
                }
            }
        }
        public override void LoadCountersList()
        {
            // Counter loading is left entirely to the engine, which works on the same device
            // object.
            var canonCounters = new CanonModels.Engines.CanonDefaultEngine2(this.printerDevice);
            canonCounters.LoadCountersList();
        }
    }
}
