/*
 * Reads model-specific data for one HP device over SNMP. The capability flags are fixed, and the
 * firmware string is built from two SNMP values. Counters start with the default HP set, then six
 * counters read here, then the duplex engine's. After the base supply loader runs, Part supplies
 * get part numbers from their descriptions, and supplies whose description names a maintenance kit
 * in one of several languages are retyped as MaintenanceKit.
 */
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    public class HPLaserJetE60065 : HPStatistics
    {
        public HPLaserJetE60065(PrinterDevice printerDevice)
        {
            base.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {printerDevice.Manufacturer}, {printerDevice.Model}, {printerDevice.IpAddressResolved}");
        }

        public override string GetFirmwareVersion()
        {
            try
            {
                // Each SNMP response goes through ToString and then HexToString, loses its first
                // two characters, and the halves are joined by "¬". Any exception returns an empty
                // string, including Remove on a string shorter than two characters.
                return HexToString(SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.5.0", base.printerDevice).ToString()).Remove(0, 2) + "¬" + HexToString(SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.6.0", base.printerDevice).ToString()).Remove(0, 2);
            }
            catch
            {
                return string.Empty;
            }
        }

        public override void LoadCountersList()
        {
            // Runs first, so the counters added here follow the default set.
            new HPDefaultModel(printerDevice).LoadCountersList();
            // Only Total is set on these six counters. Color and Mono are left at whatever the
            // Counter constructor assigns.
            var counter1 = new Counter(CounterType.FlatBed)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.25.0", base.printerDevice)
            };

            Statistic.AddCounter(printerDevice, counter1);

            var counter2 = new Counter(CounterType.CopiedTotal)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.2.0", base.printerDevice)
            };

            Statistic.AddCounter(printerDevice, counter2);

            var counter3 = new Counter(CounterType.Print)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.3.0", base.printerDevice)
            };

            Statistic.AddCounter(printerDevice, counter3);

            var counter4 = new Counter(CounterType.Faxed)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.10.0", base.printerDevice)
            };

            Statistic.AddCounter(printerDevice, counter4);

            var counter5 = new Counter(CounterType.ADF)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.26.0", base.printerDevice)
            };
            Statistic.AddCounter(printerDevice, counter5);

            var counter6 = new Counter(CounterType.DuplexSheets)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.101.0", base.printerDevice)
            };
            Statistic.AddCounter(printerDevice, counter6);
            // Runs last, after all six counters are added.
            new HPDuplexEngine(printerDevice).LoadCountersList();
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
            foreach (var supply in printerDevice.SuppliesList)
            {
                if (supply.Type.Equals(Monitor.Business.Supplies.SupplyType.Part))
                {
                    // GetPartNumberFromDescription belongs to the base class and is called only
                    // for supplies still typed as Part.
                    supply.PartNumber = GetPartNumberFromDescription(supply.Description);
                }

                // The part-number step above runs first. A Part supply whose description names a
                // maintenance kit therefore keeps the part number derived above and is then
                // retyped. Each test is a substring match on the lower-cased description, so "kit
                // de manuten" matches any word that starts that way.
                if (supply.Description.ToLower().Contains("kit de manuten") ||
                supply.Description.ToLower().Contains("maintenance kit") ||
                supply.Description.ToLower().Contains("kit de mantenimiento") ||
                supply.Description.ToLower().Contains("kit de maintenance") ||
                supply.Description.ToLower().Contains("kit de manteniment") ||
                supply.Description.ToLower().Contains("vedligeholdelsessæt") ||
                supply.Description.ToLower().Contains("vedlikeholdssett") ||
                supply.Description.ToLower().Contains("zestaw konserwacyjny"))
                {
                    supply.Type = SupplyType.MaintenanceKit;
                }
            }
        }

        /// <summary>
        /// Like the other capability methods, this sets a constant and makes no SNMP query.
        /// </summary>
        public override void GetIsColor()
        {
            base.printerDevice.IsColor = false;
        }

        public override void GetIsCopier()
        {
            base.printerDevice.IsCopier = false;
        }

        public override void GetIsDuplex()
        {
            base.printerDevice.IsDuplex = true;
        }

        public override void GetIsScan()
        {
            base.printerDevice.IsScan = false;
        }

        public override void GetIsFax()
        {
            base.printerDevice.IsFax = false;
        }
    }
}
