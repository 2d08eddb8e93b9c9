/*
 * Reads statistics for an HP monochrome multifunction model on top of HPStatistics. Capability
 * flags are fixed in code, and firmware is two hex-decoded SNMP values joined by '¬'.
 * LoadSuppliesList finds the first black supply, sets its part number from the description and
 * appends a further SNMP value to that description. LoadCountersList runs the base and
 * HPDefaultModel counters, then reads six counters from one SNMP branch. It falls back to a second
 * branch whenever the first yields zero and copies each Total into Mono.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System.Linq;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    public class HPLaserJetMFPE42540 : HPStatistics
    {
        /// <summary>
        /// HP Device that are using Engine - AG - Flow
        /// </summary>
        /// <param name="printerDevice"></param>
        public HPLaserJetMFPE42540(PrinterDevice printerDevice)
        {
            PrinterDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {PrinterDevice.Manufacturer}, {PrinterDevice.Model}, {PrinterDevice.IpAddressResolved}");
        }

        /// <summary>
        /// The flags are hard-coded: copier, fax, duplex and scan on, color off, without querying
        /// the device.
        /// </summary>
        public override void GetIsCopier()
        {
            PrinterDevice.IsCopier = true;
        }

        public override void GetIsFax()
        {
            PrinterDevice.IsFax = true;
        }

        public override void GetIsColor()
        {
            PrinterDevice.IsColor = false;
        }

        public override void GetIsDuplex()
        {
            PrinterDevice.IsDuplex = true;
        }

        public override void GetIsScan()
        {
            PrinterDevice.IsScan = true;
        }

        public override string GetFirmwareVersion()
        {
            try
            {
                // Results pass through HexToString and lose their first two characters. Any
                // exception, including a result too short for Remove, makes the method return an
                // empty string.
                string firmwareRevision =
                    HexToString(SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.5.0", PrinterDevice).ToString()).Remove(0, 2);

                string firmwareDatecode =
                    HexToString(SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.6.0", PrinterDevice).ToString()).Remove(0, 2);

                return $"{firmwareRevision}¬{firmwareDatecode}";
            }
            catch
            {
                return string.Empty;
            }
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            // Loops over a ToList copy of the supplies. Matching is a lowercased substring test
            // against the word for black in each listed language.
            foreach (Supply supply in PrinterDevice.SuppliesList.ToList())
            {
                if (supply.Description.ToLower().Contains("black")
                         || supply.Description.ToLower().Contains("negro")
                         || supply.Description.ToLower().Contains("preto")
                         || supply.Description.ToLower().Contains("czarny")
                         || supply.Description.ToLower().Contains("sort")
                         || supply.Description.ToLower().Contains("svart")
                         || supply.Description.ToLower().Contains("negre")
                         || supply.Description.ToLower().Contains("nero")
                         || supply.Description.ToLower().Contains("noir")) //all supported languages for HP Devices
                {
                    // The part number is the last word of the description with any "(" and ")" removed:
                    // "(CF237A)" becomes "CF237A".
                    supply.PartNumber = GetPartnumberFromDescription(supply.Description).Replace(")",string.Empty).Replace("(",string.Empty);
                    // Trailing NUL characters are trimmed so '¬' follows the visible text. The
                    // hex-decoded SNMP value, minus its first two characters, is then appended.
                    // There is no catch here, so an exception from this read leaves the method.
                    supply.Description = $"{supply.Description.TrimEnd('\0')}¬{HexToString(SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.10.1.1.2.1.0", PrinterDevice).ToString()).Remove(0, 2)}";
                    // Only the first matching supply is updated.
                    return;
                }

            }


        }


        public override void LoadCountersList()
        {
            //All Marketing Complements that are FS3.8.1 or Up, FS4.x or Up, Flow-AG
            base.LoadCountersList();
            new HPDefaultModel(PrinterDevice).LoadCountersList();
            // Sums two entries of the .38.13 branch; for example, 1000 and 250 give 1250. Only
            // when the sum is 0 is the single .4.1.8.5.1.2.0 entry read instead.
            var printeTotal = new Counter(CounterType.PrintTotal)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.13.2.0", PrinterDevice) + SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.13.258.0", PrinterDevice),
            };

            if (printeTotal.Total == 0)
            {
                printeTotal.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.2.0", PrinterDevice);
            }

            // Mono mirrors Total, in line with GetIsColor reporting a mono device. The same copy
            // is made for every counter below.
            printeTotal.Mono = printeTotal.Total;
            Statistic.AddCounter(PrinterDevice, printeTotal);

            // The copy total uses one .38.13 entry with the same zero fallback.
            var total = new Counter(CounterType.CopyTotal)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.13.3.0", PrinterDevice),
            };

            if (total.Total == 0)
            {
                total.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.3.0", PrinterDevice);
            }

            total.Mono = total.Total;
            Statistic.AddCounter(PrinterDevice, total);

            // Full colour follows the same pattern: .38.13.10 is read first, and .4.1.8.5.1.10
            // when that is 0.
            var fullColor = new Counter(CounterType.FullColor)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.13.10.0", PrinterDevice),
            };

            if (fullColor.Total == 0)
            {
                fullColor.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.10.0", PrinterDevice);
            }

            fullColor.Mono = fullColor.Total;
            Statistic.AddCounter(PrinterDevice, fullColor);

            // A4 sums .38.13.26 and .38.13.282, falling back to .4.1.8.5.1.26 when the sum is 0.
            var mediaA4Size = new Counter(CounterType.TotalMediaA4)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.13.26.0", PrinterDevice) + SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.13.282.0", PrinterDevice),
            };

            if (mediaA4Size.Total == 0)
            {
                mediaA4Size.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.26.0", PrinterDevice);
            }

            mediaA4Size.Mono = mediaA4Size.Total;
            Statistic.AddCounter(PrinterDevice, mediaA4Size);

            // Scan sums .38.13.25 and .38.13.281, with .4.1.8.5.1.25 as the zero fallback.
            var scanning = new Counter(CounterType.Scan)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.13.25.0", PrinterDevice) + SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.13.281.0", PrinterDevice),
            };

            if (scanning.Total == 0)
            {
                scanning.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.25.0", PrinterDevice);
            }

            scanning.Mono = scanning.Total;
            Statistic.AddCounter(PrinterDevice, scanning);

            // Duplex reads .38.13.101, with .4.1.8.5.1.101 as the zero fallback.
            var duplexmode = new Counter(CounterType.Duplex_Mode)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.13.101.0", PrinterDevice),

            };

            if (duplexmode.Total == 0)
            {
                duplexmode.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.101.0", PrinterDevice);
            }

            duplexmode.Mono = duplexmode.Total;
            Statistic.AddCounter(PrinterDevice, duplexmode);
        }

        /// <summary>
        /// Returns the text after the last space, trimmed: "Black Cartridge (CF259X)" gives
        /// "(CF259X)". With no space the index is -1, Remove throws and an empty string is
        /// returned. A null description is caught the same way.
        /// </summary>
        private static string GetPartnumberFromDescription(string description)
        {
            try
            {
                int lastIndexOf = description.ToLower().LastIndexOf(" ");
                return description.Remove(0, lastIndexOf).Trim();
            }
            catch
            {
                return string.Empty;
            }
        }
    }
}
