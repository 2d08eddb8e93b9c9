/*
 * Gathers usage counters and supply details for one printer, combining an XML product-usage
 * document fetched once in the constructor with SNMP queries made through SnmpHelper.
 * LoadCountersList reads the cached _xmlDoc, so its figures come from the moment of construction.
 * LoadSuppliesList works in ordered passes over Printer.SuppliesList. It first discovers supplies
 * by walking description rows, then fills colorant, capacity, level, type and unit, rescales some
 * units, derives a part number, computes status and attaches serial numbers. Every later pass
 * treats list position p as SNMP row p + 1, so the order set by the first pass must not change.
 */
using System;
using System.Xml;
using JalvaTec.Core.Net.Protocols.SNMP.SnmpV3;
using System.Web;
using dalvaLin.Monitor.Business;
using System.Text.RegularExpressions;
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business.Supplies;
using System.Globalization;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Helpers;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    /// <summary>
    /// Printer, OidGeneral, OidDescriptionInitial and HexToString are inherited members used here;
    /// the two Load methods override base behaviour.
    /// </summary>
    public class HPOfficeJetProX551dw : HPStatistics
    {
        /// <summary>
        /// Snapshot of the product-usage XML taken in the constructor; a new instance is needed to
        /// see fresher counters.
        /// </summary>
        private XmlDocument _xmlDoc;

        public HPOfficeJetProX551dw(PrinterDevice printerDevice)
        {
            // Printer must be assigned first, because both the debug log and the XML helper read
            // its properties.
            this.Printer = printerDevice;
            AgentSDK.Log.Debug("Reading => " + this.Printer.Manufacturer + ", " + this.Printer.Model + ", " + this.Printer.IpAddressResolved);
            _xmlDoc = new HPXmlHelper(this.Printer).GetProductUsageDyn();
        }

        public override void LoadCountersList()
        {
            // Both managers share the document's NameTable: nsmgr3 resolves the pudyn prefix used
            // to find subunit nodes, and nsmgr4 resolves the dd prefix used for their children. A
            // query whose prefix is missing from its manager throws an XPathException.
            XmlNamespaceManager nsmgr3 = new XmlNamespaceManager(_xmlDoc.NameTable);
            nsmgr3.AddNamespace("pudyn", "http://www.hp.com/schemas/imaging/con/ledm/productusagedyn/2007/12/11");

            XmlNamespaceManager nsmgr4 = new XmlNamespaceManager(_xmlDoc.NameTable);
            nsmgr4.AddNamespace("dd", "http://www.hp.com/schemas/imaging/con/dictionaries/1.0/");

            Counter c;

            // The lifetime page count comes from SNMP, not from the XML, and is recorded even when
            // the query returns zero.
            c = new Counter(CounterType.TotalPagesPrinted);
            c.Total = SnmpHelper.GetResponseInt32(OidGeneral, this.Printer);
            Statistic.AddCounter(this.Printer, c);

            // Three counters are added for each PrinterSubunit element. With no such element, only
            // the SNMP page counter is recorded; with several, the same counter types are added
            // once per subunit.
            foreach (XmlNode node in _xmlDoc.SelectNodes("/pudyn:ProductUsageDyn/pudyn:PrinterSubunit", nsmgr3))
            {
                c = new Counter(CounterType.PrimaryPhysicalSheetsProcessed);
                // A4-equivalent figures are parsed as doubles with the invariant culture, so a '.'
                // decimal separator works under any locale, and the int cast then truncates
                // (1234.9 becomes 1234). Every queried element must exist, because InnerText on a
                // missing node throws and ends the method.
                c.Total = (int)(Convert.ToDouble(node.SelectSingleNode("dd:A4EquivalentImpressions/dd:TotalImpressions", nsmgr4).InnerText, CultureInfo.InvariantCulture));
                c.Mono = (int)(Convert.ToDouble(node.SelectSingleNode("dd:A4EquivalentImpressions/dd:MonochromeImpressions", nsmgr4).InnerText, CultureInfo.InvariantCulture));
                c.Color = (int)(Convert.ToDouble(node.SelectSingleNode("dd:A4EquivalentImpressions/dd:ColorImpressions", nsmgr4).InnerText, CultureInfo.InvariantCulture));
                Statistic.AddCounter(this.Printer, c);

                c = new Counter(CounterType.TotalSheetsProcessed);
                // Raw impression counts go through Convert.ToInt32, so a fractional value here
                // throws. Total is derived rather than read: 800 mono and 200 color give 1000.
                c.Mono = Convert.ToInt32(node.SelectSingleNode("dd:MonochromeImpressions", nsmgr4).InnerText);
                c.Color = Convert.ToInt32(node.SelectSingleNode("dd:ColorImpressions", nsmgr4).InnerText);
                c.Total = c.Color + c.Mono;
                Statistic.AddCounter(this.Printer, c);

                c = new Counter(CounterType.DuplexSheets);
                c.Total = Convert.ToInt32(node.SelectSingleNode("dd:DuplexSheets", nsmgr4).InnerText);
                Statistic.AddCounter(this.Printer, c);
            }
        }

        public override void LoadSuppliesList()
        {
            // Supply rows are numbered from 1. Each found description is added in order until a
            // query throws or returns an empty description, which ends discovery and keeps the
            // supplies found so far.
            int i = 1;
            while (true)
            {
                Supply supply = new Supply();

                try
                {
                    // The response may be a plain string or an OctetString, which HexToString
                    // converts; any other type leaves Description at the new Supply's default.
                    object item = SnmpHelper.GetResponse(HPStatistics.OidDescriptionInitial + i.ToString(), this.Printer);
                    if (item is string)
                    {
                        supply.Description = item.ToString();
                        // Every '?' and '‡' becomes 'ç' and every 'Æ' becomes 'ã', so a genuine
                        // question mark in a description is replaced too.
                        supply.Description = supply.Description.Replace("?", "ç").Replace("‡", "ç").Replace("Æ", "ã");
                    }
                    else
                    {
                        if (item is OctetString)
                        {
                            if ((item as OctetString) != null)
                            {
                                supply.Description = HexToString(item);
                            }
                            supply.Description = supply.Description.Replace("?", "ç").Replace("‡", "ç").Replace("Æ", "ã");
                        }
                    }
                }
                catch
                {
                    break;
                }

                if (supply.Description.Length == 0)
                {
                    break;
                }

                // The later passes read Printer.SuppliesList rather than a local list, so supplies
                // reach them only through this call.
                Statistic.AddSupply(this.Printer, supply);
                i++;
            }

            // List entry p is queried as SNMP row p + 1. ClientControlID only stores the OID text
            // for that row and issues no query.
            string OidColorantIndex = ".1.3.6.1.2.1.43.11.1.1.3.1.";
            for (int p = 0; p < this.Printer.SuppliesList.Count; p++)
            {
                Supply supply = this.Printer.SuppliesList[p];
                supply.ColorantIndex = SnmpHelper.GetResponseInt32(OidColorantIndex + Convert.ToString(p + 1), this.Printer);
                supply.ClientControlID = "1.3.6.1.2.1.43.11.1.1.6.1." + Convert.ToString(p + 1);
            }

            string OidColorantValue = ".1.3.6.1.2.1.43.12.1.1.4.1.";
            for (int p = 0; p < this.Printer.SuppliesList.Count; p++)
            {
                Supply supply = this.Printer.SuppliesList[p];
                // With index 0, no colorant row is queried and the colour is guessed from keywords
                // in the description.
                if (supply.ColorantIndex == 0)
                {
                    // Keywords are checked in a fixed order (black, cyan, magenta, yellow), so a
                    // description naming two colours takes the first: 'Black and Cyan' becomes
                    // black. Text with none of the keywords becomes NoApply.
                    if (supply.Description.ToLower().IndexOf("black") > -1 || supply.Description.ToLower().Contains("negro") || supply.Description.ToLower().Contains("preto"))
                    { supply.ColorantValue = "black"; }
                    else if (supply.Description.ToLower().IndexOf("cyan") > -1 || supply.Description.ToLower().Contains("ciano"))
                    { supply.ColorantValue = "cyan"; }
                    else if (supply.Description.ToLower().IndexOf("magenta") > -1)
                    { supply.ColorantValue = "magenta"; }
                    else if (supply.Description.ToLower().IndexOf("yellow") > -1 || supply.Description.ToLower().Contains("amarillo") || supply.Description.ToLower().Contains("amarelo"))
                    { supply.ColorantValue = "yellow"; }
                    else
                    { supply.ColorantValue = "NoApply"; }
                }
                else
                {
                    try
                    {
                        // The colorant row is picked by the supply's ColorantIndex, not its list
                        // position, and its trimmed text is normalised with the same keyword
                        // order.
                        supply.ColorantValue = SnmpHelper.GetResponse(OidColorantValue + supply.ColorantIndex.ToString(), this.Printer).ToString().Trim();
                        if (supply.ColorantValue.ToLower().IndexOf("black") > -1 || supply.ColorantValue.ToLower().Contains("negro") || supply.ColorantValue.ToLower().Contains("preto"))
                        { supply.ColorantValue = "black"; continue; }
                        else if (supply.ColorantValue.ToLower().IndexOf("cyan") > -1 || supply.ColorantValue.ToLower().Contains("ciano"))
                        { supply.ColorantValue = "cyan"; continue; }
                        else if (supply.ColorantValue.ToLower().IndexOf("magenta") > -1)
                        { supply.ColorantValue = "magenta"; continue; }
                        else if (supply.ColorantValue.ToLower().IndexOf("yellow") > -1 || supply.ColorantValue.ToLower().Contains("amarillo") || supply.ColorantValue.ToLower().Contains("amarelo"))
                        { supply.ColorantValue = "yellow"; continue; }
                        else
                        { supply.ColorantValue = "NoApply"; continue; }
                    }
                    catch (Exception Ex)
                    {
                        // A failed colorant query falls back to NoApply instead of ending the
                        // pass.
                        supply.ColorantValue = "NoApply";
                    }
                }
            }

            // Raw capacity and level are read per row in the next loop; the steps that follow then
            // rescale or replace them.
            string OidCapacity = ".1.3.6.1.2.1.43.11.1.1.8.1.";
            string OidLevel = ".1.3.6.1.2.1.43.11.1.1.9.1.";
            string OidType = ".1.3.6.1.2.1.43.11.1.1.5.1.";
            string OidUnit = ".1.3.6.1.2.1.43.11.1.1.7.1.";

            for (int p = 0; p < this.Printer.SuppliesList.Count; p++)
            {
                Supply supply = this.Printer.SuppliesList[p];
                supply.MaxCapacity = SnmpHelper.GetResponseInt32(OidCapacity + Convert.ToString(p + 1), this.Printer);
                // The returned integer is cast straight to SupplyType without a range check.
                supply.Type = (SupplyType)SnmpHelper.GetResponseInt32(OidType + Convert.ToString(p + 1), this.Printer);
                supply.Level = SnmpHelper.GetResponseInt32(OidLevel + Convert.ToString(p + 1), this.Printer);
                supply.Unit = SnmpHelper.GetResponseInt32(OidUnit + Convert.ToString(p + 1), this.Printer);
            }

            foreach (Supply supply in this.Printer.SuppliesList)
            {
                // Unit 13 values are multiplied by 2.5, and Convert.ToInt32 rounds to the nearest
                // integer with ties to even: a capacity of 400 becomes 1000, and 1001 becomes 2502
                // (from 2502.5).
                if (supply.Unit == 13)
                {
                    try
                    {
                        double maxCapacity = Convert.ToDouble(supply.MaxCapacity) * 2.5;
                        supply.MaxCapacity = Convert.ToInt32(maxCapacity);
                    }
                    catch
                    {
                        supply.MaxCapacity = -2; // Unable to read indicated capacity
                    }

                    try
                    {
                        double level = Convert.ToDouble(supply.Level) * 2.5;
                        supply.Level = Convert.ToInt32(level);
                    }
                    catch
                    {
                        supply.Level = -2; // Unable to read indicated level remaining
                    }
                }
                else if (supply.Unit == 18)
                {
                    // Unit 18 values are divided by 2612.464 and rounded: 2612464 becomes 1000,
                    // and a raw value of 1306 becomes 0.
                    double data = Convert.ToDouble(supply.MaxCapacity) / 2612.464;
                    supply.MaxCapacity = Convert.ToInt32(data);

                    data = Convert.ToDouble(supply.Level) / 2612.464;
                    supply.Level = Convert.ToInt32(data);
                }
                else if (supply.Unit == 19)
                {
                    supply.MaxCapacity = -2; // Max capacity value is informed are in percentage
                }

                try
                {
                    // The candidate part number is the last space-separated word. A description
                    // with no space gives index -1, Substring then throws, and the catch leaves
                    // the part number empty.
                    int index = supply.Description.LastIndexOf(" ");
                    int count = supply.Description.Length - index;
                    string item = supply.Description.Substring(index, count).Trim();
                    // IsMatch finds the pattern anywhere in the word, so the length check is what
                    // rejects longer words such as 'CE2555XX'. An accepted word is six characters:
                    // two non-space characters, three digits and one more non-space, as in
                    // 'CE255X'.
                    System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(@"\S\S\d\d\d\S");
                    if (regex.IsMatch(item) == true && item.Length == 6)
                    {
                        supply.PartNumber = item;
                    }
                    else
                    {
                        supply.PartNumber = string.Empty;
                    }
                }
                catch
                {
                    supply.PartNumber = string.Empty;
                }

                if (supply.PartNumber.Length > 0)
                {
                    // Known part numbers, compared in lower case, replace the MaxCapacity derived
                    // above; unknown ones keep it.
                    switch (supply.PartNumber.ToLower())
                    {
                        case "c4127x":
                            supply.MaxCapacity = 10000;
                            break;
                        case "q1338a":
                            supply.MaxCapacity = 12000;
                            break;
                        case "c8061x":
                            supply.MaxCapacity = 10000;
                            break;
                        case "c8061a":
                            supply.MaxCapacity = 6000;
                            break;
                        case "c7115a":
                            supply.MaxCapacity = 2500;
                            break;
                        case "q2612a":
                            supply.MaxCapacity = 2000;
                            break;
                        case "c4092a":
                            supply.MaxCapacity = 2500;
                            break;
                        case "q2624a":
                            supply.MaxCapacity = 2500;
                            break;
                        case "q5949a":
                            supply.MaxCapacity = 2500;
                            break;
                        case "c7115x":
                            supply.MaxCapacity = 3500;
                            break;
                        case "q2613a":
                            supply.MaxCapacity = 2500;
                            break;
                        case "q2613x":
                            supply.MaxCapacity = 4000;
                            break;
                        case "q5949x":
                            supply.MaxCapacity = 6000;
                            break;
                        case "q7553a":
                            supply.MaxCapacity = 3000;
                            break;
                        case "q7553x":
                            supply.MaxCapacity = 7000;
                            break;
                        case "c4096a":
                            supply.MaxCapacity = 5000;
                            break;
                        case "q2610a":
                            supply.MaxCapacity = 6000;
                            break;
                        case "q6511a":
                            supply.MaxCapacity = 6000;
                            break;
                        case "q6511x":
                            supply.MaxCapacity = 12000;
                            break;
                        case "q7551a":
                            supply.MaxCapacity = 6500;
                            break;
                        case "q7551x":
                            supply.MaxCapacity = 13000;
                            break;
                        case "c3906a":
                            supply.MaxCapacity = 2500;
                            break;
                        case "ce255a":
                            supply.MaxCapacity = 6000;
                            break;
                        case "ce255x":
                            supply.MaxCapacity = 12000;
                            break;
                        case "cc530a":
                            supply.MaxCapacity = 3500;
                            break;
                        case "cc531a":
                            supply.MaxCapacity = 2800;
                            break;
                        case "cc532a":
                            supply.MaxCapacity = 2800;
                            break;
                        case "cc533a":
                            supply.MaxCapacity = 2800;
                            break;
                        case "ce505a":
                            supply.MaxCapacity = 2300;
                            break;
                        case "ce505x":
                            supply.MaxCapacity = 6500;
                            break;
                    }
                }

                if (supply.Unit == 19) // Calc Max Capacity from Unit informed in percent
                {
                    // For this unit, the level read from the device is used directly as the
                    // remaining status.
                    supply.StatusRemain = supply.Level;
                }
                else
                {
                    // Runs after every MaxCapacity adjustment above, so it sees the rescaled or
                    // table value.
                    supply.CalcStatusSupply();
                }
            }

            // After status is computed, each supply gets a serial number from its 1-based row and
            // has MaxCapacity set to -2. The capacity values above therefore only affect the
            // status calculation.
            for (int s = 0; s < this.Printer.SuppliesList.Count; s++)
            {
                this.Printer.SuppliesList[s].SerialNumber = GetSerialNumberFromSupply(s + 1);
                this.Printer.SuppliesList[s].MaxCapacity = -2;
            }
        }

        #region Supply Serial Number
        /// <summary>
        /// Returns the serial text for a 1-based supply row with its first two characters removed.
        /// A failed query, a null response or a response shorter than two characters yields an
        /// empty string.
        /// </summary>
        private string GetSerialNumberFromSupply(int supplyID)
        {
            try
            {
                return SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.10.1.1.3." + supplyID.ToString() + ".0", this.Printer).ToString().Substring(2);
            }
            catch
            {
                return string.Empty;
            }
        }
        #endregion
    }
}
