/*
 * Fixes this device's capabilities in code instead of querying them, and reports firmware as two
 * labelled SNMP values joined by ¬. Counters come from the base class. Supply reading is handed to
 * a newly built RicohSP4510SF for the same device.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels
{
    public class RicohMP402SPF : RicohStatistics
    {
        public RicohMP402SPF(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override void GetIsColor()
        {
            printerDevice.IsColor = false;
        }

        public override void GetIsDuplex()
        {
            printerDevice.IsDuplex = true;
        }

        public override void GetIsFax()
        {
            printerDevice.IsFax = true;
        }

        public override void GetIsScan()
        {
            printerDevice.IsScan = true;
        }

        public override void GetIsCopier()
        {
            printerDevice.IsCopier = true;
        }

        public override string GetFirmwareVersion()
        {
            // The output has the shape System: A¬NIB: B.
            return $"System: {SnmpHelper.GetResponse(".1.3.6.1.4.1.367.3.2.1.1.1.2.0", printerDevice)}¬" +          //"System";
                   $"NIB: {SnmpHelper.GetResponse(".1.3.6.1.4.1.367.3.2.1.6.1.1.4.1", printerDevice)}";       //"NIB";
        }

        public override void LoadSuppliesList()
        {
            // The new instance is given this same printerDevice, and no supply logic of this class
            // or its base runs.
            new RicohSP4510SF(this.printerDevice).LoadSuppliesList();
        }
        public override void LoadCountersList()
        {
            base.LoadCountersList();
        }
    }
}
