using dalvaLin.Monitor.Business;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels
{
    /// <summary>
    /// Monochrome copier with fax, scan and duplex; counters are delegated to CanonDefaultEngine2.
    /// </summary>
    public class IR1740IF : CanonStatistics
    {
        public IR1740IF(PrinterDevice printerDevice)
        {
            bx = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {bx.Manufacturer}, {bx.Model}, {bx.IpAddressResolved}");
        }

        // Capabilities
        public override void GetIsColor() => bx.IsColor = false;

        public override void GetIsCopier() => bx.IsCopier = true;

        public override void GetIsDuplex() => bx.IsDuplex = true;

        public override void GetIsFax() => bx.IsFax = true;

        public override void GetIsScan() => bx.IsScan = true;

        // Counters and Supplies
        public override void LoadCountersList()
        {
            new CanonDefaultEngine2(bx).LoadCountersList();
        }

        public override string GetSerialNumber()
        {
            // The serial is cleaned by ClearSerialNumber, and SNMP failures propagate.
            string s = SnmpHelper.GetResponse(".1.3.6.1.4.1.1602.1.2.1.4.0", bx).ToString();
            s = ClearSerialNumber(s);
            return s;
        }

        public override string GetFirmwareVersion()
        {
            // There is no try/catch here, so a firmware read failure reaches the caller.
            return SnmpHelper.GetResponse(".1.3.6.1.4.1.1602.1.1.1.4.0", bx).ToString();
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
        }
    }
}
