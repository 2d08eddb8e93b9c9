/*
 * Describes a model with fixed capability flags and a firmware version read over SNMP. Supplies
 * are loaded by the base class and then retyped, and counters are handed to SharpDefaultEngine.
 * All of these act on the device kept in _printerDevice by the constructor.
 */
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SharpModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SharpModels
{
    public class MX3050N : SharpStatistics
    {
        #region Constructor

        public MX3050N(dalvaLin.Monitor.Business.PrinterDevice printerDevice)
        {
            _printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {_printerDevice.Manufacturer}, {_printerDevice.Model}, {_printerDevice.IpAddressResolved}");
        }

        #endregion Constructor

        #region Public Methods

        /// <summary>
        /// The flags are constants, not queried: copier, color, duplex and scan are true, and fax
        /// is false.
        /// </summary>
        public override void GetIsCopier()
        {
            _printerDevice.IsCopier = true;
        }

        public override void GetIsFax()
        {
            _printerDevice.IsFax = false;
        }

        public override void GetIsColor()
        {
            _printerDevice.IsColor = true;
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
            // The response is converted with ToString, stored on the device and returned in one
            // expression, so the caller and the device hold the same string.
            return _printerDevice.FirmwareVersion = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.15.1.1.6.1.1", _printerDevice).ToString();
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
            // Runs after the base call so that entries it adds to SuppliesList are retyped.
            // Bandeja_residual becomes outputTray_residual, and other types are left unchanged.
            foreach (var supply in _printerDevice.SuppliesList)
            {
                if (supply.Type == SupplyType.Bandeja_residual)
                {
                    supply.Type = SupplyType.outputTray_residual;
                }
            }
        }

        public override void LoadCountersList()
        {
            // Counters come from a fresh engine bound to this device.
            var sharpDefaultEngine = new SharpDefaultEngine(_printerDevice);
            sharpDefaultEngine.LoadCountersList();
        }
        #endregion Public Methods
    }
}
