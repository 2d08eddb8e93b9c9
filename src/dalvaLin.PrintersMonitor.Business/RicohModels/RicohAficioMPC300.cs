/*
 * Uses RicohDefaultEngine for the standard counters and adds three total-only copy counters from
 * vendor rows 76, 77 and 78. Firmware joins two vendor strings with '¬' and no labels. Supplies
 * come from the base logic.
 */
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels
{
    public class RicohAficioMPC300 : RicohStatistics
    {
        public RicohAficioMPC300(dalvaLin.Monitor.Business.PrinterDevice printerDevice)
        {
            PrinterDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {PrinterDevice.Manufacturer}, {PrinterDevice.Model}, {PrinterDevice.IpAddressResolved}");

        }

        #region General Data
        public override string GetFirmwareVersion()
        {
            string nib = SnmpHelper.GetResponse(".1.3.6.1.4.1.367.3.2.1.6.1.1.4.1", PrinterDevice).ToString();
            string boot = SnmpHelper.GetResponse(".1.3.6.1.4.1.367.3.2.1.1.1.2.0", PrinterDevice).ToString();
            // The value read into nib comes first here, which is the opposite order from the
            // labelled MP2000 and MP8001 forms: "N1" and "S1" give "N1¬S1".
            return nib + "¬" + boot;
        }
        #endregion

        #region Counters
        public override void LoadCountersList()
        {
            // The base counter logic is skipped. The engine does the standard reads, and the three
            // counters below are read after it.
            new RicohDefaultEngine(PrinterDevice).LoadCountersList();

            Counter counter = new Counter(CounterType.CopiedPages_A4Equivalent);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.76", PrinterDevice);
            Statistic.AddCounter(PrinterDevice, counter);

            counter = new Counter(CounterType.CopiedPages_2HoleFinisher);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.77", PrinterDevice);
            Statistic.AddCounter(PrinterDevice, counter);

            counter = new Counter(CounterType.CopiedPages_4HoleFinisher);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.78", PrinterDevice);
            Statistic.AddCounter(PrinterDevice, counter);
        }
        #endregion

        #region Status
        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
        }
        #endregion
    }
}
