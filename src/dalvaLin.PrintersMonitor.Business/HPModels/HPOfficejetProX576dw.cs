/*
 * Gathers usage counters and supply details for one printer from an XML product-usage document,
 * fetched once in the constructor, and from SNMP queries made through SnmpHelper. LoadCountersList
 * reads the cached _xmlDoc and records most counters only when their total is positive, finishing
 * with a color page count read over SNMP. LoadSuppliesList makes ordered passes over
 * Printer.SuppliesList, treating list position p as SNMP row p + 1. It discovers supplies, then
 * fills colorant, raw capacity, level, type and unit, a part number, a status and serial numbers.
 * No unit rescaling takes place, and every MaxCapacity ends as -2.
 */
using System;
using System.Xml;
using JalvaTec.Core.Net.Protocols.SNMP.SnmpV3;
using System.Web;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Supplies;
using System.Globalization;
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Helpers;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    public class HPOfficejetProX576dw : HPStatistics
    {
        /// <summary>
        /// Snapshot of the product-usage XML taken in the constructor; counters loaded later
        /// reflect that moment.
        /// </summary>
        private XmlDocument _xmlDoc;

        public HPOfficejetProX576dw(PrinterDevice printerDevice)
        {
            // Printer must be assigned before the log line and the XML helper, both of which read
            // its properties.
            this.Printer = printerDevice;
            AgentSDK.Log.Debug("Reading => " + this.Printer.Manufacturer + ", " + this.Printer.Model + ", " + this.Printer.IpAddressResolved);
            _xmlDoc = new HPXmlHelper(this.Printer).GetProductUsageDyn();
        }

        public override void LoadSuppliesList()
        {
            int i = 1;
            while (true)
            {
                Supply supply = new Supply();

                try
                {
                    // Rows are numbered from 1. Each found description is added in order until a
                    // query throws or returns an empty description, which ends discovery and keeps
                    // what was found.
                    object item = SnmpHelper.GetResponse(HPStatistics.OidDescriptionInitial + i.ToString(), this.Printer);
                    if (item is string)
                    {
                        supply.Description = item.ToString();
                        // Every '?' and '‡' becomes 'ç' and every 'Æ' becomes 'ã', including any
                        // genuine question mark. A response that is neither string nor OctetString
                        // leaves the default Description.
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

                // The passes below read Printer.SuppliesList, so supplies reach them only through
                // this call.
                Statistic.AddSupply(this.Printer, supply);
                i++;
            }

            string OidColorantIndex = ".1.3.6.1.2.1.43.11.1.1.3.1.";
            for (int p = 0; p < this.Printer.SuppliesList.Count; p++)
            {
                Supply supply = this.Printer.SuppliesList[p];
                // List entry p is queried as SNMP row p + 1. ClientControlID only records that
                // row's OID text and issues no query.
                supply.ColorantIndex = SnmpHelper.GetResponseInt32(OidColorantIndex + Convert.ToString(p + 1), this.Printer);
                supply.ClientControlID = "1.3.6.1.2.1.43.11.1.1.6.1." + Convert.ToString(p + 1);
            }

            // COR 
            string OidColorantValue = ".1.3.6.1.2.1.43.12.1.1.4.1.";
            for (int p = 0; p < this.Printer.SuppliesList.Count; p++)
            {
                Supply supply = this.Printer.SuppliesList[p];
                // With index 0, no colorant row is queried and the colour is guessed from
                // description keywords.
                if (supply.ColorantIndex == 0)
                {
                    // Keywords are checked in a fixed order (black, cyan, magenta, yellow), so
                    // 'Black and Cyan' becomes black, and text with no keyword becomes NoApply.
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
                        // The colorant row is picked by ColorantIndex, not list position, and the
                        // text is then matched with the same keyword order.
                        supply.ColorantValue = SnmpHelper.GetResponse(OidColorantValue + supply.ColorantIndex.ToString(), this.Printer).ToString().Replace("ink", "");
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
                        // On failure only a warning is logged and the pass moves on; ColorantValue
                        // keeps whatever it held before.
                        AgentSDK.Log.Warning("Warning => " + this.Printer.Model + " Failed to capture Supply Colorant Value");
                    }
                }
            }

            // Raw values are read per row below; no unit conversion follows, so capacity and level
            // stay in the device's own units.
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
                try
                {
                    // The candidate is the last space-separated word. With no space, index is -1
                    // and Substring throws, leaving the part number empty.
                    int index = supply.Description.LastIndexOf(" ");
                    int count = supply.Description.Length - index;
                    string item = supply.Description.Substring(index, count).Trim();
                    // Only length is checked, so any six-character last word, such as 'Yellow'
                    // from 'Cartridge Yellow', is kept; it changes MaxCapacity only if it matches
                    // a case below.
                    if (item.Length == 6)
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
                    // Known part numbers, compared in lower case, replace the capacity read from
                    // the device; unknown ones keep it.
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
                    // Runs after the table override, so it sees the replaced capacity.
                    supply.CalcStatusSupply();
                }

                // Set only after the status calculation, so the capacities above influence nothing
                // but CalcStatusSupply.
                supply.MaxCapacity = -2; // This model always informs the value of units in percentage. 
            }

            // Serial numbers are read for rows 1, 2 and onward, stopping at the first empty
            // result. With four supplies and row 2 failing, rows 3 and 4 are never queried and
            // keep their existing SerialNumber.
            for (int s = 0; s < this.Printer.SuppliesList.Count; s++)
            {
                this.Printer.SuppliesList[s].SerialNumber = GetSerialNumberFromSupply(s + 1);
                if (this.Printer.SuppliesList[s].SerialNumber.Length == 0)
                {
                    break;
                }
            }
        }

        #region Supply Serial Number
        /// <summary>
        /// Returns the serial text for a 1-based row without its first two characters. A failed
        /// query, a null response or a response shorter than two characters gives an empty string.
        /// </summary>
        private string GetSerialNumberFromSupply(int supplyID)
        {
            try
            {
                return (SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.10.1.1.3." + supplyID.ToString() + ".0", this.Printer).ToString().Substring(2));
            }
            catch
            {
                return string.Empty;
            }
        }
        #endregion

        public override void LoadCountersList()
        {
            // Both managers share the document's NameTable: nsmgr3 supplies the pudyn prefix for
            // finding subunits, and nsmgr4 the dd prefix for their children.
            XmlNamespaceManager nsmgr3 = new XmlNamespaceManager(_xmlDoc.NameTable);
            nsmgr3.AddNamespace("pudyn", "http://www.hp.com/schemas/imaging/con/ledm/productusagedyn/2007/12/11");

            XmlNamespaceManager nsmgr4 = new XmlNamespaceManager(_xmlDoc.NameTable);
            nsmgr4.AddNamespace("dd", "http://www.hp.com/schemas/imaging/con/dictionaries/1.0/");

            Counter c;
            // The SNMP lifetime page count is recorded only when positive, so a zero result adds
            // nothing.
            c = new Counter(CounterType.TotalPagesPrinted);
            c.Total = SnmpHelper.GetResponseInt32(OidGeneral, this.Printer);
            if (c.Total > 0)
            {
                Statistic.AddCounter(this.Printer, c);
            }

            // Counters are added per PrinterSubunit element; with no such element, only the SNMP
            // counters can be recorded.
            foreach (XmlNode node in _xmlDoc.SelectNodes("/pudyn:ProductUsageDyn/pudyn:PrinterSubunit", nsmgr3))
            {
                c = new Counter(CounterType.TotalSheetsProcessed);
                // Parsed with Convert.ToInt32, so fractional text throws. Total is derived: 800
                // mono plus 200 color give 1000, and a total of 0 is skipped.
                c.Mono = Convert.ToInt32(node.SelectSingleNode("dd:MonochromeImpressions", nsmgr4).InnerText);
                c.Color = Convert.ToInt32(node.SelectSingleNode("dd:ColorImpressions", nsmgr4).InnerText);
                c.Total = c.Mono + c.Color;
                if (c.Total > 0)
                {
                    Statistic.AddCounter(this.Printer, c);
                }

                c = new Counter(CounterType.PrimaryPhysicalSheetsProcessed);
                // A4-equivalent values are parsed with the invariant culture and truncated by the
                // int cast, so 1234.9 becomes 1234. Each element must exist, or InnerText on the
                // missing node throws.
                c.Total = (int)(Convert.ToDouble(node.SelectSingleNode("dd:A4EquivalentImpressions/dd:TotalImpressions", nsmgr4).InnerText, CultureInfo.InvariantCulture));
                c.Mono = (int)(Convert.ToDouble(node.SelectSingleNode("dd:A4EquivalentImpressions/dd:MonochromeImpressions", nsmgr4).InnerText, CultureInfo.InvariantCulture));
                c.Color = (int)(Convert.ToDouble(node.SelectSingleNode("dd:A4EquivalentImpressions/dd:ColorImpressions", nsmgr4).InnerText, CultureInfo.InvariantCulture));
                if (c.Total > 0)
                {
                    Statistic.AddCounter(this.Printer, c);
                }

                // Duplex sheets are recorded even when the total is zero, unlike the two counters
                // above.
                c = new Counter(CounterType.DuplexSheets);
                c.Total = Convert.ToInt32(node.SelectSingleNode("dd:DuplexSheets", nsmgr4).InnerText);
                Statistic.AddCounter(this.Printer, c);
            }

            // Read once after all subunits from a separate SNMP OID and recorded regardless of its
            // value.
            c = new Counter(CounterType.ColorPagesPrinted);
            c.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.2.2.1.21.0", this.Printer);
            Statistic.AddCounter(this.Printer, c);
        }
    }
}
