/*
 * Reports a mono duplex printer without copy, fax or scan through fixed flags, and reads two
 * firmware values over SNMP. It also adjusts the drum entry that the base class puts in the
 * supplies list. Counters are delegated entirely to HPDefaultModel on the same device.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines;
using System;
using System.Diagnostics;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    public class HPLaserJetM406 : HPStatistics
    {
        #region Constructor

        public HPLaserJetM406(PrinterDevice printerDevice)
        {
            _printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {_printerDevice.Manufacturer}, {_printerDevice.Model}, {_printerDevice.IpAddressResolved}");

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
            string version = string.Empty;

            try
            {
                // Both values lose their first two characters and are joined with '¬'. Because
                // version is assigned only after both reads succeed, a throw in either step leaves
                // the result empty rather than half-filled.
                string version1 = SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.5.0", _printerDevice).ToString().Remove(0, 2);
                string version2 = SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.6.0", _printerDevice).ToString().Remove(0, 2);
                version = $"{version1}¬{version2}";
            }
            catch { }

            return version;
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            // Only the first BlackDrum supply is changed, because the break ends the search. With
            // none, the list stays as the base class left it.
            foreach (var supply in _printerDevice.SuppliesList)
            {
                if (supply.Type.Equals(SupplyType.BlackDrum))
                {
                    string partNumber = GetPartNumberFromDescription(SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.1", _printerDevice).ToString());
                    // From the text GetPartNumberFromDescription returns, this keeps what follows
                    // the last space and strips parentheses, so "Toner (X1)" gives "X1". With no
                    // space, LastIndexOf returns -1 and the whole string is kept.
                    supply.PartNumber = partNumber.Substring(partNumber.LastIndexOf(" ") + 1).Replace("(","").Replace(")","");
                    // The entry is retyped from BlackDrum to Black only after its part number is
                    // set.
                    supply.Type = SupplyType.Black;

                    break;
                }
            }
        }

        public override void LoadCountersList()
        {
            HPDefaultModel hpDefaultModel = new HPDefaultModel(_printerDevice);
            hpDefaultModel.LoadCountersList();
        }

        #endregion Public Methods
    }
}
