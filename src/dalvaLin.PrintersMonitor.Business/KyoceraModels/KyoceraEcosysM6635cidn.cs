/*
 * Reads one printer model over SNMP into the shared printerDevice, fixing copier, fax, colour,
 * duplex and scan to true. Supply loading is left to the base class. Counter loading appends a
 * TotalFax counter and then adjusts the existing entries.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KyoceraModels
{
    public class KyoceraEcosysM6635cidn : KyoceraStatistics
    {
        public KyoceraEcosysM6635cidn(PrinterDevice printerDevice)
        {
            base.printerDevice = printerDevice;
            AgentSDK.Log.Debug(
                $"Reading => {base.printerDevice.Manufacturer}" +
                $", {base.printerDevice.Model}" +
                $", {base.printerDevice.IpAddressResolved}");
        }

        public override void GetIsCopier()
        {
            printerDevice.IsCopier = true;
        }

        public override void GetIsFax()
        {
            printerDevice.IsFax = true;
        }

        public override void GetIsColor()
        {
            printerDevice.IsColor = true;
        }

        public override void GetIsDuplex()
        {
            printerDevice.IsDuplex = true;
        }

        public override void GetIsScan()
        {
            printerDevice.IsScan = true;
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
        }

        public override void LoadCountersList()
        {
            base.LoadCountersList();

            //Conta Total F
            Counter total_fax = new Counter(CounterType.TotalFax);
            // Added before the loop, so the loop visits it, but TotalFax matches neither branch
            // and is left as read.
            total_fax.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.46.10.1.1.5.3", printerDevice);
            Statistic.AddCounter(printerDevice, total_fax);

            // Only properties change, so the live list is enumerated directly. TotalFaxMono
            // becomes FaxPrinted with its values kept, and colour-equivalent scan counts are
            // zeroed.
            foreach (var c in printerDevice.CountersList)
            {
                if (c.Type == CounterType.TotalFaxMono)
                { c.Type = CounterType.FaxPrinted; }

                if (c.Type == CounterType.ColourEquivalentFeedScanCount)
                {
                    c.Mono = 0;
                    c.Color = 0;
                }
            }
        }
    }
}
