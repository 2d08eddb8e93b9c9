/*
 * Describes one mono multifunction model with fixed capability flags and a firmware string built
 * from two SNMP values. Supplies come from the base class, and its usage-page entry is retyped as
 * a drum unit with a part number taken from an SNMP description. Counters are delegated to
 * HPDefaultModel.
 */
using System;
using System.Diagnostics;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    public class HPLaserJetMFPM430 : HPStatistics
    {
        public HPLaserJetMFPM430(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override void GetIsCopier()
        {
            printerDevice.IsCopier = true;
        }
        public override void GetIsDuplex()
        {
            printerDevice.IsDuplex = true;
        }
        public override void GetIsColor()
        {
            printerDevice.IsColor = false;
        }
        public override void GetIsFax()
        {
            printerDevice.IsFax = true;
        }
        public override void GetIsScan()
        {
            printerDevice.IsScan = true;
        }
        public override string GetFirmwareVersion()
        {
            try
            {
                // Each raw response loses its first two characters, and the two results are joined
                // with "¬". No HexToString conversion is applied here, and any exception returns
                // an empty string.
                return $"{SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.5.0", printerDevice).ToString().Remove(0, 2)}¬{SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.6.0", printerDevice).ToString().Remove(0, 2)}";
            }
            catch
            {
                return string.Empty;
            }
        }
        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            foreach (Supply supply in printerDevice.SuppliesList)
            {
                // Only the first UsagePage supply is changed, because of the break. Only
                // properties are modified, so enumerating the list directly is fine.
                if (supply.Type.Equals(SupplyType.UsagePage))
                {
                    // The description is always read from the same SNMP index, whichever supply
                    // matched.
                    var observation = GetPartNumberFromDescription(SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.1", printerDevice).ToString());
                    // Keeps the text after the last space and strips parentheses, so "Kit (AB12)"
                    // yields "AB12". With no space, LastIndexOf gives -1 and the whole string is
                    // kept.
                    supply.PartNumber = observation.Substring(observation.LastIndexOf(" ") + 1).Replace("(", "").Replace(")", "");
                    supply.Type = SupplyType.DrumUnit;
                    break;
                }
            }
        }

        public override void LoadCountersList()
        {
            var engine = new HPDefaultModel(printerDevice);
            engine.LoadCountersList();
        }
    }
}
