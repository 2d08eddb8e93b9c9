/*
 * Reads the serial number, the firmware and black toner details for one printer as raw SNMP
 * strings, on top of the base supply loader.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    public class HPLaserJetProfessionalP1102w : HPStatistics
    {
        #region Constructors

            public HPLaserJetProfessionalP1102w(PrinterDevice printerDevice)
            {
                Device = printerDevice;

                FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {Device.Manufacturer}, {Device.Model}, {Device.IpAddressResolved}");
            }

        #endregion

        #region Public Methods

        /// <summary>
        /// The serial is returned as read and is not written to Device.
        /// </summary>
        public override string GetSerialNumber()
        {
                return SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.3.0", Device).ToString();
            }

        public override string GetFirmwareVersion()
        {
            return SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.5.0", Device).ToString();
        }

        
        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            // Every TonerBlack entry gets the same part number and serial, because both come from
            // fixed OIDs that are re-read for each such entry. Other supply types keep what the
            // base loader set.
            foreach (var item in Device.SuppliesList)
            {
                if (item.Type == Monitor.Business.Supplies.SupplyType.TonerBlack)
                {
                    item.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.1", Device).ToString();
                    item.SerialNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.10.1.1.3.1.0", Device).ToString();
                }
            }
        }
        #endregion
    }
}
