/*
 * Reads one printer model through CanonStatistics on the shared printerDevice field, with fixed
 * capability flags and only IsColor true. Serial is an unguarded SNMP read, while firmware falls
 * back to an empty string. Supplies from the base loader get MaxCapacity -2 and a colorant chosen
 * from keywords in their description. Counters skip the base loader and come from one OidGeneral
 * read, used for both the copies and the total counter.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System.Linq;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels
{
    public class CanonTX4000 : CanonStatistics
    {
        public CanonTX4000(PrinterDevice printerDevice)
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
            // The serial read has no try, so any exception from it propagates to the caller.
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

            foreach (var supply in printerDevice.SuppliesList.ToList())
            {
                // Every supply gets the fixed MaxCapacity -2, whatever its description.
                supply.MaxCapacity = -2;
                // Both keyword checks run in turn on the lower-cased description. A description
                // containing both "matte" and "waste" ends as NoApply, since the second assignment
                // wins.
                if (supply.Description.ToLower().Contains("matte"))
                {
                    supply.ColorantValue = ColorCanonTonerType.MatteBlack.ToString();
                }
                if (supply.Description.ToLower().Contains("waste"))
                {
                    supply.ColorantValue = ColorCanonTonerType.NoApply.ToString();
                }
            }
        }

        public override void LoadCountersList()
        {
            // The base counter loader is not called; this one read is the only counter source.
            Counter impCounter = new Counter(CounterType.Impressions_Copies)
            {
                Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice)
            };

            Statistic.AddCounter(printerDevice, impCounter);

            // Both counters carry the same value; a reading of 800 yields Total 800 in each.
            Counter totalCounter = new Counter(CounterType.Impressions_TotalImpressions)
            {
                Total = impCounter.Total
            };

            Statistic.AddCounter(printerDevice, totalCounter);
        }
    }
}
