/*
 * Describes a colour Kyocera multifunction model the same way, with fixed capability flags, a
 * two-part firmware string and adjustments to the lists built by the base loaders. Every method
 * uses the printerDevice stored by the constructor.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System.Linq;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KyoceraModels
{
    public class KyoceraTaskAlfa5053ci : KyoceraStatistics
    {
        public KyoceraTaskAlfa5053ci(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// The flags are fixed with no SNMP query, so this model is reported as colour, copier,
        /// duplex, fax and scan capable.
        /// </summary>
        public override void GetIsColor()
        {
            printerDevice.IsColor = true;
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

        public override void GetIsScan()
        {
            printerDevice.IsScan = true;
        }

        public override string GetFirmwareVersion()
        {
            try
            {
                // An exception from either read returns an empty string instead of a partial
                // '¬'-joined value.
                return SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.1", printerDevice).ToString() + "¬" + SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.2", printerDevice).ToString();
            }
            catch
            {
                return string.Empty;
            }
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
            // There is no break here, so every toner supply gets its Description copied into
            // PartNumber.
            foreach (var supply in printerDevice.SuppliesList)
            {
                if (supply.Type == SupplyType.Toner)
                {
                    supply.PartNumber = supply.Description;
                }
            }
        }

        public override void LoadCountersList()
        {
            base.LoadCountersList();

            // The loop runs over a ToList snapshot. AccLogged counters keep Total but have Mono
            // and Color zeroed, and each HistoryPageLogged counter becomes Scan5 with its values
            // kept.
            foreach (Counter counterType20 in printerDevice.CountersList.ToList())
            {
                if (counterType20.Type.Equals(CounterType.AccLogged))
                {
                    counterType20.Mono = 0;
                    counterType20.Color = 0;
                }

                if (counterType20.Type.Equals(CounterType.HistoryPageLogged))
                {
                    counterType20.Type = CounterType.Scan5;
                }
            }

            var counter = new Counter(CounterType.LIDCounter3);
            // Only Total comes from SNMP; Mono keeps whatever value the Counter constructor gives
            // it.
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.5.1.1.2.1", printerDevice);
            Statistic.AddCounter(printerDevice, counter);
        }
    }
}
