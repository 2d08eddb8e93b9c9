/*
 * Adapts the base supply list and the engine counter helpers to a monochrome HP multifunction
 * model. The capability flags are fixed, and the firmware is decoded from a single HP OID.
 * Supplies loaded by the base class are corrected in place: entries are retyped, or have their
 * remaining value and part number read again from a specific SNMP supply index. Counters come
 * entirely from three engine helpers.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    public class HPLaserJetflowMFPM830 : HPStatistics
    {
        public HPLaserJetflowMFPM830(PrinterDevice printerDevice)
        {
            this._printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {_printerDevice.Manufacturer}, {_printerDevice.Model}, {_printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// Drops the first two characters of the decoded string. Any exception returns an empty
        /// string, including Remove throwing on a result shorter than two characters.
        /// </summary>
        public override string GetFirmwareVersion()
        {
            try
            {
                return HexToString(SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.6.0", _printerDevice)).Remove(0, 2);
            }
            catch (System.Exception)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// The capability flags are constants: copier, fax, duplex and scan are on, and colour is
        /// off.
        /// </summary>
        public override void GetIsCopier()
        {
            _printerDevice.IsCopier = true;
        }

        public override void GetIsFax()
        {
            _printerDevice.IsFax = true;
        }

        public override void GetIsColor()
        {
            _printerDevice.IsColor = false;
        }

        public override void GetIsDuplex()
        {
            _printerDevice.IsDuplex = true;
        }

        public override void GetIsScan()
        {
            _printerDevice.IsScan = true;
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            // The checks run in sequence on each entry, so a type changed by one if is seen by the
            // checks after it. A part number is the last space-separated word of the description
            // at the same supply index; for example, 'Toner X ABC12' gives 'ABC12'.
            foreach (Supply s in _printerDevice.SuppliesList)
            {
                // An entry the base loader typed DuplexerUnit is retyped as the black toner, and
                // its remaining value and part number are read from index 1.
                if (s.Type == SupplyType.DuplexerUnit)
                {
                    s.Type = SupplyType.BlackTonerCartridge;
                    s.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.1", _printerDevice);
                    string[] cutter = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.1", _printerDevice).ToString().Split(' ');
                    s.PartNumber = cutter[cutter.Length - 1];
                }
                if (s.Type == SupplyType.FuserUnit)
                {
                    s.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.2", _printerDevice);
                }
                // Only entries still typed Other that contain this phrase become roller kits, with
                // their remaining value and part number read from index 3.
                if (s.Description.ToLower().Contains("kit aliment")
                    && s.Type == SupplyType.Other)
                {
                    s.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.3", _printerDevice);
                    string[] cutter = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.3", _printerDevice).ToString().Split(' ');
                    s.PartNumber = cutter[cutter.Length - 1];
                    s.Type = SupplyType.RollerKit;
                }
                if (s.Description.ToLower().Contains("limpiar"))
                {
                    s.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.4", _printerDevice);
                }
                if (s.Type == SupplyType.StapleCartridge)
                {
                    s.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.5", _printerDevice);
                    string[] cutter = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.5", _printerDevice).ToString().Split(' ');
                    s.PartNumber = cutter[cutter.Length - 1];
                }
                // These two phrase checks change only the type, leaving StatusRemain and the part
                // number as they were loaded.
                if (s.Description.ToLower().Contains("kit de manute"))
                {
                    s.Type = SupplyType.MaintenanceKit;
                }
                if (s.Description.ToLower().Contains("limpar cilindros"))
                {
                    s.Type = SupplyType.RollerKit;
                }
            }
        }

        /// <summary>
        /// The three helpers write into the device's counter list in this order, and the base
        /// counter loading does not run here.
        /// </summary>
        public override void LoadCountersList()
        {
            new HPFutureSmartDefault(_printerDevice).LoadCountersList();
            new HPScan(_printerDevice).LoadCountersList();
            new HPDuplexEngine(_printerDevice).LoadCountersList();
        }
    }
}
