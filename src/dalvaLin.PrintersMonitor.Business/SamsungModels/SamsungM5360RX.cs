/*
 * Describes a monochrome Samsung multifunction model with fixed capability flags and an empty MAC
 * address. Supplies from the base class get missing toner and drum part numbers from vendor SNMP
 * values, and are retyped as transfer units or feeders by keywords. Counters start from the base
 * class's list. Its mono equivalent-impressions entries are then swapped for one
 * equivalent-impressions counter built from two vendor SNMP reads.
 */
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SamsungModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System.Linq;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SamsungModels
{
    public class SamsungM5360RX : SamsungStatistics
    {
        public SamsungM5360RX(Monitor.Business.PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            foreach (var supply in printerDevice.SuppliesList)
            {
                // Part numbers are filled only when the base class left them null or empty. Toner
                // and drum read different rows of the same vendor table.
                if (supply.Type.Equals(SupplyType.TonerCart) && string.IsNullOrEmpty(supply.PartNumber))
                {
                    supply.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.236.11.5.11.53.61.5.2.1.19.1.4", printerDevice).ToString();
                }

                if (supply.Type.Equals(SupplyType.Drum) && string.IsNullOrEmpty(supply.PartNumber))
                {
                    supply.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.236.11.5.11.53.61.5.2.1.19.1.8", printerDevice).ToString();
                }

                // "transfer" matches regardless of the current type, so any entry that mentions it
                // is retyped.
                if (supply.Description.ToLower().Contains("transfer"))
                {
                    supply.Type = SupplyType.TransferUnit;
                }

                if (supply.Description.ToLower().Contains("adf") ||
                    supply.Description.ToLower().Contains("mp roller") ||
                    supply.Description.ToLower().Contains("tray 1 roller") ||
                    supply.Description.ToLower().Contains("mp holder pad"))
                {
                    supply.Type = SupplyType.SuppliedFeeders;
                    // A capacity of zero or below becomes -2; a positive capacity reported by the
                    // device is kept.
                    if(supply.MaxCapacity <= 0)
                    {
                        supply.MaxCapacity = -2;
                    }

                }
            }
        }

        public override void LoadCountersList()
        {
            base.LoadCountersList();

            // Looping over a ToList snapshot lets the loop remove items from CountersList without
            // changing the collection it is enumerating.
            foreach (var item in printerDevice.CountersList.ToList())
            {
                if (item.Type == CounterType.EquivalentImpressionsMono)
                {
                    printerDevice.CountersList.Remove(item);
                }
            }

            // For example, Mono 1200 and Color 300 give a Total of 1500.
            var counter = new Counter(CounterType.EquivalentImpressions)
            {
                Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.236.11.5.11.53.11.2.1.7.1.35", printerDevice),
                Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.236.11.5.11.53.11.2.1.7.1.34", printerDevice)
            };
            counter.Total = counter.Mono + counter.Color;
            Statistic.AddCounter(printerDevice, counter);
        }

        /// <summary>
        /// The MAC address is always reported as empty for this model.
        /// </summary>
        public override string GetMacAddress(Monitor.Business.PrinterDevice printerDevice)
        {
            return string.Empty;
        }

        public override void GetIsColor()
        {
            printerDevice.IsColor = false;
        }

        public override void GetIsScan()
        {
            printerDevice.IsScan = true;
        }

        public override void GetIsCopier()
        {
            printerDevice.IsCopier = true;
        }

        public override void GetIsDuplex()
        {
            printerDevice.IsDuplex = true;
        }

        public override void GetIsFax()
        {
            printerDevice.IsFax = true;
        }
    }
}
