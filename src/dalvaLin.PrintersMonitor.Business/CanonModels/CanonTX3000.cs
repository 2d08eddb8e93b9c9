/*
 * Reads one printer model through CanonStatistics on the shared printerDevice field, with fixed
 * capability flags and only IsColor true. Supplies come from the base loader with MaxCapacity
 * forced to -2. Counters do not use the base loader at all: both counters are built from one
 * integer read of OidGeneral.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels
{
    public class CanonTX3000 : CanonStatistics
    {
        public CanonTX3000(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override void GetIsColor() => printerDevice.IsColor = true;
        public override void GetIsCopier() => printerDevice.IsCopier = false;
        public override void GetIsDuplex() => printerDevice.IsDuplex = false;
        public override void GetIsFax() => printerDevice.IsFax = false;
        public override void GetIsScan() => printerDevice.IsScan = false;

        public override string GetSerialNumber()
        {
            // There is no try here, so an SNMP exception reaches the caller, unlike
            // GetFirmwareVersion below.
            return SnmpHelper.GetResponse(".1.3.6.1.4.1.1602.1.2.1.8.1.3.1.1", printerDevice).ToString();
        }
        public override string GetFirmwareVersion()
        {

            try
            {
                return SnmpHelper.GetResponse(".1.3.6.1.4.1.1602.1.1.1.4.0", printerDevice).ToString();

            }
            catch
            {
                return string.Empty;
            }
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            // Every supply from the base loader gets the fixed MaxCapacity -2.
            foreach (var supply in printerDevice.SuppliesList)
                supply.MaxCapacity = -2;
        }

        public override void LoadCountersList()
        {
            // base.LoadCountersList is not called, so only the two counters built here exist.
            Counter impCounter = new Counter(CounterType.Impressions_Copies)
            {
                Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice)
            };

            Statistic.AddCounter(printerDevice, impCounter);

            // The total reuses the value already read instead of querying again. A reading of 1500
            // gives both the copies and the total counter a Total of 1500.
            Counter totalCounter = new Counter(CounterType.Impressions_TotalImpressions)
            {
                Total = impCounter.Total
            };

            Statistic.AddCounter(printerDevice, totalCounter);
        }
    }
}
