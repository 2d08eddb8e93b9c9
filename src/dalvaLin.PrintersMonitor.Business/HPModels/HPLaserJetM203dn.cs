/*
 * Describes a device as a mono, duplex printer through fixed capability flags. It reads its
 * firmware version and imaging-drum supply over SNMP, and hands counter collection to
 * HPDefaultModel.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    public class HPLaserJetM203dn : HPStatistics
    {
        #region Constructor

        public HPLaserJetM203dn(PrinterDevice printerDevice)
        {
            _printerDevice = printerDevice;
        }

        #endregion Constructor

        #region Public Methods

        public override void GetIsCopier()
        {
            _printerDevice.IsCopier = false;
        }

        public override void GetIsDuplex()
        {
            _printerDevice.IsDuplex = true;
        }

        public override void GetIsColor()
        {
            _printerDevice.IsColor = false;
        }

        public override void GetIsFax()
        {
            _printerDevice.IsFax = false;
        }

        public override void GetIsScan()
        {
            _printerDevice.IsScan = false;
        }

        public override string GetFirmwareVersion()
        {
            // Drops the first two characters of the SNMP reply. If the read or Remove throws, for
            // example on a reply shorter than two characters, the catch returns an empty string.
            string version = string.Empty;

            try
            {
                version = SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.5.0", _printerDevice).ToString();
                version = version.Remove(0, 2);
            }
            catch { version = string.Empty; }

            return version;
        }

        public override void LoadSuppliesList()
        {
            // Base supplies are loaded first, and the drum entry is then appended after them.
            base.LoadSuppliesList();

            // BLACK *******************************************************************************
            Supply supplyBlack = new Supply(SupplyType.ImagingDrum);
            supplyBlack.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.5", _printerDevice).ToString();
            // One SNMP reading fills both StatusRemain and Level.
            supplyBlack.StatusRemain = supplyBlack.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.5", _printerDevice);
            supplyBlack.MaxCapacity = -2;
            // The serial number also loses its first two characters, but no catch surrounds it, so
            // a failing read or short reply propagates out of LoadSuppliesList.
            supplyBlack.SerialNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.10.1.1.3.5.0", _printerDevice).ToString().Remove(0, 2);
            // The part number is derived from the description just read, so Description must be
            // set before this call.
            supplyBlack.PartNumber = GetPartNumberFromDescription(supplyBlack.Description);
            supplyBlack.ColorantValue = "NoApply";
            Statistic.AddSupply(_printerDevice, supplyBlack);
        }

        public override void LoadCountersList()
        {
            // A fresh HPDefaultModel on the same device adds the counters; this class reads none
            // itself.
            HPDefaultModel hpDefaultModel = new HPDefaultModel(_printerDevice);
            hpDefaultModel.LoadCountersList();
        }

        #endregion Public Methods
    }
}
