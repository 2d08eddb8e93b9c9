/*
 * Reports statistics for another monochrome HP multifunction model on top of the shared HP base.
 * The constructor stores the device that every other method reads and updates. Counters come from
 * the default HP engine plus six totals read from one SNMP branch with no fallback. Supplies are
 * retyped and given part numbers based on their descriptions, and the capability flags are fixed
 * constants.
 */
using FensaTra.SDK.Setup;

using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers; 

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    public class HPLaserJetMFPE62555 : HPStatistics
    {
        public HPLaserJetMFPE62555(PrinterDevice printerDevice)
        {
            Device = printerDevice;
            AgentSDK.Log.Debug($"Reading => {Device.Manufacturer}, {Device.Model}, {Device.IpAddressResolved}");
        }

        public override string GetFirmwareVersion()
        {
            try
            {
                // This uses the same two-field firmware format as the sibling models: each
                // hex-decoded field loses its first two characters, and the two fields are joined
                // with '¬'. Any exception, such as a field shorter than two characters, returns an
                // empty string.
                return $"{HexToString(SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.5.0", Device)).Remove(0, 2)}¬{HexToString(SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.6.0", Device)).Remove(0, 2)}";
            }
            catch
            {
                return string.Empty;
            }
        }

        public override void LoadCountersList()
        {
            HPDefaultModel hpDefaultModel = new(Device);
            hpDefaultModel.LoadCountersList();

            // Only Total is set on these counters, so Mono keeps whatever default Counter gives
            // it. A zero or negative reading is added as it is.
            var copier = new Counter(CounterType.Copier)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.13.2.0", Device),
            };
            Statistic.AddCounter(Device, copier);

            var printer = new Counter(CounterType.Printer)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.13.3.0", Device),
            };
            Statistic.AddCounter(Device, printer);

            var fax_prints = new Counter(CounterType.Fax_Prints)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.13.10.0", Device),
            };
            Statistic.AddCounter(Device, fax_prints);

            var copier_prints = new Counter(CounterType.Copier_Prints)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.13.25.0", Device),
            };
            Statistic.AddCounter(Device, copier_prints);
            var scanner_scans = new Counter(CounterType.Scanner)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.13.26.0", Device),
            };
            Statistic.AddCounter(Device, scanner_scans);
            var total_prints = new Counter(CounterType.Total_Prints)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.13.101.0", Device),
            };
            Statistic.AddCounter(Device, total_prints);
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            // The checks are not exclusive and have no continue, so a supply can match several of
            // them, and the last matching branch sets the type. A supply whose description
            // contains 'kit aliment' gets a part number from its description even when it is not
            // black toner.
            foreach (var supply in Device.SuppliesList)
            {
                if (supply.Type == SupplyType.TonerBlack)
                {
                    supply.PartNumber = GetPartNumberFromDescription(supply.Description);
                }

                if (supply.Description.ToLower().Contains("kit aliment"))
                {
                    supply.PartNumber = GetPartNumberFromDescription(supply.Description);
                    supply.Type = SupplyType.CollectionUnit;
                }

                // Only the type changes here, and the part number stays as it was.
                if (supply.Description.ToLower().Contains("kit de manuten"))
                {
                    supply.Type = SupplyType.TransferandFuserKit;
                }

                if (supply.Description.ToLower().Contains("limpar cilindros"))
                {
                    supply.Type = SupplyType.CollectionUnit;
                }
            }
        }

        /// <summary>
        /// The capability flags below are constants for this model and are not read from the
        /// device.
        /// </summary>
        public override void GetIsColor()
        {
            Device.IsColor = false;
        }

        public override void GetIsCopier()
        {
            Device.IsCopier = true;
        }

        public override void GetIsDuplex()
        {
            Device.IsDuplex = true;
        }

        public override void GetIsScan()
        {
            Device.IsScan = true;
        }

        public override void GetIsFax()
        {
            Device.IsFax = true;
        }
    }
}
