/*
 * Sets up this Sharp model to read its firmware itself and to leave counters to the shared
 * SharpDefaultEngine. Capability flags and supplies come from SharpStatistics.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SharpModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SharpModels
{
    public class MXM905 : SharpStatistics
    {
        public MXM905(PrinterDevice printerDevice)
        {
            PrinterDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {PrinterDevice.Manufacturer}, {PrinterDevice.Model}, {PrinterDevice.IpAddressResolved}");
        }

        public override string GetFirmwareVersion()
        {
            // There is no try/catch here. A failed read throws to the caller instead of returning
            // an empty string, and FirmwareVersion keeps its previous value.
            return PrinterDevice.FirmwareVersion = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.15.1.1.6.1.1", PrinterDevice).ToString();
        }

        public override void LoadCountersList()
        {
            var engineType = new SharpDefaultEngine(PrinterDevice);
            engineType.LoadCountersList();
        }
    }
}
