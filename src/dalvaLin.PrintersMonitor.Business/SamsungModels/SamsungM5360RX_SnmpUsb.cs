/*
 * Loads supplies and counters through the base class and then reshapes both: toner part numbers
 * are filled from a vendor OID when missing, roller and fuser entries are retyped by description,
 * and the base mono impression counters are swapped for one combined counter. The MAC address is
 * reported empty, and the feature flags describe a mono copier with scan, fax and duplex.
 */
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SamsungModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System.Linq;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SamsungModels
{
    /// <summary>
    /// Same counter handling as the network 5360RX, with different supply keywords and toner OID
    /// .1.
    /// </summary>
    public class SamsungM5360RX_SnmpUsb : SamsungStatistics
    {
        public SamsungM5360RX_SnmpUsb(Monitor.Business.PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            foreach (var supply in printerDevice.SuppliesList)
            {
                // Part number is fetched only when the base returned none.
                if (supply.Type.Equals(SupplyType.TonerCart) && string.IsNullOrEmpty(supply.PartNumber))
                {
                    // Unlike the network 5360RX there is no drum branch, so drum part numbers stay
                    // as the base set them.
                    supply.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.236.11.5.11.53.61.5.2.1.19.1.1", printerDevice).ToString();
                }

                // Keywords are matched as written, so "tray 1 roller" with a space does not match
                // here.
                if (supply.Description.ToLower().Contains("t2 roller") || supply.Description.ToLower().Contains("tray1 roller"))
                {
                    supply.Type = SupplyType.SuppliedFeeders;
                    supply.ColorantValue = "NoApply";
                }

                // Runs after the feeder check, so a description holding both a roller keyword and
                // fuser ends as a fuser.
                if (supply.Description.ToLower().Contains("fuser"))
                {
                    supply.Type = SupplyType.Fuser;
                    supply.ColorantValue = "NoApply";
                }
            }
        }

        public override void LoadCountersList()
        {
            // Must run first: the removal loop below can only drop the mono counters the base
            // loader has already added.
            base.LoadCountersList();

            // Copies the list first so removing entries during iteration is allowed.
            foreach (var item in printerDevice.CountersList.ToList())
            {
                if (item.Type == CounterType.EquivalentImpressionsMono)
                {
                    printerDevice.CountersList.Remove(item);
                }
            }

            // The total is mono (.35) plus colour (.34); int addition wraps on overflow.
            var counter = new Counter(CounterType.EquivalentImpressions)
            {
                Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.236.11.5.11.53.11.2.1.7.1.35", printerDevice),
                Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.236.11.5.11.53.11.2.1.7.1.34", printerDevice)
            };
            // Example: 5000 from .35 and 0 from .34 give a total of 5000.
            counter.Total = counter.Mono + counter.Color;
            Statistic.AddCounter(printerDevice, counter);
        }

        /// <summary>
        /// Ignores the parameter and returns an empty string, so no address is read from the
        /// device.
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
