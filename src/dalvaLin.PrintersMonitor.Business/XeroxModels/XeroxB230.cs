/*
 * Reports statistics for one monochrome printer model by reading SNMP values from the device and
 * reusing Lexmark engine classes for supplies and counters. The constructor stores the device in
 * the inherited printerDevice field, which every later method reads, so it must be set before any
 * Get or Load call. Capability flags are fixed constants rather than values queried from the
 * device. Firmware and serial number come from SNMP reads that fall back to an empty string on any
 * exception.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels
{
    public class XeroxB230 : XeroxStatistics
    {
        public XeroxB230(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override void GetIsCopier() => printerDevice.IsCopier = false;
        public override void GetIsDuplex() => printerDevice.IsDuplex = true;

        public override void GetIsColor() => printerDevice.IsColor = false;
        public override void GetIsFax() => printerDevice.IsFax = false;
        public override void GetIsScan() => printerDevice.IsScan = false;

        public override String GetFirmwareVersion()
        {
            try
            {
                // Reads five OID pairs, joining the two values of each pair with a space and the
                // pairs with "¬", giving a shape like "a b¬c d¬e f¬g h¬i j". A single failing read
                // or ToString discards everything and returns an empty string.
                return String.Concat(SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.1", printerDevice).ToString()," ", SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.1", printerDevice).ToString(), "¬",
                    SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.2", printerDevice).ToString()," ", SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.2", printerDevice).ToString(), "¬",
                    SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.3", printerDevice).ToString()," ", SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.3", printerDevice).ToString(), "¬",
                    SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.4", printerDevice).ToString()," ", SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.4", printerDevice).ToString(), "¬",
                    SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.5", printerDevice).ToString()," ", SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.5", printerDevice).ToString());
            }
            catch
            {
                return String.Empty;

            }
        }

        public override String GetSerialNumber()
        {
            try
            {
                return SnmpHelper.GetResponse(".1.3.6.1.2.1.43.5.1.1.17.1", printerDevice).ToString();
            }
            catch
            {
                return String.Empty;
            }
        }

        /// <summary>
        /// Loads supplies with the Lexmark private-supply reader, then relabels only the first
        /// ImageUnit it finds as TonerCartridge. The break stops the loop there, so any later
        /// ImageUnit entries keep their type.
        /// </summary>
        public override void LoadSuppliesList()
        {
            LexmarkGetPrivateSupplies lexmarkGetPrivateSupplies = new LexmarkGetPrivateSupplies(printerDevice);
            lexmarkGetPrivateSupplies.LoadSuppliesList();
            foreach (Supply supply in printerDevice.SuppliesList)
            {
                if (supply.Type == SupplyType.ImageUnit)
                {
                    supply.Type = SupplyType.TonerCartridge;
                    break;
                }
            }

        }

        /// <summary>
        /// Counters come entirely from the Lexmark default model, with no model-specific changes
        /// afterwards.
        /// </summary>
        public override void LoadCountersList()
        {
            LexmarkDefaultModel lexmarkDefaultModel = new LexmarkDefaultModel(printerDevice);
            lexmarkDefaultModel.LoadCountersList();

        }
    }
}
