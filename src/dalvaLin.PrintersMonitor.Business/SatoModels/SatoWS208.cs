/*
 * Sato WS208 model: the constructor binds the device and logs it, and counter loading is taken
 * unchanged from SatoStatistics.
 */
using dalvaLin.Monitor.Business;
using System.Diagnostics;
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
// ReSharper disable All
#pragma warning disable CS1591 // Missing XML comment for publicly visible type or member

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SatoModels
{
    public class SatoWS208 : SatoStatistics
    {
        public SatoWS208(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override void LoadCountersList()
        {
            // Counters come unchanged from the SatoStatistics implementation.
            base.LoadCountersList();
        }
    }
}
