/*
 * Reads counters through SharpDefaultEngine and reports firmware from a single SNMP OID. It sets
 * every capability flag, fax included, to true without querying the device.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SharpModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SharpModels
{
    public class MX5141N : SharpStatistics
    {
        public MX5141N(PrinterDevice printerDevice)
        {
            base.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override void GetIsCopier()
        {
            base.printerDevice.IsCopier = true;
        }

        public override void GetIsDuplex()
        {
            base.printerDevice.IsDuplex = true;
        }

        public override void GetIsColor()
        {
            base.printerDevice.IsColor = true;
        }

        public override void GetIsFax()
        {
            // All five capability flags are fixed at true for this model.
            base.printerDevice.IsFax = true;
        }

        public override void GetIsScan()
        {
            base.printerDevice.IsScan = true;
        }

        public override string GetFirmwareVersion()
        {
            try
            {
                // If the device does not answer, or the response is null so that ToString throws,
                // the catch below turns it into an empty string.
                return SnmpHelper.GetResponse(".1.3.6.1.2.1.43.15.1.1.6.1.1", this.printerDevice).ToString();
            }
            catch
            {
                // The catch takes every exception, so callers get an empty string rather than an
                // error when firmware cannot be read.
                return string.Empty;
            }
        }

        public override void LoadCountersList()
        {
            //Usando contadores padrões do modelo.
            SharpDefaultEngine sharpDefaultEngine = new SharpDefaultEngine(this.printerDevice);
            sharpDefaultEngine.LoadCountersList();
        }
    }
}
