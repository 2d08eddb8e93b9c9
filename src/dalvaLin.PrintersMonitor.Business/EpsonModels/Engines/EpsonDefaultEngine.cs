/*
 * Reads an Epson device's identity, supplies and usage counters over SNMP and stores them on the
 * PrinterDevice passed to the constructor, which every method reads through the inherited
 * printerDevice field. GetFirmwareVersion and GetSerialNumber return single strings, while
 * LoadSuppliesList and LoadCountersList fill the device through Statistic.AddSupply and
 * Statistic.AddCounter. LoadSuppliesList first finds supplies by walking numbered rows until a
 * read fails or a row is empty. It then makes further passes over printerDevice.SuppliesList that
 * fill colorant, capacity, unit, type, level and part number by list position. LoadCountersList
 * reads fixed OIDs and sets each counter's monochrome figure to total minus color.
 */
using System;
using System.Collections.Generic;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using JalvaTec.Core.Net.Protocols.SNMP.SnmpV3;
using FensaTra.SDK.Setup;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels.Engines
{
    /// <summary>
    /// Engine for Epson printers that reads firmware, serial number, supplies and page counters
    /// over SNMP for the device held in printerDevice.
    /// </summary>
    public class EpsonDefaultEngine : EpsonStatistics
    {
        /// <summary>
        /// Each OID prefix below ends with a dot so that a 1-based row number can be appended; for
        /// example, OID_CAPACITY + "2" addresses the second supply row.
        /// </summary>
        const string OID_INITIAL = ".1.3.6.1.4.1.1248.1.2.2.28.1.1.5.1.";

        /// <summary>
        /// These prefixes are columns of the standard Printer MIB supply and colorant tables and
        /// are indexed by supply row. OID_COLORANT_VALUE is the exception: it is indexed by the
        /// colorant index read from OID_COLORANT_INDEX.
        /// </summary>
        const string OID_COLORANT_INDEX = ".1.3.6.1.2.1.43.11.1.1.3.1.";
        const string OID_COLORANT_VALUE = ".1.3.6.1.2.1.43.12.1.1.4.1.";
        const string OID_CAPACITY = ".1.3.6.1.2.1.43.11.1.1.8.1.";
        const string OID_TYPE = ".1.3.6.1.2.1.43.11.1.1.5.1.";
        const string OID_UNIT = ".1.3.6.1.2.1.43.11.1.1.7.1.";

        /// <summary>
        /// OID_PART_NUMBER holds the same path as OID_INITIAL, so the part number read later starts
        /// out as the same text as the description. The last pass of LoadSuppliesList reduces it.
        /// The level also comes from this vendor branch rather than from the standard supply table.
        /// </summary>
        const string OID_LEVEL = ".1.3.6.1.4.1.1248.1.2.2.28.1.1.2.1.";
        const string OID_PART_NUMBER = ".1.3.6.1.4.1.1248.1.2.2.28.1.1.5.1.";


        public EpsonDefaultEngine(PrinterDevice printerDevice)
        {
            // Every read in this class goes through printerDevice, so it is set before anything else.
            base.printerDevice = printerDevice;
            // The log line dereferences the printerDevice that was just assigned, so the
            // constructor needs a non-null device.
            AgentSDK.Log.Debug("Engine: Epson 1 requested from printer => " + this.printerDevice.Model + " with ip => " + this.printerDevice.IpAddressResolved);
        }

        public override string GetFirmwareVersion()
        {
            // The firmware string is two values read from sibling OIDs ending in .1 and .3, joined
            // with one space. An exception from either read, or a null response, is not caught
            // here and reaches the caller.
            return SnmpHelper.GetResponse(".1.3.6.1.4.1.1248.1.2.2.2.1.1.2.1.1", printerDevice).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.1248.1.2.2.2.1.1.2.1.3", printerDevice).ToString();
        }

        public override string GetSerialNumber()
        {
            // The raw serial is converted to text and passed through the inherited
            // ClearSerialNumber before it is returned.
            string SerialNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.1248.1.2.2.1.1.1.5.1", printerDevice).ToString();
            SerialNumber = ClearSerialNumber(SerialNumber);
            return SerialNumber;
        }

        public override void LoadSuppliesList()
        {
            // A new Supply is created on each iteration, so entries already handed to
            // Statistic.AddSupply are never overwritten by later rows.
            Supply supply;

            // Creating the list when it is missing lets the later passes use SuppliesList.Count
            // even when nothing is found. An existing list is kept and is not cleared.
            if (printerDevice.SuppliesList == null)
            {
                printerDevice.SuppliesList = new List<Supply>();
            }

            // Rows are numbered from 1, matching the 1-based suffix appended to OID_INITIAL.
            int i = 1;
            // Discovery has no fixed upper bound. It stops only when the SNMP read throws or a row
            // yields an empty description.
            while (true)
            {
                supply = new Supply();

                try
                {
                    object oStr = SnmpHelper.GetResponse(OID_INITIAL + i, printerDevice);

                    // A response can arrive either as a plain string or as an OctetString. The
                    // OctetString case is turned into text with the inherited HexToString.
                    if (oStr is string)
                    {
                        supply.Description = oStr.ToString();
                        // The same three character substitutions are applied on both paths: each
                        // "?" or "‡" becomes "ç" and each "Æ" becomes "ã".
                        supply.Description = supply.Description.Replace("?", "ç").Replace("‡", "ç").Replace("Æ", "ã");
                    }
                    else if (oStr is OctetString)
                    {
                        OctetString strResult = oStr as OctetString;

                        if (strResult != null)
                            supply.Description = HexToString(oStr);

                        supply.Description = supply.Description.Replace("?", "ç").Replace("‡", "ç").Replace("Æ", "ã");
                    }
                }
                catch
                {
                    // Any exception from the read, such as a row the device does not have, ends
                    // discovery instead of failing the method. Rows already added are kept.
                    break;
                }

                // An empty description is treated as the end of the supply table, and that row is
                // not added.
                if (supply.Description.Length == 0)
                {
                    break;
                }

                // The later passes work on printerDevice.SuppliesList, so they see whatever this
                // call stored there for the device.
                Statistic.AddSupply(printerDevice, supply);

                i++;
            }

            // List position index is paired with SNMP row index + 1, so the first entry in
            // SuppliesList is matched to row 1. This pass must run before the next one, which
            // branches on ColorantIndex.
            for (int index = 0; index < printerDevice.SuppliesList.Count; index++)
            {
                Supply supply2 = printerDevice.SuppliesList[index];

                supply2.ColorantIndex = SnmpHelper.GetResponseInt32(OID_COLORANT_INDEX + Convert.ToString(index + 1), printerDevice);
                // ClientControlID stores the OID of the same row in another column of the supply
                // table. Unlike the other OIDs in this class, it has no leading dot.
                supply2.ClientControlID = "1.3.6.1.2.1.43.11.1.1.6.1." + Convert.ToString(index + 1);
            }

            for (int index = 0; index < printerDevice.SuppliesList.Count; index++)
            {
                Supply supply2 = printerDevice.SuppliesList[index];

                // A colorant index of 0 means the device gave no link into the colorant table, so
                // the colorant is guessed from the description text instead.
                if (supply2.ColorantIndex == 0)
                {
                    // Keywords are matched case-insensitively in English, Spanish and Portuguese,
                    // in this order: black, cyan, magenta, yellow. For example, "Amarillo Ink
                    // Cartridge" yields "yellow", and a description that matches none of them
                    // yields "NoApply".
                    if (supply2.Description.ToLower().IndexOf("black") > -1 || supply2.Description.ToLower().Contains("negro") || supply2.Description.ToLower().Contains("preto"))
                    {
                        supply2.ColorantValue = "black";
                    }
                    else if (supply2.Description.ToLower().IndexOf("cyan") > -1 || supply2.Description.ToLower().Contains("ciano"))
                    {
                        supply2.ColorantValue = "cyan";
                    }
                    else if (supply2.Description.ToLower().IndexOf("magenta") > -1)
                    {
                        supply2.ColorantValue = "magenta";
                    }
                    else if (supply2.Description.ToLower().IndexOf("yellow") > -1 || supply2.Description.ToLower().Contains("amarillo") || supply2.Description.ToLower().Contains("amarelo"))
                    {
                        supply2.ColorantValue = "yellow";
                    }
                    else
                    {
                        supply2.ColorantValue = "NoApply";
                    }
                }
                else
                {
                    // try/catch para não ter crash no serviço caso a impressora não retorne o valor.
                    try
                    {
                        // With a non-zero index, the colorant name comes from the colorant table
                        // row of that index, so two supplies that share an index get the same
                        // value. If this read fails, ColorantValue keeps whatever it held before.
                        supply2.ColorantValue = SnmpHelper.GetResponse(OID_COLORANT_VALUE + supply2.ColorantIndex.ToString(), printerDevice).ToString();
                    }
                    catch (Exception ex)
                    {
                        // The failure is logged with the supply description and the device
                        // identity, with the exception detail only at debug level. The loop then
                        // goes on to the next supply.
                        AgentSDK.Log.Error("Failed to load " + supply2.Description + "'s colorant value into " + printerDevice.Identify());
                        AgentSDK.Log.Debug($"Exception: {ex}");
                    }
                }
            }

            // The third pass again pairs list position i2 with row i2 + 1 and fills capacity, part
            // number, unit, type and level for each supply.
            for (int i2 = 0; i2 < printerDevice.SuppliesList.Count; i2++)
            {
                Supply supply2 = printerDevice.SuppliesList[i2];

                supply2.MaxCapacity = SnmpHelper.GetResponseInt32(OID_CAPACITY + Convert.ToString(i2 + 1), printerDevice);
                supply2.PartNumber = SnmpHelper.GetResponse(OID_PART_NUMBER + Convert.ToString(i2 + 1), printerDevice).ToString();
                supply2.Unit = SnmpHelper.GetResponseInt32(OID_UNIT + Convert.ToString(i2 + 1), printerDevice);

                // A unit code of 19 sets MaxCapacity to -2 in place of the capacity read above.
                if (supply2.Unit == 19)
                {
                    supply2.MaxCapacity = -2;
                }

                // The integer read from the type column is cast directly to SupplyType, so the
                // enum's numeric values have to line up with the codes the device sends.
                supply2.Type = (SupplyType)SnmpHelper.GetResponseInt32(OID_TYPE + Convert.ToString(i2 + 1), printerDevice);

                if (supply2.Description.ToLower().Contains("maintenance cartridge"))
                {
                    // A description containing "maintenance cartridge" replaces the
                    // device-reported type with WasteTonerBox.
                    supply2.Type = SupplyType.WasteTonerBox;
                }

                supply2.Level = SnmpHelper.GetResponseInt32(OID_LEVEL + Convert.ToString(i2 + 1), printerDevice);
                // StatusRemain copies the level just read, so both fields hold the same number.
                supply2.StatusRemain = supply2.Level;
                // Whatever the unit, MaxCapacity ends this pass as -2 for every supply, overriding
                // both the capacity read and the unit check above.
                supply2.MaxCapacity = -2;
            }

            // The final pass strips descriptive words from PartNumber, leaving the code part. It
            // has to run after the colorant pass because the ink-cartridge branch removes
            // ColorantValue from the text.
            foreach (Supply supply3 in printerDevice.SuppliesList)
            {
                // Any description containing "initial" gets an empty part number. So does any
                // description that is neither a maintenance cartridge nor an ink cartridge.
                if (!supply3.Description.ToLower().Contains("initial"))
                {
                    if (supply3.Description.ToLower().Contains("maintenance cartridge"))
                    {
                        // The part number is upper-cased and the phrase removed without trimming,
                        // so "Maintenance Cartridge XY9" becomes " XY9" with its leading space
                        // kept.
                        supply3.PartNumber = supply3.PartNumber.ToUpper().Replace("MAINTENANCE CARTRIDGE", string.Empty);
                    }
                    else if (supply3.Description.ToLower().Contains("ink cartridge"))
                    {
                        // For "Cyan Ink Cartridge AB12" with ColorantValue "cyan", removing "CYAN"
                        // gives " INK CARTRIDGE AB12", and removing "INK CARTRIDGE" and trimming
                        // then gives "AB12". When ColorantValue is "NoApply", that word is what
                        // gets removed instead.
                        supply3.PartNumber = supply3.PartNumber.ToUpper().Replace(supply3.ColorantValue.ToUpper(), string.Empty);
                        supply3.PartNumber = supply3.PartNumber.ToUpper().Replace("INK CARTRIDGE", string.Empty).Trim();
                    }
                    else
                    {
                        supply3.PartNumber = string.Empty;
                    }
                }
                else
                {
                    supply3.PartNumber = string.Empty;
                }
            }
        }

        public override void LoadCountersList()
        {
            // Each counter is built, filled from SNMP and handed to Statistic.AddCounter in turn.
            // This first counter takes only a total, from the inherited OidGeneral.
            Counter counter = new Counter(CounterType.Printer);
            counter.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            Counter counter2 = new Counter(CounterType.PrintedPages);
            // Printed pages add rows 1 and 4 of the total and color columns, and row 4 is read
            // again below as the fax counter. For example, totals 1000 and 50 with colors 300 and
            // 10 give Total 1050, Color 310 and Mono 740.
            counter2.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.27.6.1.4.1.1.1", printerDevice);
            counter2.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.27.6.1.4.1.1.4", printerDevice);
            counter2.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.27.6.1.5.1.1.1", printerDevice);
            counter2.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.27.6.1.5.1.1.4", printerDevice);
            counter2.Mono = counter2.Total - counter2.Color;
            Statistic.AddCounter(printerDevice, counter2);

            Counter counter3 = new Counter(CounterType.SentForPrinting);
            // Sent-for-printing, copies and faxes each read one row (2, 3 and 4 respectively) of
            // the same two columns used for printed pages, with mono as total minus color.
            counter3.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.27.6.1.4.1.1.2", printerDevice);
            counter3.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.27.6.1.5.1.1.2", printerDevice);
            counter3.Mono = counter3.Total - counter3.Color;
            Statistic.AddCounter(printerDevice, counter3);

            Counter counter4 = new Counter(CounterType.Copies);
            counter4.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.27.6.1.4.1.1.3", printerDevice);
            counter4.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.27.6.1.5.1.1.3", printerDevice);
            counter4.Mono = counter4.Total - counter4.Color;
            Statistic.AddCounter(printerDevice, counter4);

            Counter counter5 = new Counter(CounterType.Faxes);
            counter5.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.27.6.1.4.1.1.4", printerDevice);
            counter5.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.27.6.1.5.1.1.4", printerDevice);
            counter5.Mono = counter5.Total - counter5.Color;
            Statistic.AddCounter(printerDevice, counter5);

            Counter counter6 = new Counter(CounterType.Scans);
            // Scans add rows 1 to 4 of a separate table into Total with +=, and no color or mono
            // figure is set.
            counter6.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.4.2.6.1.1.4.1.1", printerDevice);
            counter6.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.4.2.6.1.1.4.1.2", printerDevice);
            counter6.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.4.2.6.1.1.4.1.3", printerDevice);
            counter6.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.4.2.6.1.1.4.1.4", printerDevice);
            Statistic.AddCounter(printerDevice, counter6);

            Counter counter7 = new Counter(CounterType.PagesFrame);

            // pac1 sums column 4 over rows 1 to 8 of the paper-source table, the same total column
            // that the per-source counters further down read one row at a time.
            int pac1 = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.1", printerDevice);
            pac1 += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.2", printerDevice);
            pac1 += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.3", printerDevice);
            pac1 += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.4", printerDevice);
            pac1 += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.5", printerDevice);
            pac1 += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.6", printerDevice);
            pac1 += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.7", printerDevice);
            pac1 += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.8", printerDevice);

            // pac2 sums column 7, pac3 sums column 5 and pac4 sums column 9, all over the same
            // eight rows. pac2 and pac4 are subtracted from the frame figures and reported on
            // their own as special paper.
            int pac2 = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.7.1.1", printerDevice);
            pac2 += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.7.1.2", printerDevice);
            pac2 += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.7.1.3", printerDevice);
            pac2 += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.7.1.4", printerDevice);
            pac2 += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.7.1.5", printerDevice);
            pac2 += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.7.1.6", printerDevice);
            pac2 += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.7.1.7", printerDevice);
            pac2 += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.7.1.8", printerDevice);

            // With pac1 500, pac2 40, pac3 200 and pac4 15, this gives Total 460 and then Color
            // 185.
            counter7.Total = pac1 - pac2;

            int pac3 = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.5.1.1", printerDevice);
            pac3 += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.5.1.2", printerDevice);
            pac3 += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.5.1.3", printerDevice);
            pac3 += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.5.1.4", printerDevice);
            pac3 += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.5.1.5", printerDevice);
            pac3 += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.5.1.6", printerDevice);
            pac3 += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.5.1.7", printerDevice);
            pac3 += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.5.1.8", printerDevice);

            int pac4 = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.9.1.1", printerDevice);
            pac4 += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.9.1.2", printerDevice);
            pac4 += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.9.1.3", printerDevice);
            pac4 += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.9.1.4", printerDevice);
            pac4 += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.9.1.5", printerDevice);
            pac4 += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.9.1.6", printerDevice);
            pac4 += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.9.1.7", printerDevice);
            pac4 += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.9.1.8", printerDevice);

            counter7.Color = pac3 - pac4;

            // Mono is (pac1 - pac3) - (pac2 - pac4), which always equals Total minus Color. With
            // the numbers above it is 300 - 25 = 275 = 460 - 185.
            int Mono1 = pac1 - pac3;
            int Mono2 = pac2 - pac4;

            counter7.Mono = Mono1 - Mono2;

            Statistic.AddCounter(printerDevice, counter7);

            Counter pacEsp = new Counter(CounterType.SpecialPagePaper);
            // Special paper reuses the sums already read instead of querying again. With the
            // numbers above, it reports Total 40, Color 15 and Mono 25.
            pacEsp.Total = pac2;
            pacEsp.Color = pac4;
            pacEsp.Mono = pacEsp.Total - pacEsp.Color;
            Statistic.AddCounter(printerDevice, pacEsp);

            // Each source and destination counter reads one row of column 4 as total and the same
            // row of column 5 as color. Rows 1 to 7 were already included in pac1 and pac3, so
            // they are queried a second time here.
            Counter SourceTray_1 = new Counter(CounterType.SourceTray_1);
            SourceTray_1.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.1", printerDevice);
            SourceTray_1.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.5.1.1", printerDevice);
            SourceTray_1.Mono = SourceTray_1.Total - SourceTray_1.Color;
            Statistic.AddCounter(printerDevice, SourceTray_1);

            Counter SourceTray_2 = new Counter(CounterType.SourceTray_2);
            SourceTray_2.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.2", printerDevice);
            SourceTray_2.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.5.1.2", printerDevice);
            SourceTray_2.Mono = SourceTray_2.Total - SourceTray_2.Color;
            Statistic.AddCounter(printerDevice, SourceTray_2);

            Counter SourceTray_3 = new Counter(CounterType.SourceTray_3);
            SourceTray_3.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.3", printerDevice);
            SourceTray_3.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.5.1.3", printerDevice);
            SourceTray_3.Mono = SourceTray_3.Total - SourceTray_3.Color;
            Statistic.AddCounter(printerDevice, SourceTray_3);

            Counter SourceManual = new Counter(CounterType.SourceManual);
            SourceManual.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.4", printerDevice);
            SourceManual.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.5.1.4", printerDevice);
            SourceManual.Mono = SourceManual.Total - SourceManual.Color;
            Statistic.AddCounter(printerDevice, SourceManual);

            Counter SourceInManual = new Counter(CounterType.SourceInManual);
            SourceInManual.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.5", printerDevice);
            SourceInManual.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.5.1.5", printerDevice);
            SourceInManual.Mono = SourceInManual.Total - SourceInManual.Color;
            Statistic.AddCounter(printerDevice, SourceInManual);

            Counter SourceTray_4 = new Counter(CounterType.SourceTray_4);
            SourceTray_4.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.6", printerDevice);
            SourceTray_4.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.5.1.6", printerDevice);
            SourceTray_4.Mono = SourceTray_4.Total - SourceTray_4.Color;
            Statistic.AddCounter(printerDevice, SourceTray_4);

            Counter SourceMaskTray = new Counter(CounterType.SourceMaskTray);
            SourceMaskTray.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.7", printerDevice);
            SourceMaskTray.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.5.1.7", printerDevice);
            SourceMaskTray.Mono = SourceMaskTray.Total - SourceMaskTray.Color;
            Statistic.AddCounter(printerDevice, SourceMaskTray);

            Counter SourceTray_5 = new Counter(CounterType.SourceTray_5);
            // The row numbers skip from here: rows 10 to 16, 18 and 21 to 27 are read, row 8
            // appears only inside the frame sums, and rows 9, 17, 19 and 20 are not read at all.
            SourceTray_5.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.10", printerDevice);
            SourceTray_5.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.5.1.10", printerDevice);
            SourceTray_5.Mono = SourceTray_5.Total - SourceTray_5.Color;
            Statistic.AddCounter(printerDevice, SourceTray_5);

            Counter SourceTray_6 = new Counter(CounterType.SourceTray_6);
            SourceTray_6.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.11", printerDevice);
            SourceTray_6.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.5.1.11", printerDevice);
            SourceTray_6.Mono = SourceTray_6.Total - SourceTray_6.Color;
            Statistic.AddCounter(printerDevice, SourceTray_6);

            Counter SourceTray_7 = new Counter(CounterType.SourceTray_7);
            SourceTray_7.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.12", printerDevice);
            SourceTray_7.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.5.1.12", printerDevice);
            SourceTray_7.Mono = SourceTray_7.Total - SourceTray_7.Color;
            Statistic.AddCounter(printerDevice, SourceTray_7);

            Counter SourceTray_8 = new Counter(CounterType.SourceTray_8);
            SourceTray_8.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.13", printerDevice);
            SourceTray_8.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.5.1.13", printerDevice);
            SourceTray_8.Mono = SourceTray_8.Total - SourceTray_8.Color;
            Statistic.AddCounter(printerDevice, SourceTray_8);

            Counter SourceAdfFrontSideSensor = new Counter(CounterType.SourceAdfFrontSideSensor);
            SourceAdfFrontSideSensor.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.14", printerDevice);
            SourceAdfFrontSideSensor.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.5.1.14", printerDevice);
            SourceAdfFrontSideSensor.Mono = SourceAdfFrontSideSensor.Total - SourceAdfFrontSideSensor.Color;
            Statistic.AddCounter(printerDevice, SourceAdfFrontSideSensor);

            Counter SourceAdfBackSideSensor = new Counter(CounterType.SourceAdfBackSideSensor);
            SourceAdfBackSideSensor.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.15", printerDevice);
            SourceAdfBackSideSensor.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.5.1.15", printerDevice);
            SourceAdfBackSideSensor.Mono = SourceAdfBackSideSensor.Total - SourceAdfBackSideSensor.Color;
            Statistic.AddCounter(printerDevice, SourceAdfBackSideSensor);

            Counter SourceAdfFrontSideRegister = new Counter(CounterType.SourceAdfFrontSideRegister);
            SourceAdfFrontSideRegister.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.16", printerDevice);
            SourceAdfFrontSideRegister.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.5.1.16", printerDevice);
            SourceAdfFrontSideRegister.Mono = SourceAdfFrontSideRegister.Total - SourceAdfFrontSideRegister.Color;
            Statistic.AddCounter(printerDevice, SourceAdfFrontSideRegister);

            Counter SourceAutomaticDuplex = new Counter(CounterType.SourceAutomaticDuplex);
            SourceAutomaticDuplex.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.18", printerDevice);
            SourceAutomaticDuplex.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.5.1.18", printerDevice);
            SourceAutomaticDuplex.Mono = SourceAutomaticDuplex.Total - SourceAutomaticDuplex.Color;
            Statistic.AddCounter(printerDevice, SourceAutomaticDuplex);

            Counter DestinationAdfBackSide = new Counter(CounterType.DestinationAdfBackSide);
            // Destination counters use the same two columns and the same total-minus-color rule as
            // the sources, continuing at row 21.
            DestinationAdfBackSide.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.21", printerDevice);
            DestinationAdfBackSide.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.5.1.21", printerDevice);
            DestinationAdfBackSide.Mono = DestinationAdfBackSide.Total - DestinationAdfBackSide.Color;
            Statistic.AddCounter(printerDevice, DestinationAdfBackSide);

            Counter DestinationJobSeparatorTray_1 = new Counter(CounterType.DestinationJobSeparatorTray_1);
            DestinationJobSeparatorTray_1.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.22", printerDevice);
            DestinationJobSeparatorTray_1.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.5.1.22", printerDevice);
            DestinationJobSeparatorTray_1.Mono = DestinationJobSeparatorTray_1.Total - DestinationJobSeparatorTray_1.Color;
            Statistic.AddCounter(printerDevice, DestinationJobSeparatorTray_1);

            Counter DestinationJobSeparatorTray_2 = new Counter(CounterType.DestinationJobSeparatorTray_2);
            DestinationJobSeparatorTray_2.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.23", printerDevice);
            DestinationJobSeparatorTray_2.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.5.1.23", printerDevice);
            DestinationJobSeparatorTray_2.Mono = DestinationJobSeparatorTray_2.Total - DestinationJobSeparatorTray_2.Color;
            Statistic.AddCounter(printerDevice, DestinationJobSeparatorTray_2);

            Counter DestinationFrontOptionalTray = new Counter(CounterType.DestinationFrontOptionalTray);
            DestinationFrontOptionalTray.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.24", printerDevice);
            DestinationFrontOptionalTray.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.5.1.24", printerDevice);
            DestinationFrontOptionalTray.Mono = DestinationFrontOptionalTray.Total - DestinationFrontOptionalTray.Color;
            Statistic.AddCounter(printerDevice, DestinationFrontOptionalTray);

            Counter DestinationFinisher_1 = new Counter(CounterType.DestinationFinisher_1);
            DestinationFinisher_1.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.25", printerDevice);
            DestinationFinisher_1.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.5.1.25", printerDevice);
            DestinationFinisher_1.Mono = DestinationFinisher_1.Total - DestinationFinisher_1.Color;
            Statistic.AddCounter(printerDevice, DestinationFinisher_1);

            Counter DestinationFinisher_2 = new Counter(CounterType.DestinationFinisher_2);
            DestinationFinisher_2.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.26", printerDevice);
            DestinationFinisher_2.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.5.1.26", printerDevice);
            DestinationFinisher_2.Mono = DestinationFinisher_2.Total - DestinationFinisher_2.Color;
            Statistic.AddCounter(printerDevice, DestinationFinisher_2);

            Counter DestinationFaxOutputTray = new Counter(CounterType.DestinationFaxOutputTray);
            // Like every value in this method, row 27 is taken from GetResponseInt32 without a
            // local try/catch. An exception from that helper would end the method with only the
            // earlier counters added.
            DestinationFaxOutputTray.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.27", printerDevice);
            DestinationFaxOutputTray.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.5.1.27", printerDevice);
            DestinationFaxOutputTray.Mono = DestinationFaxOutputTray.Total - DestinationFaxOutputTray.Color;
            Statistic.AddCounter(printerDevice, DestinationFaxOutputTray);

        }

    }
}
