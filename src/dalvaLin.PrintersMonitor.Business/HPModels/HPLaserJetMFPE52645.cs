/*
 * Reports statistics for one monochrome HP multifunction model by adjusting what the shared HP
 * base reads over SNMP. The constructor stores the device that every later call reads from and
 * writes to, so it must run before any other method. Capability flags are set to fixed values
 * rather than queried. The base loads the supplies, and this class then gives each one a part
 * number parsed from its description and retypes some by their description text. Counters come
 * from two helper engines, one mono counter is dropped, and seven per-function counters are read
 * from a primary SNMP branch, with a fallback branch used when the primary total is not positive.
 */
using FensaTra.SDK.Setup;

using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers; 

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    public class HPLaserJetMFPE52645: HPStatistics
    {
        public HPLaserJetMFPE52645(PrinterDevice printerDevice) 
        {
            Device = printerDevice;
            AgentSDK.Log.Debug($"Reading => {Device.Manufacturer}, {Device.Model}, {Device.IpAddressResolved}");
        }

        public override string GetFirmwareVersion()
        {
            // Reads two firmware fields, decodes each from hex with HexToString, drops the first
            // two characters of each and joins them with '¬'. There is no try/catch here, so a
            // decoded field shorter than two characters makes Remove throw, and that exception
            // reaches the caller.
            return $"{HexToString(SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.5.0", Device).ToString()).Remove(0, 2)}¬{HexToString(SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.6.0", Device).ToString()).Remove(0, 2)}";
        }

        /// <summary>
        /// The capability flags in this class are constants for this model and are not read from
        /// the device.
        /// </summary>
        public override void GetIsCopier()
        {
            Device.IsCopier = true;
        }

        public override void GetIsFax()
        {
            Device.IsFax = true;
        }

        public override void GetIsColor()
        {
            Device.IsColor = false;
        }

        public override void GetIsDuplex()
        {
            Device.IsDuplex = true;
        }

        public override void GetIsScan()
        {
            Device.IsScan = true;
        }

        public override void LoadSuppliesList()
        {
            // The base fills Device.SuppliesList first, and the loop below only edits those
            // entries in place.
            base.LoadSuppliesList();

            foreach (var supply in Device.SuppliesList)
            {
                // Every supply gets a part number before any type check, including the supplies
                // that the continue statements below skip.
                supply.PartNumber = GetPartNumber(supply.Description);

                // Matching is done on lowercased description text, and each matching branch ends
                // with continue, so later checks never see that supply.
                if (supply.Description.ToLower().Contains("kit aliment"))
                {
                    supply.Type = SupplyType.CollectionUnit;
                    continue;
                }
                if (supply.Description.ToLower().Contains("limpar cilindros do alim"))
                {
                    supply.Type = SupplyType.CollectionUnit;
                    continue;
                }

                // On this model a supply the base marks as black toner stays black toner;
                // any other toner type is left unchanged.
                if (supply.Type == SupplyType.TonerBlack)
                {
                    continue;
                }

                // Only supplies the base left as Other are candidates, and a description
                // containing 'rodillos' makes them a feed roller.
                if (supply.Type == SupplyType.Other && supply.Description.ToLower().Contains("rodillos"))
                {
                    supply.Type = SupplyType.FeedRoller;
                    continue;
                }
            }
        }

        public override void LoadCountersList()
        {
            // Both engines append to Device.CountersList. The duplex engine runs after the default
            // one, so the Mono removal below sees counters from both.
            HPDefaultModel hPDefaultModel = new(Device);
            hPDefaultModel.LoadCountersList();

            HPDuplexEngine hPDuplexEngine = new HPDuplexEngine(Device);
            hPDuplexEngine.LoadCountersList();

            // The loop iterates a ToList copy so that Remove does not break the enumeration.
            // Because of the break, only the first Mono counter is removed, and none is removed if
            // there is none.
            foreach (var counter in Device.CountersList.ToList())
            {
                if (counter.Type == CounterType.Mono)
                {
                    Device.CountersList.Remove(counter);
                    break;
                }
            }

            // Each function reads Mono from the .38.1.N OID and Total from the .38.13.N OID, and
            // its fallback OID ends in the same N.
            var copier = new Counter(CounterType.Copier)
            {
                Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.1.2.0", Device),
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.13.2.0", Device),
            };
            // A total that is zero or negative switches Total to the fallback OID and zeroes Mono,
            // so a primary Mono is never paired with a fallback Total. For example, a primary Mono
            // of 500 with a Total of 0 becomes Mono 0, with Total read from the .4.1.8.5.1.2.0
            // OID.
            if (copier.Total <= 0)
            {
                copier.Mono = 0;
                copier.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.2.0", Device);
            }
            Statistic.AddCounter(Device, copier);

            // Printer, Fax, Other_Prints, Copier_Prints, Scanner and Total_Prints repeat the
            // copier pattern with the suffixes 3, 10, 24, 25, 26 and 101, and they are added in
            // that order.
            var printer = new Counter(CounterType.Printer)
            {
                Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.1.3.0", Device),
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.13.3.0", Device),
            };
            if (printer.Total <= 0)
            {
                printer.Mono = 0;
                printer.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.3.0", Device);
            }
            Statistic.AddCounter(Device, printer);

            var fax = new Counter(CounterType.Fax)
            {
                Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.1.10.0", Device),
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.13.10.0", Device),
            };
            if (fax.Total <= 0)
            {
                fax.Mono = 0;
                fax.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.10.0", Device);
            }
            Statistic.AddCounter(Device, fax);

            var other_prints = new Counter(CounterType.Other_Prints)
            {
                Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.1.24.0", Device),
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.13.24.0", Device),
            };
            if (other_prints.Total <= 0)
            {
                other_prints.Mono = 0;
                other_prints.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.24.0", Device);
            }
            Statistic.AddCounter(Device, other_prints);

            var copier_prints = new Counter(CounterType.Copier_Prints)
            {
                Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.1.25.0", Device),
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.13.25.0", Device),
            };
            if (copier_prints.Total <= 0)
            {
                copier_prints.Mono = 0;
                copier_prints.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.25.0", Device);
            }
            Statistic.AddCounter(Device, copier_prints);

            var scanner = new Counter(CounterType.Scanner)
            {
                Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.1.26.0", Device),
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.13.26.0", Device),
            };
            if (scanner.Total <= 0)
            {
                scanner.Mono = 0;
                scanner.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.26.0", Device);
            }
            Statistic.AddCounter(Device, scanner);

            var total_prints = new Counter(CounterType.Total_Prints)
            {
                Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.1.101.0", Device),
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.13.101.0", Device),
            };
            if (total_prints.Total <= 0)
            {
                total_prints.Mono = 0;
                total_prints.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.101.0", Device);
            }
            Statistic.AddCounter(Device, total_prints);

        }

        /// <summary>
        /// Returns the text after the first 'hp' in the description, minus the 'hp' and the one
        /// character after it. Once the string starts at 'hp', the Contains check is always true.
        /// Example: 'Toner HP X1' gives index 6, then 'HP X1', then 'X1'. A description without
        /// 'hp', one too short after it, or a null one throws inside the try and yields an empty
        /// string. Any result that contains 'none' also returns empty.
        /// </summary>
        private string GetPartNumber(string description)
        {
            try
            {
                int index = description.ToLower().IndexOf($"hp");

                description = description.Substring(index, description.Length - index);

                if (description.ToLower().Contains("hp"))
                {
                    description = description.Substring(3);
                }

                if (description.ToLower().Contains("none"))
                {
                    return string.Empty;
                }

                return description;
            }
            catch
            {
                return string.Empty;
            }
        }

    }
}
