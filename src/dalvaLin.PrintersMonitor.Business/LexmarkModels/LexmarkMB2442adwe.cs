/*
 * Reads one Lexmark multifunction model. Copier, fax, scan and duplex are fixed true and color
 * false. The firmware version is a labelled list of SNMP values, and the first maintenance supply
 * is retyped. A scan engine then loads its counters after the base counters. The base reader and
 * the scan engine act on the same printerDevice, so the engine runs against the state the base
 * loader left.
 */
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.Monitor.Business;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels
{
    public class LexmarkMB2442adwe : LexmarkStatistics
    {
        public LexmarkMB2442adwe(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override void GetIsColor()
        {
            printerDevice.IsColor = false;
        }
        public override void GetIsCopier()
        {
            // Copier, fax and scan are reported true without querying the device.
            printerDevice.IsCopier = true;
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
        public override string GetFirmwareVersion()
        {
            // The result is six labelled parts joined by "¬", in the form "Base a¬Font b¬Engine
            // c¬GrennMicro d¬Kernel e¬Panel f". The labels are fixed text and only the values come
            // from SNMP.
            try
            {
                // The sub-index 6 is skipped. Any single failed or null read makes the whole
                // version empty.
                return "Base " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.1", printerDevice).ToString() + "¬" +
                    "Font " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.2", printerDevice).ToString() + "¬" +
                    "Engine " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.3", printerDevice).ToString() + "¬" +
                    "GrennMicro " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.4", printerDevice).ToString() + "¬" +
                    "Kernel " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.5", printerDevice).ToString() + "¬" +
                    "Panel " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.7", printerDevice).ToString();
            }
            catch
            {
                // The string is built in one expression, so parts read before a failure are lost
                // and an empty string is returned.
                return string.Empty;
            }
        }
        public override void LoadSuppliesList()
        {
            // The loop only retypes an entry of the list the base call filled. It never adds or
            // removes entries.
            base.LoadSuppliesList();
            foreach (var item in printerDevice.SuppliesList)
            {
                if (item.Description.ToLower().Contains("maintenance"))
                {
                    item.Type = SupplyType.ContainerFully;
                    // Stops after the first maintenance match, so later matching entries keep
                    // their base type.
                    break;
                }
            }
        }

        public override void LoadCountersList()
        {
            base.LoadCountersList();
            // Scan counters are loaded after the base counters.
            LexmarkScan lexmarkScan = new(printerDevice);
            // The engine is created on each call with the same device object. LoadCountersList
            // returns void, so nothing here checks or merges what the engine produces.
            lexmarkScan.LoadCountersList();

        }
    }
}
