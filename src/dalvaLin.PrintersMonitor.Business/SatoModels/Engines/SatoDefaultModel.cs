/*
 * Default Sato engine: the constructor binds the device and logs which engine was requested, and
 * counter loading is left entirely to SatoStatistics.
 */
using System.Linq;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using FensaTra.SDK.Setup;
// ReSharper disable All
#pragma warning disable CS1591 // Missing XML comment for publicly visible type or member

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SatoModels.Engines
{
    public class SatoDefaultModel : SatoStatistics
    {
        public SatoDefaultModel(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug("Engine: Sato 1 requested from printer => " + this.printerDevice.Model + " with ip => " + this.printerDevice.IpAddressResolved);
        }

        public override void LoadCountersList()
        {
            // No Sato-specific counters are added here.
            base.LoadCountersList();
        }
    }
}
