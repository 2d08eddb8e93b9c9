/*
 * Reports statistics for a monochrome model whose capability flags mark it as a copier, fax and
 * scanner. It reuses Lexmark loaders for supplies and counters, then remaps supply types and
 * prunes some of the counters those loaders produced. The constructor fills the inherited
 * printerDevice field that every method reads. Firmware and serial reads return an empty string on
 * any exception.
 */
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.Monitor.Business;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels.Engines;
using FensaTra.SDK.Setup;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels
{
    public class XeroxB315 : XeroxStatistics
    {
        public XeroxB315(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override void GetIsCopier() => printerDevice.IsCopier = true;
        public override void GetIsDuplex() => printerDevice.IsDuplex = true;
        public override void GetIsColor() => printerDevice.IsColor = false;
        public override void GetIsFax() => printerDevice.IsFax = true;
        public override void GetIsScan() => printerDevice.IsScan = true;
        
        public override String GetFirmwareVersion()
        {
            try
            {
                // Reads seven OID pairs, joining each pair with a space and separating the pairs
                // with "¬". One failing read discards them all and returns an empty string.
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
        /// Unlike the B230 loader, this loop does not stop at the first match. Every ImageUnit
        /// becomes a TonerCartridge and every Fuser becomes a MaintenanceKit.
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
                    // The continue skips the Fuser check once a supply has been relabelled.
                    continue;
                }


                if (supply.Type == SupplyType.Fuser)
                {
                    supply.Type = SupplyType.MaintenanceKit;
                    continue;
                }
            }
        }

        /// <summary>
        /// The order is significant. The Lexmark default counters are loaded and filtered first,
        /// and only then are scan counters added, so the scan counters never pass through the
        /// removal filter.
        /// </summary>
        public override void LoadCountersList()
        {
            LexmarkDefaultModel lexmarkDefaultModel = new LexmarkDefaultModel(printerDevice);
            lexmarkDefaultModel.LoadCountersList();

            // Iterates over a copy made by ToList, so removing entries from CountersList does not
            // disturb the sequence being enumerated. Every counter of the four listed types is
            // removed, duplicates included.
            foreach (Counter counter in printerDevice.CountersList.ToList())
            {
                if (counter.Type == CounterType.CoverOpenedOrExtension || counter.Type == CounterType.FunctionsDeviceImgBase64
                    || counter.Type == CounterType.DeviceImgBase64 || counter.Type == CounterType.PhotoJamError)
                {
                    printerDevice.CountersList.Remove(counter);
                }
            }

            // The Lexmark scan loader appends its counters last, after the filtering above.
            LexmarkScan lexmarkScan = new LexmarkScan(printerDevice);
            lexmarkScan.LoadCountersList();
        }

    }
}
