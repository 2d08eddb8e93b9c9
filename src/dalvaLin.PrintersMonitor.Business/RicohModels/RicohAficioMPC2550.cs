/*
 * Counters come from RicohDefaultModel plus a CopiedPagesFromUIScript total read here. Supplies
 * use the base logic. Only the duplex capability is overridden, and it is set to true without a
 * query.
 */
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels
{
    public class RicohAficioMPC2550 : RicohStatistics
    {
        public RicohAficioMPC2550(dalvaLin.Monitor.Business.PrinterDevice printerDevice)
        {
            PrinterDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {PrinterDevice.Manufacturer}, {PrinterDevice.Model}, {PrinterDevice.IpAddressResolved}");

        }

        public override void GetIsDuplex()
        {
            PrinterDevice.IsDuplex = true;
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
        }

        public override void LoadCountersList()
        {
            // The base LoadCountersList is not called; the default model does the standard counter
            // reads for this device.
            new RicohDefaultModel(PrinterDevice).LoadCountersList();
            Counter c = new Counter(CounterType.CopiedPagesFromUIScript);
            c.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.23", PrinterDevice);
            Statistic.AddCounter(PrinterDevice, c);
        }
    }
}
