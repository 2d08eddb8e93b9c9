/*
 * Supplies one model's fixed capability flags, firmware value, counters and supply types. The
 * capability getters set fixed values without querying the device. Counters come from a
 * KonicaDefaultEngine, and LoadSuppliesList retypes some base supplies by their type and
 * lower-cased description.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KonicaModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System;
using System.Linq;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KonicaModels
{
    public class KonicaMinoltaBizhub654e : KonicaStatistics
    {
        public KonicaMinoltaBizhub654e(PrinterDevice printerDevice)
        {
            _printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {_printerDevice.Manufacturer}, {_printerDevice.Model}, {_printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// These getters always report copier, fax, duplex and scan as true and color as false.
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

        public override string GetFirmwareVersion()
        {
            return SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.3.16", _printerDevice).ToString();
        }

        public override void LoadCountersList()
        {
            new KonicaDefaultEngine(_printerDevice).LoadCountersList();
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
            foreach (var Supply in _printerDevice.SuppliesList)
            {
                // An OPC_DRUM entry becomes BELT_UNIT and, no longer being ID_UNIT, skips the two
                // checks below.
                if (Supply.Type == SupplyType.OPC_DRUM)
                {
                    Supply.Type = SupplyType.BELT_UNIT;
                }
                // The "belt" check runs first, so an ID_UNIT naming both "belt" and "rol" ends as
                // TRANSFER_BELT_UNIT.
                if (Supply.Type == SupplyType.ID_UNIT && Supply.Description.ToLower().Contains("belt"))
                {
                    Supply.Type = SupplyType.TRANSFER_BELT_UNIT;
                }
                // "rol" matches any description containing it, such as "Roller", once lower-cased.
                if (Supply.Type == SupplyType.ID_UNIT && Supply.Description.ToLower().Contains("rol"))
                {
                    Supply.Type = SupplyType.ID_ROLLER_CLEANING_BLADE;
                }
            }
        }
    }
}
