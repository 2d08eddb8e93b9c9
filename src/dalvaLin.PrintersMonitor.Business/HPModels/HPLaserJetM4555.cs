/*
 * Describes one HP monochrome multifunction model to the monitoring pipeline by overriding
 * HPStatistics hooks that all read and write the printerDevice stored by the constructor. The
 * capability checks set fixed flags instead of asking the device, while firmware, counters and
 * supplies come from SNMP reads. LoadCountersList first runs two other counter loaders against the
 * same device and then adds its own hardware counters. It finishes by replacing the two
 * total-impressions counters with values it reads and sums itself. LoadSuppliesList lets the base
 * class fill the supplies list, then reclassifies entries and fills part numbers from their
 * descriptions.
 */
using System.Linq;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    public class HPLaserJetM4555 : HPStatistics
    {
        /// <summary>
        /// Stores the device in the inherited printerDevice field that every override below uses,
        /// so an instance must be built with the device before any other call.
        /// </summary>
        public HPLaserJetM4555(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        #region Checks

        /// <summary>
        /// Capability flags are hard-coded for this model: IsColor is false, and copier, duplex,
        /// fax and scan are true whatever the device itself reports.
        /// </summary>
        public override void GetIsColor()
        {
            printerDevice.IsColor = false;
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

        #endregion Checks

        /// <summary>
        /// Obtains firmware revision and firmware date code (OID = .1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.5.0).
        /// Therefore, in order to show both values separated, some processing must be performed.
        /// </summary>
        /// <returns><33 18 912 2010¬F.33.18 PPO></returns>
        public override string GetFirmwareVersion()
        {
            // Joins the two decoded strings with "¬", the .5.0 OID first and the .6.0 OID second,
            // each with its first two characters dropped by Remove(0, 2). There is no try/catch
            // here, so a failed read, or a decoded string shorter than two characters, throws to
            // the caller.
            return HexToString(SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.5.0", printerDevice).ToString()).Remove(0, 2) + "¬" + HexToString(SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.6.0", printerDevice).ToString()).Remove(0, 2);
        }

        /// <summary>
        /// Get the value of counters
        /// </summary>
        public override void LoadCountersList()
        {
            #region Default Counters

            // These two loaders run before everything else, so the counters they add are already
            // in the list when the removal loop below looks for the total-impressions types.
            new HPDefaultModel(printerDevice).LoadCountersList();

            new HPDuplexEngine(printerDevice).LoadCountersList();

            #endregion Default Counters

            #region Hardware Counters

            // Each hardware counter reads one OID under the .4.1.8.5.1 branch into Total; Color
            // and Mono are set to 0 because no colour split is read for this model.
            var reportedCopies = new Counter(CounterType.Copies)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.2.0", printerDevice),
                Color = 0,
                Mono = 0
            };
            Statistic.AddCounter(printerDevice, reportedCopies);

            var scans = new Counter(CounterType.Scanner)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.3.0", printerDevice),
                Color = 0,
                Mono = 0
            };
            Statistic.AddCounter(printerDevice, scans);

            var reportedCopiesDuplex = new Counter(CounterType.DuplexImpressions)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.10.0", printerDevice),
                Color = 0,
                Mono = 0
            };
            Statistic.AddCounter(printerDevice, reportedCopiesDuplex);

            var easyThruJams = new Counter(CounterType.PaperJams)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.25.0", printerDevice),
                Color = 0,
                Mono = 0
            };
            Statistic.AddCounter(printerDevice, easyThruJams);

            var easyThruPages = new Counter(CounterType.Pages)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.26.0", printerDevice),
                Color = 0,
                Mono = 0
            };
            Statistic.AddCounter(printerDevice, easyThruPages);

            var fullBleedPages = new Counter(CounterType.PagesFullBleed)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.101.0", printerDevice),
                Color = 0,
                Mono = 0
            };
            Statistic.AddCounter(printerDevice, fullBleedPages);

            #endregion Hardware Counters

            #region Calculated Values

            // ToList takes a snapshot, so entries can be removed from CountersList inside the loop
            // without breaking the enumeration of the live list.
            foreach (var ctr in printerDevice.CountersList.ToList())
            {
                if (ctr.Type.Equals(CounterType.TotalPrintedImpressions3) || ctr.Type.Equals(CounterType.TotalPrintedImpressions)) //These ones will be replaced by the next ones
                {
                    printerDevice.CountersList.Remove(ctr);
                }
            }

            // Tray 3 impressions come from a single read of the .1.62.0 OID, are added as their
            // own counter, and are reused in the sum below.
            var tray3Impressions = new Counter(CounterType.TotalPrintedImpressions3)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.2.2.1.62.0", printerDevice)
            };
            Statistic.AddCounter(printerDevice, tray3Impressions);

            var tray4Impressions = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.2.2.1.61.0", printerDevice);
            var tray5Impressions = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.2.2.1.90.0", printerDevice);

            // Sums the .61, .62 and .90 reads; for example 120 + 300 + 80 gives a Total of 500.
            // Color and Mono are not set here.
            var printedImpressions = new Counter(CounterType.TotalPrintedImpressions)
            {
                Total = tray4Impressions + tray3Impressions.Total + tray5Impressions
            };
            Statistic.AddCounter(printerDevice, printedImpressions);

            #endregion Calculated Values
        }

        /// <summary>
        /// Fetch all the supplies and obtain details like
        /// Supply type (Black, Cyan, Magenta...)
        /// Current status (Level, Maximun capacity)
        /// Identification properties (Description, Part number, Serial number)
        /// </summary>
        public override void LoadSuppliesList()
        {
            // The base call must come first because the loop only reworks supplies that the base
            // has already put into SuppliesList.
            base.LoadSuppliesList();
            foreach (var supply in printerDevice.SuppliesList)
            {
                // Checks run in order and a later one can overwrite Type. A cartridge becomes
                // TonerCartridge with a parsed part number. A description containing "manuten" or
                // "maintenance" turns any supply into MaintenanceKit. "alimentador" only changes
                // supplies whose Type is still Toner, so one just set to TonerCartridge or
                // MaintenanceKit is left alone.
                if (supply.Type == SupplyType.Cartridge)
                {
                    supply.Type = SupplyType.TonerCartridge;
                    supply.PartNumber = GetPartNumber(supply);
                }

                if (supply.Description.ToLower().Contains("manuten") || supply.Description.ToLower().Contains("maintenance"))
                {
                    supply.Type = SupplyType.MaintenanceKit;
                }

                if (supply.Description.ToLower().Contains("alimentador"))
                {
                    if (supply.Type.Equals(SupplyType.Toner))
                    {
                        supply.Type = SupplyType.ImageUnit;
                        supply.PartNumber = GetPartNumber(supply);
                    }
                }
            }
        }

        /// <summary>
        /// Extract part number from supply description
        /// </summary>
        /// <param name="supply"></param>
        /// <returns></returns>
        private string GetPartNumber(Supply supply)
        {
            try
            {
                // Takes the text from the first "hp", matched case-insensitively, to the end, then
                // drops three characters: the "hp" and the one after it. For "Black Toner HP
                // CE390A" the cut gives "HP CE390A" and then "CE390A".
                var description = supply.Description;
                var index = description.ToLower().IndexOf("hp");
                description = description.Substring(index, description.Length - index);
                if (description.ToLower().Contains("hp"))
                {
                    description = description.Substring(3);
                }

                return description;
            }
            catch
            {
                // With no "hp" in the description IndexOf returns -1 and Substring throws, so the
                // part number comes back empty; any other exception gives the same result.
                return string.Empty;
            }
        }
    }
}
