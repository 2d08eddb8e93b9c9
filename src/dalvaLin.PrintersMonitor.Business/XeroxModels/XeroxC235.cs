/*
 * Reads a color multifunction device's status over SNMP and writes it into the PrinterDevice
 * passed to the constructor, which every method shares. The five capability flags are fixed
 * values, not queried from the device. Serial number and firmware are read directly, and a failed
 * read returns an empty string. Supplies and counters are first filled by the Lexmark readers, and
 * this class then adjusts the entries they added, so each Lexmark call must run before the
 * adjustment that follows it.
 */
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels
{
    /// <summary>
    /// Status reader for the C235, a color multifunction device. It is the same as the B315 except
    /// for how supplies are retyped.
    /// </summary>
    public class XeroxC235 : XeroxStatistics
    {
        public XeroxC235(PrinterDevice printerDevice)
        {
            // Every override reads and writes this same instance, so the results land on the
            // caller's device object.
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// These flags are constants with no SNMP query, so changing a capability means editing
        /// these lines.
        /// </summary>
        public override void GetIsCopier() => printerDevice.IsCopier = true;
        public override void GetIsDuplex() => printerDevice.IsDuplex = true;
        public override void GetIsColor() => printerDevice.IsColor = true;
        public override void GetIsFax() => printerDevice.IsFax = true;
        public override void GetIsScan() => printerDevice.IsScan = true;

        public override String GetFirmwareVersion()
        {
            try
            {
                // Seven "name value" pairs joined by "¬". Any failed read returns an empty string.
                return String.Concat(SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.1", printerDevice).ToString()," ", SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.1", printerDevice).ToString(), "¬",
                    SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.2", printerDevice).ToString()," ", SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.2", printerDevice).ToString(), "¬",
                    SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.3", printerDevice).ToString()," ", SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.3", printerDevice).ToString(), "¬",
                    SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.4", printerDevice).ToString()," ", SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.4", printerDevice).ToString(), "¬",
                    SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.5", printerDevice).ToString()," ", SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.5", printerDevice).ToString(), "¬",
                    SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.6", printerDevice).ToString()," ", SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.6", printerDevice).ToString(), "¬",
                    SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.7", printerDevice).ToString()," ", SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.7", printerDevice).ToString());
            }
            catch
            {
                // The catch takes any exception from any of the fourteen reads, so the caller gets
                // either the whole string or an empty one.
                return String.Empty;

            }
        }

        public override String GetSerialNumber()
        {
            try
            {
                // Reads the Printer MIB serial at index 1. Any exception from the read or the
                // ToString call becomes an empty string.
                return SnmpHelper.GetResponse(".1.3.6.1.2.1.43.5.1.1.17.1", printerDevice).ToString();
            }
            catch
            {
                return String.Empty;
            }
        }

        public override void LoadSuppliesList()
        {
            LexmarkGetPrivateSupplies lexmarkGetPrivateSupplies = new LexmarkGetPrivateSupplies(printerDevice);
            // This fills printerDevice.SuppliesList; the loop below can only retype entries that
            // are already in the list.
            lexmarkGetPrivateSupplies.LoadSuppliesList();
            // Only the first WasteTonerColor entry becomes a TransferUnit; the break stops the
            // scan there.
            foreach (Supply supply in printerDevice.SuppliesList)
            {
                if (supply.Type == SupplyType.WasteTonerColor)
                {
                    supply.Type = SupplyType.TransferUnit;
                    break;
                }


            }
        }

        public override void LoadCountersList()
        {
            LexmarkDefaultModel lexmarkDefaultModel = new LexmarkDefaultModel(printerDevice);
            // This must run first, because the filter below removes entries from the list it
            // fills.
            lexmarkDefaultModel.LoadCountersList();

            // Iterates over a copy so that Remove on the live list is allowed.
            foreach (Counter counter in printerDevice.CountersList.ToList())
            {
                // A counter of any of these four types is removed; every other counter from the
                // default model is kept unchanged.
                if (counter.Type == CounterType.CoverOpenedOrExtension || counter.Type == CounterType.FunctionsDeviceImgBase64
                    || counter.Type == CounterType.DeviceImgBase64 || counter.Type == CounterType.PhotoJamError)
                {
                    printerDevice.CountersList.Remove(counter);
                }
            }

            // Runs after the filter, so scan counters are never removed by it.
            LexmarkScan lexmarkScan = new LexmarkScan(printerDevice);
            lexmarkScan.LoadCountersList();
        }

    }
}
