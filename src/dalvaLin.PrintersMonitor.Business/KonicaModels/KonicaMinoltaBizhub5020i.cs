/*
 * Supplies one model's fixed capability flags, firmware string, supply levels and counters. The
 * capability getters set fixed values without querying the device. GetFirmwareVersion joins four
 * OID values with "¬", tidying the last three. LoadSuppliesList refines the base supplies from
 * model OIDs, and counters come entirely from a KonicaDefaultEngine on the same device.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KonicaModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KonicaModels
{
    public class KonicaMinoltaBizhub5020i : KonicaStatistics
    {
        public KonicaMinoltaBizhub5020i(PrinterDevice printerDevice)
        {
            _printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {_printerDevice.Manufacturer}, {_printerDevice.Model}, {_printerDevice.IpAddressResolved}");
        }

        public override string GetFirmwareVersion()
        {
            // The first value is used as read; in the other three, quotes become spaces, all
            // spaces are then removed and each "=" becomes a space, so SUB="1.0" turns into "SUB
            // 1.0".
            return SnmpHelper.GetResponse(".1.3.6.1.4.1.1240.2.3.4.6.5.0", _printerDevice).ToString()
                    + "¬" + SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.4.3.99.3.1.6.1.2.8", _printerDevice).ToString().Replace('"', ' ').Replace(" ", string.Empty).Replace("=", " ")
                    + "¬" + SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.4.3.99.3.1.6.1.2.9", _printerDevice).ToString().Replace('"', ' ').Replace(" ", string.Empty).Replace("=", " ")
                    + "¬" + SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.4.3.99.3.1.6.1.2.10", _printerDevice).ToString().Replace('"', ' ').Replace(" ", string.Empty).Replace("=", " ");
        }

        /// <summary>
        /// Copier, duplex, fax and scan are always reported true and color false, whatever the
        /// device answers.
        /// </summary>
        public override void GetIsCopier()
        {
            _printerDevice.IsCopier = true;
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
            _printerDevice.IsFax = true;
        }

        public override void GetIsScan()
        {
            _printerDevice.IsScan = true;
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
            foreach (var Supply in _printerDevice.SuppliesList)
            {
                SupplyType supplyType = Supply.Type;
                if (supplyType.Equals(SupplyType.TONER))
                {
                    // Level and StatusRemain both take the same reading.
                    Supply.StatusRemain = Supply.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.4.4.1.3.1", _printerDevice);
                }
                // The type is read again before the second check; the toner branch does not change
                // it, so both checks see the same type.
                supplyType = Supply.Type;
                if (supplyType.Equals(SupplyType.DRUM_CARTRIDGE))
                {
                    Supply.StatusRemain = Supply.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.4.4.1.3.2", _printerDevice);
                    Supply.ColorantValue = "Black";
                }
            }
        }

        public override void LoadCountersList()
        {
            // Counters are not taken from the base reader; a new KonicaDefaultEngine on the same
            // device fills them.
            new KonicaDefaultEngine(_printerDevice).LoadCountersList();
        }
    }
}
