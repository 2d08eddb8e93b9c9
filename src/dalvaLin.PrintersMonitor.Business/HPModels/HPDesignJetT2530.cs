/*
 * Describes one plotter model to the monitor. The capability flags are fixed values written onto
 * the shared PrinterDevice, and the firmware string is read live over SNMP. Counter and supply
 * loading is passed to an HPPlotterXmlEngine that is created once in the constructor for the same
 * device.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    public class HPDesignJetT2530 : HPStatistics
    {
        private HPPlotterXmlEngine _engine;
        public HPDesignJetT2530(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;

            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");

            // Built once per instance, so both Load methods work through the same engine and the
            // same device.
            _engine = new HPPlotterXmlEngine(this.printerDevice);
        }

        public override void GetIsCopier() => printerDevice.IsCopier = false;

        public override void GetIsFax() => printerDevice.IsFax = false;

        public override void GetIsColor() => printerDevice.IsColor = true;

        public override void GetIsDuplex() => printerDevice.IsDuplex = false;

        public override void GetIsScan() => printerDevice.IsScan = false;

        public override string GetFirmwareVersion()
        {
            var front_panel = ".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.5.0";
            var service_panel = ".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.6.0";

            try
            {
                var pfront_panel = SnmpHelper.GetResponse(front_panel, printerDevice).ToString();
                var pservice_panel = SnmpHelper.GetResponse(service_panel, printerDevice).ToString();

                // Each panel value goes through HexToString and loses its first two characters.
                // The two results are then joined with '¬', giving "front¬service".
                pfront_panel = HexToString(pfront_panel).Remove(0, 2);
                pservice_panel = HexToString(pservice_panel).Remove(0, 2);

                return pfront_panel + "¬" + pservice_panel;
            }
            catch
            {
                // Any failure in either read or conversion returns an empty string, never a
                // partial value.
                return string.Empty;
            }
        }

        public override void LoadCountersList()
        {
            _engine.LoadCountersList();
        }

        public override void LoadSuppliesList()
        {
            _engine.LoadSuppliesList();
        }
    }
}
