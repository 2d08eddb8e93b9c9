/*
 * Reads the supplies and page counters of one Toshiba model over SNMP and stores them on the
 * printerDevice passed to the constructor. LoadSuppliesList works in passes that must run in
 * order. It first finds supplies by reading description rows until one fails or is empty, adding
 * each through Statistic.AddSupply. It then walks printerDevice.SuppliesList to fill colorant
 * index, colorant value, capacity, type and level. LoadCountersList builds each Counter from SNMP
 * rows and adds it with Statistic.AddCounter, and the duplex counters are derived from the print
 * and copy counters read just before them.
 */
using System;
using System.Net.NetworkInformation;
using JalvaTec.Core.Net.Protocols.SNMP;
using JalvaTec.Core.Net.Protocols.SNMP.SnmpV3;
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.ToshibaModels
{
    public class Toshiba263cs : ToshibaStatistics
    {
        /// <summary>
        /// base() gets no device, so the field is set here; every SNMP read in the Load methods is
        /// sent to this printerDevice.
        /// </summary>
        public Toshiba263cs(PrinterDevice printerDevice) : base ()
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }
        public override void LoadSuppliesList()
        {
            // count is the SNMP row suffix, starting at 1, that is appended to
            // OidDescriptionInitial on each pass.
            int count = 1;
            string oid;

            //Find The Supplies Descriptions
            while (true)
            {
                Supply supply = new Supply();
                try
                {
                    var response = SnmpHelper.GetResponse(OidDescriptionInitial + count.ToString(), printerDevice);

                    if (response is string)
                    {
                        supply.Description = response.ToString();
                        // Replaces ?, ‡ and Æ in the text with ç, ç and ã; the same mapping is
                        // applied to both reply kinds.
                        supply.Description = supply.Description.Replace("?", "ç").Replace("‡", "ç").Replace("Æ", "ã");
                    }
                    else if (response is JalvaTec.Core.Net.Protocols.SNMP.SnmpV3.OctetString)
                    {
                        if (response as JalvaTec.Core.Net.Protocols.SNMP.SnmpV3.OctetString != null)
                        {
                            // OctetString replies are turned into text through HexToString rather
                            // than ToString.
                            supply.Description = HexToString((JalvaTec.Core.Net.Protocols.SNMP.SnmpV3.OctetString)response);
                        }
                        supply.Description = supply.Description.Replace("?", "ç").Replace("‡", "ç").Replace("Æ", "ã");
                    }
                }
                catch
                {
                    // A failure on any row ends discovery instead of skipping that row, so rows
                    // after a failing one are never read.
                    break;
                }

                if (supply.Description.Length == 0)
                {
                    break;
                }

                Statistic.AddSupply(printerDevice, supply);

                count++;
            }

            // From here each pass walks SuppliesList by position and uses position i + 1 as the
            // row suffix, so list order has to match the row numbers read above.
            oid = ".1.3.6.1.2.1.43.11.1.1.3.1.";

            for (int index = 0; index < printerDevice.SuppliesList.Count; index++)
            {
                var supply = printerDevice.SuppliesList[index];
                // ColorantIndex points the supply at a row of a second table; ClientControlID
                // keeps the description OID of the supply's own row.
                supply.ColorantIndex = SnmpHelper.GetResponseInt32((oid + Convert.ToString(index + 1)), printerDevice);
                supply.ClientControlID = OidDescriptionInitial + Convert.ToString(index + 1);
            }

            string OidTonerColorant = ".1.3.6.1.2.1.43.12.1.1.4.1.";
            for (int index = 0; index < printerDevice.SuppliesList.Count; index++)
            {
                var supply = printerDevice.SuppliesList[index];

                // An index of 0 is not queried; the value is set to "NoApply" instead.
                if (supply.ColorantIndex == 0)
                {
                    supply.ColorantValue = "NoApply";
                    continue;
                }
                // The colorant row is addressed by ColorantIndex, not by list position: supply 3
                // with ColorantIndex 1 reads row 1.
                supply.ColorantValue = SnmpHelper.GetResponse(OidTonerColorant + supply.ColorantIndex.ToString(), printerDevice).ToString();
            }

            string OidMaxCapacity = $".1.3.6.1.4.1.2001.1.1.1.1.100.3.1.1.100.";
            string OidRemainingLevel = $".1.3.6.1.4.1.2001.1.1.1.1.100.3.1.1.3.";
            string OidMaxCapacity2 = $".1.3.6.1.2.1.43.11.1.1.5.1.";

            for (int index = 0; index < printerDevice.SuppliesList.Count; index++)
            {
                var supply = printerDevice.SuppliesList[index];
                // Capacity is taken from the enterprise row first; a result of 0 or less falls
                // back to the standard table row at the same position.
                supply.MaxCapacity = SnmpHelper.GetResponseInt32(OidMaxCapacity + Convert.ToString(index + 1), printerDevice);
                supply.Unit = 7;

                if (supply.MaxCapacity <= 0)
                {
                    supply.MaxCapacity = SnmpHelper.GetResponseInt32($".1.3.6.1.2.1.43.11.1.1.8.1.{Convert.ToString(index + 1)}", printerDevice);
                    supply.Unit = 19;
                }

                // The integer reply is cast straight into SupplyType, so it must match the enum's
                // numbers.
                supply.Type = (Monitor.Business.Supplies.SupplyType)SnmpHelper.GetResponseInt32(OidMaxCapacity2 + Convert.ToString(index + 1), printerDevice);
                supply.Level = SnmpHelper.GetResponseInt32(OidRemainingLevel + Convert.ToString(index + 1), printerDevice);

                // Normalises the enterprise level: values below -3 other than -100 become -2, and
                // -3 becomes -100. For example, -7 gives -2, -3 gives -100 and 45 stays 45.
                if (supply.Level < -3 && supply.Level != -100)
                {
                    supply.Level = -2;
                }
                else if (supply.Level == -3)
                {
                    supply.Level = -100;
                }

                // Unit ends up set by where Level came from: 19 while the enterprise level is
                // kept, 7 once the standard table is read below. The units set during the capacity
                // step are replaced here.
                supply.Unit = 19;

                // Any level of 0 or less, including the -2 and -100 produced above, is read again
                // from the standard table, where -3 is again mapped to -100.
                if (supply.Level <= 0)
                {
                    supply.Level = SnmpHelper.GetResponseInt32($".1.3.6.1.2.1.43.11.1.1.9.1.{Convert.ToString(index + 1)}", printerDevice);

                    if (supply.Level == -3)
                    {
                        supply.Level = -100;
                    }
                    
                    supply.Unit = 7;
                }

                // Unit 7 supplies get StatusRemain from CalcStatusSupply, while unit 19 supplies
                // take Level directly: Level 45 gives StatusRemain 45.
                if (supply.Unit != 19)
                {
                    supply.CalcStatusSupply();
                    continue;
                }

                supply.StatusRemain = supply.Level;
            }
        }

        //Contadores em detalhes
        public override void LoadCountersList()
        {
            //1000 Page Total
            Counter generalPage = new Counter(CounterType.GeneralPageCount);
            // Each block builds one Counter, fills it from SNMP and hands it to
            // Statistic.AddCounter. Where both Mono and Color are read, Total is their sum.
            generalPage.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice, 0);

            Statistic.AddCounter(printerDevice, generalPage);

            //1001 Printer Colored Monochromatic Page Count
            Counter printerCounter = new Counter(CounterType.PrintColoredMonochromaticPageCount);
            // printerCounter has to be filled first because the duplex counts below are derived
            // from its Color and Mono.
            printerCounter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.3.100", printerDevice, 0);
            printerCounter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.4.100", printerDevice, 0);
            printerCounter.Total = printerCounter.Mono + printerCounter.Color;

            //1002 Print Duplex Page Count
            Counter counterDuplex = new Counter(CounterType.PrintDuplexPageCount);

            // Color
            counterDuplex.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.7.100", printerDevice, 0) +
                                    SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.8.100", printerDevice, 0);
            // Duplex pages are the pages left after subtracting the two summed readings, doubled.
            // For example, Color 1000 with readings 350 + 250 gives (1000 - 600) * 2 = 800.
            counterDuplex.Color = (printerCounter.Color - counterDuplex.Color) * 2;

            // Mono
            counterDuplex.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.9.100", printerDevice, 0) +
                                 SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.10.100", printerDevice, 0);
            // Same derivation for mono; if the summed readings exceed printerCounter.Mono, the
            // result is negative.
            counterDuplex.Mono = (printerCounter.Mono - counterDuplex.Mono) * 2;

            // Total
            counterDuplex.Total = counterDuplex.Mono + counterDuplex.Color;

            Statistic.AddCounter(printerDevice, counterDuplex);

            //1005 Printer Counter 1xx - 1XX - COLOR - COPY
            Counter copyCounter = new Counter(CounterType.PrintTransforColoredMonochromaticPageCount);
            // The copy block reads the same enterprise columns as the print block, with suffix .3
            // in place of .100.
            copyCounter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.3.3", printerDevice, 0);
            copyCounter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.4.3", printerDevice, 0);
            copyCounter.Total = copyCounter.Mono + copyCounter.Color;

            Statistic.AddCounter(printerDevice, copyCounter);

            //1006 100% Print Duplex Page Count
            Counter counterCopyDuplex = new Counter(CounterType.PrintDuplexTransformPageCount);

            // Color
            counterCopyDuplex.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.7.3", printerDevice, 0) +
                                    SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.8.3", printerDevice, 0);
            // Derived like the print duplex count but from copyCounter: copy Color 200 with
            // readings 120 + 30 gives (200 - 150) * 2 = 100.
            counterCopyDuplex.Color = (copyCounter.Color - counterCopyDuplex.Color) * 2;

            // Mono
            counterCopyDuplex.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.9.3", printerDevice, 0) +
                                 SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.10.3", printerDevice, 0);
            counterCopyDuplex.Mono = (copyCounter.Mono - counterCopyDuplex.Mono) * 2;

            // Total
            counterCopyDuplex.Total = counterCopyDuplex.Mono + counterCopyDuplex.Color;

            Statistic.AddCounter(printerDevice, counterCopyDuplex);

            //1007 Scan Page Count
            Counter scanPageCount = new Counter(CounterType.ScanPageCount);

            // Color
            scanPageCount.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.6.1", printerDevice, 0);

            // Mono
            scanPageCount.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.7.1", printerDevice, 0);

            // Total
            scanPageCount.Total = scanPageCount.Mono + scanPageCount.Color;

            Statistic.AddCounter(printerDevice, scanPageCount);

            // Scan Page Count as printer counter
            Counter scanPrinterPageCount = new Counter(CounterType.PrintColoredMonochromaticPageCount);

            // Color
            scanPrinterPageCount.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.6.1", printerDevice, 0);

            // Mono
            scanPrinterPageCount.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.7.1", printerDevice, 0);

            // Total
            scanPrinterPageCount.Total = scanPrinterPageCount.Mono + scanPrinterPageCount.Color;

            Statistic.AddCounter(printerDevice, scanPrinterPageCount);

            //1008 Scan Send Counter Page Count
            Counter scanSendPageCount = new Counter(CounterType.ScanSendPageCount);

            // Color
            scanSendPageCount.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.14.1", printerDevice, 0);

            // Mono
            scanSendPageCount.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.16.1", printerDevice, 0);

            // Total
            scanSendPageCount.Total = scanSendPageCount.Mono + scanSendPageCount.Color;

            Statistic.AddCounter(printerDevice, scanSendPageCount);

            //1009 Scan Counter 1xx - 200xx - TOTAL - PRINTER (walkup+web)
            Counter scanPrinterCounter = new Counter(CounterType.ScanPrintCounterPageCount);

            // Color
            scanPrinterCounter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.15.1", printerDevice, 0);

            // Mono
            scanPrinterCounter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.17.1", printerDevice, 0);

            // Total
            scanPrinterCounter.Total = scanPrinterCounter.Mono + scanPrinterCounter.Color;

            Statistic.AddCounter(printerDevice, scanPrinterCounter);

            //1011 Scan Counter 1xx - 200xx - TOTAL - COPY (walkup+web)
            Counter scanCopyCounter = new Counter(CounterType.ScanCopyCounterPageCount);

            // Color
            scanCopyCounter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.18.1", printerDevice, 0);

            // Mono
            scanCopyCounter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.20.1", printerDevice, 0);

            // Total
            scanCopyCounter.Total = scanCopyCounter.Mono + scanCopyCounter.Color;

            Statistic.AddCounter(printerDevice, scanCopyCounter);

            //1012 Scan Counter 1xx - 200xx - TOTAL - WEB
            Counter scanWebCounter = new Counter(CounterType.ScanWebCounterPageCount);

            // Color
            scanWebCounter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.19.1", printerDevice, 0);

            // Mono
            scanWebCounter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.21.1", printerDevice, 0);

            // Total
            scanWebCounter.Total = scanWebCounter.Mono + scanWebCounter.Color;

            Statistic.AddCounter(printerDevice, scanWebCounter);

            //1013 FB Send #1
            Counter counterFB = new Counter(CounterType.FBScanCounterPageCount);
            // From here the single-value counters set only Total; Color and Mono keep whatever a
            // new Counter holds.
            counterFB.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.22.1", printerDevice, 0);

            Statistic.AddCounter(printerDevice, counterFB);

            //1014 FAX Send #7
            Counter counterFax = new Counter(CounterType.FaxSendCounterPageCount);
            counterFax.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.23.1", printerDevice, 0);

            Statistic.AddCounter(printerDevice, counterFax);

            // Scan Color 200 Counter
            Counter scanColor200 = new Counter(CounterType.Scan200PageCount);
            scanColor200.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.24.1", printerDevice, 0);

            Statistic.AddCounter(printerDevice, scanColor200);

            // Scan Color 300 Counter
            Counter scanColor300 = new Counter(CounterType.Scan300PageCount);
            // The 300 and 400 counters come from a different enterprise branch ending in .0 and
            // are read without the third argument the other reads pass.
            scanColor300.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.4.2.1.3.10.0", printerDevice);

            Statistic.AddCounter(printerDevice, scanColor300);

            // Scan Color 400 Counter
            Counter scanColor400 = new Counter(CounterType.Scan400PageCount);
            scanColor400.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.4.2.1.3.20.0", printerDevice);

            Statistic.AddCounter(printerDevice, scanColor400);
        }
    }
}
