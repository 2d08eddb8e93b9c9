/*
 * Describes an HP monochrome multifunction model through HPStatistics overrides that share the
 * printerDevice set by the constructor. The capability flags are fixed, and firmware is read as
 * two decoded SNMP strings joined with "¬". LoadCountersList builds counters in sequence: a
 * general impressions read, sums over paper table indices, per-paper counters from the
 * HpPapersList data via GetCounters, single-OID hardware counters, and finally the HPScan loader.
 * LoadSuppliesList reclassifies supplies the base class has already loaded, using their type and
 * description.
 */
using System;
using System.Collections.Generic;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Enums;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Helpers;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{

    public class HPLaserjetm5035mfp : HPStatistics
    {
        /// <summary>
        /// Keeps the device in the inherited field read by every override, and logs which device is
        /// being read.
        /// </summary>
        public HPLaserjetm5035mfp(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        #region Checks

        /// <summary>
        /// The Checks region sets the flags without querying the device: not colour, but copier,
        /// duplex, scan and fax.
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

        public override void GetIsScan()
        {
            printerDevice.IsScan = true;
        }

        public override void GetIsFax()
        {
            printerDevice.IsFax = true;
        }

        #endregion Checks

        /// <summary>
        /// Obtains firmware revision and firmware date code (OID = .1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.5.0).
        /// Therefore, in order to show both values separated, some processing must be performed.
        /// </summary>
        /// <returns><33 18 912 2010¬F.33.18 PPO></returns>
        public override string GetFirmwareVersion()
        {
            try
            {
                // Joins the decoded .5.0 and .6.0 strings with "¬", each without its first two
                // characters. Any failure in reading, decoding or trimming returns an empty
                // string.
                return HexToString(SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.5.0", printerDevice)).Remove(0, 2) + "¬" + HexToString(SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.6.0", printerDevice)).Remove(0, 2);
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Get the value of counters
        /// </summary>
        public override void LoadCountersList()
        {
            var device = printerDevice;

            #region Default Counters

            // PrintedImpressions is a single read of the inherited OidGeneral OID.
            var pagesWithPaperMarks = new Counter(CounterType.PrintedImpressions)
            {
                Total = SnmpHelper.GetResponseInt32(OidGeneral, device)
            };
            Statistic.AddCounter(printerDevice, pagesWithPaperMarks);

            // Each index selects one row in the .16.1.1.3 table; index 10, for example, reads
            // ".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.1.3.10.0". All reads are summed into one
            // OutputTray3PrintedImpressions counter.
            var paperTrayIndices = new List<int> { 1, 2, 3, 10, 11, 17, 19, 25, 26, 27, 45, 46,101,258,282};
            var printedImpressionsCalc = 0;
            foreach (var ind in paperTrayIndices)
            {
                var oid = string.Concat(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.1.3.", ind, ".0");
                printedImpressionsCalc += SnmpHelper.GetResponseInt32(oid, device);
            }

            var outputTray3Printed = new Counter(CounterType.OutputTray3PrintedImpressions)
            {
                Total = printedImpressionsCalc
            };
            Statistic.AddCounter(printerDevice, outputTray3Printed);

            //Printed impressions from all trays
            var paperTrayIndicesAll = new List<int> { 1, 2, 3, 10, 11, 15, 17, 19, 24, 25, 26, 27, 39, 44, 45, 46, 71, 72, 80, 81, 90, 91, 100, 101,120,258,282,32767 };

            var mediaTotalsCalc = new Counter(CounterType.TotalImpressions);

            foreach (var ind in paperTrayIndicesAll)
            {
                mediaTotalsCalc.Total += GetValueFromByteArray(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.1.5." + ind + ".0");
            }

            // Mono is copied from Total, so the whole count is treated as monochrome.
            mediaTotalsCalc.Mono = mediaTotalsCalc.Total;
            Statistic.AddCounter(printerDevice, mediaTotalsCalc);

            // Paper entries read from the device are handed to GetCounters, which builds one
            // counter per Papers value.
            var papers = new HpPapersList();
            var paperDetails = papers.GetPaperList(printerDevice);
            GetCounters(paperDetails);

            // Each remaining hardware counter reads a single OID under the .4.1.8.5.1 branch and
            // fills Total only.
            var reportedCopies = new Counter(CounterType.Copies)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.2.0", printerDevice)
            };
            Statistic.AddCounter(printerDevice, reportedCopies);

            var scans = new Counter(CounterType.Scanner)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.3.0", printerDevice)
            };
            Statistic.AddCounter(printerDevice, scans);

            var reportedCopiesDuplex = new Counter(CounterType.DuplexImpressions)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.10.0", printerDevice)
            };
            Statistic.AddCounter(printerDevice, reportedCopiesDuplex);

            var easyThruJams = new Counter(CounterType.PaperJams)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.25.0", printerDevice)
            };
            Statistic.AddCounter(printerDevice, easyThruJams);

            var easyThruPages = new Counter(CounterType.Pages)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.26.0", printerDevice)
            };
            Statistic.AddCounter(printerDevice, easyThruPages);

            var easyThruPagesIntoPaper = new Counter(CounterType.PagesFeedIntoPrinter)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.27.0", printerDevice)
            };
            Statistic.AddCounter(printerDevice, easyThruPagesIntoPaper);

            var fullBleedPages = new Counter(CounterType.PagesFullBleed)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.101.0", printerDevice)
            };
            Statistic.AddCounter(printerDevice, fullBleedPages);

            // HPScan adds its counters last, after every counter built above.
            new HPScan(printerDevice).LoadCountersList();

            #endregion Default Counters
        }

        /// <summary>
        /// Fetch all the supplies and obtain details like
        /// Supply type (Black, Cyan, Magenta...)
        /// Current status (Level, Maximun capacity)
        /// Identification properties (Description, Part number, Serial number)
        /// </summary>
        public override void LoadSuppliesList()
        {
            // Base loading comes first. In the loop a later match overwrites an earlier one, so
            // "maintenance" or "document feeder" in the description wins over the
            // Cartridge-to-TonerCartridge change.
            base.LoadSuppliesList();
            foreach (var supply in printerDevice.SuppliesList)
            {
                if (supply.Type == SupplyType.Cartridge)
                {
                    supply.Type = SupplyType.TonerCartridge;
                }

                if (supply.Description.ToLower().Contains("maintenance"))
                {
                    supply.Type = SupplyType.MaintenanceKit;
                }

                if (supply.Description.ToLower().Contains("document feeder"))
                {
                    supply.Type = SupplyType.ImageUnit;
                }
            }
        }

        /// <summary>
        /// For each Papers value, sums the matching entries into one counter whose type has the
        /// same name. Enum.Parse throws if a Papers name has no CounterType of the same name.
        /// </summary>
        private void GetCounters(List<HpPaper> papers)
        {
            foreach (var paper in Enum.GetValues(typeof(Papers)))
            {
                var paperDetails = papers.FindAll(x => x.PaperType == paper.ToString());

                var counter = new Counter((CounterType)Enum.Parse(typeof(CounterType), paper.ToString()));
                foreach (var pd in paperDetails)
                {
                    // A Value that is not a valid integer leaves sumPages at 0, so that entry adds
                    // nothing.
                    int.TryParse(pd.Value, out var sumPages);
                    // Entries whose media type is "dimplex" are skipped. Others go to Color when
                    // their Color is "color" and to Mono otherwise, and Total gets both: entries
                    // of 10 colour and 5 mono give Color 10, Mono 5, Total 15.
                    if (!pd.MediaType.ToLower().Equals("dimplex"))
                    {
                        if (pd.Color.ToLower().Equals("color"))
                        {
                            counter.Color += sumPages;
                        }
                        else
                        {
                            counter.Mono += sumPages;
                        }

                        counter.Total += sumPages;
                    }
                }

                // The counter is added even when no paper entry matched that Papers value.
                Statistic.AddCounter(printerDevice, counter);
            }
        }
    }
}
