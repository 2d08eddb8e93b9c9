/*
 * Describes one monochrome model. Its capability flags are constants, the firmware comes from a
 * single SNMP value, supplies come from the base loader with a toner capacity override, and
 * counters are delegated to HPDefaultModel. The constructor fetches the product usage XML through
 * HPXmlHelper into _xmlDoc as soon as the object is built. Creating an instance therefore costs a
 * device request even when only the flags are needed.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Helpers;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System;
using System.Xml;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    public class HPLaserJet400 : HPStatistics
    {
        private XmlDocument _xmlDoc;

        public HPLaserJet400(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
            HPXmlHelper hPXmlHelper = new HPXmlHelper(this.printerDevice);
            _xmlDoc = hPXmlHelper.GetProductUsageDyn();
        }

        /// <summary>
        /// The capability overrides write constant values for this model and make no device
        /// request.
        /// </summary>
        public override void GetIsCopier()
        {
            printerDevice.IsCopier = true;
        }

        public override void GetIsFax()
        {
            printerDevice.IsFax = true;
        }

        public override void GetIsColor()
        {
            printerDevice.IsColor = false;
        }

        public override void GetIsDuplex()
        {
            printerDevice.IsDuplex = true;
        }

        public override void GetIsScan()
        {
            printerDevice.IsScan = true;
        }

        public override string GetFirmwareVersion()
        {
            try
            {
                // The SNMP value is converted from hex to text and its first two characters are
                // removed. Any failure along the way, including a result shorter than two
                // characters, yields an empty string.
                return HexToString(SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.5.0", printerDevice).ToString()).Remove(0, 2);
            }
            catch
            {
                return string.Empty;
            }
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            foreach (var item in printerDevice.SuppliesList)
            {
                // Only toner entries get the capacity override, and all of them receive the same
                // index-1 reading.
                if (item.Type == SupplyType.Toner)
                {
                    item.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.1", printerDevice);
                }
            }
        }

        public override void LoadCountersList()
        {
            // A fresh HPDefaultModel is built for the same device, so its constructor runs again
            // before its counters are added.
            HPDefaultModel HPModels = new HPDefaultModel(printerDevice);
            HPModels.LoadCountersList();
        }
    }
}
