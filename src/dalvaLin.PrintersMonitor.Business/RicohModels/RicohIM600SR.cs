/*
 * Leaves capability detection and supplies to RicohStatistics, replaces counter loading with
 * RicohDefaultEngine, and builds the firmware string with its two parts in the opposite order to
 * the sibling models.
 */
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System;


namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels
{
    public class RicohIM600SR : RicohStatistics
    {
        public RicohIM600SR(Monitor.Business.PrinterDevice printerDevice)
        {
            this.PrinterDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.PrinterDevice.Manufacturer}, {this.PrinterDevice.Model}, {this.PrinterDevice.IpAddressResolved}");
        }

        public override string GetFirmwareVersion()
        {
            try
            {
                var firmwareVersion = SnmpHelper.GetResponse(".1.3.6.1.4.1.367.3.2.1.6.1.1.4.1", this.PrinterDevice).ToString();
                var firmwareID = SnmpHelper.GetResponse(".1.3.6.1.4.1.367.3.2.1.1.1.2.0", this.PrinterDevice).ToString();

                return $"{firmwareVersion}¬{firmwareID}";
            }
            catch 
            { 
                return String.Empty; 
            }
        }

        public override void LoadCountersList()
        {
            // The base LoadCountersList is never called, so only the counters the engine loads for
            // this device are produced.
            new RicohDefaultEngine(this.PrinterDevice).LoadCountersList();
        }
    }
}
