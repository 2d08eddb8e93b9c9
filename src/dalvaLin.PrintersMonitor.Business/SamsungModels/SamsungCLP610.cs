/*
 * Reads the supplies of this model in stages that share printerDevice.SuppliesList. An SNMP walk
 * over the description OID adds one supply per index until a read fails or returns an empty
 * description. A per-supply pass then reads the colorant index and name, type, level and unit from
 * Printer MIB tables. It sets fixed capacities from the description text, fetches the supplies
 * status web page and scrapes part and serial numbers for the cyan, magenta, yellow and black
 * cartridges. The later stages address each supply by list position c as SNMP index c+1, so they
 * rely on the walk having added supplies in index order. Counters are left to the base loader.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.Events.HtmlHelpers;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using JalvaTec.Core.Net.Protocols.SNMP;
using JalvaTec.Core.Net.Protocols.SNMP.SnmpV3;
using FensaTra.SDK.Setup;
using System;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SamsungModels
{
    /// <summary>
    /// Same approach as the CLP350, with different cartridge text and capacities: 5500 for black,
    /// 5000 for the colours and 35000 for the transfer belt.
    /// </summary>
    public class SamsungCLP610 : SamsungStatistics
    {
        /// <summary>
        /// Built once in the constructor from the resolved IP address; the supplies pass requests
        /// this page again for every supply.
        /// </summary>
        private string _urlSuppliesStatus;
        public SamsungCLP610(PrinterDevice printerDevice)
        {
            base.printerDevice = printerDevice;
            _urlSuppliesStatus = "http://" + printerDevice.IpAddressResolved + "/Information/supplies_status.htm";
            AgentSDK.Log.Debug($"Reading => {printerDevice.Manufacturer}, {printerDevice.Model}, {printerDevice.IpAddressResolved}");
        }
        public override void LoadSuppliesList()
        {
            // The 1-based supply index is appended to this prefix, so supply 3 is read from the
            // prefix followed by "3".
            string OidSuppliesDescriptionInitial = OidDescriptionInitial;

            int i = 1;
            // Ends only through a break: an SNMP exception or an empty description. For example,
            // if indices 1 to 4 answer and index 5 comes back empty, four supplies are added and i
            // stops at 5.
            while (true)
            {
                Supply supply = new Supply();
                try
                {
                    // GetResponse returns an object; only string and OctetString results set the
                    // description, each followed by the same character replacements.
                    object response = SnmpHelper.GetResponse(OidSuppliesDescriptionInitial + i.ToString(), printerDevice);
                    if (response is string)
                    {
                        supply.Description = response.ToString();
                        // Maps "?" and "‡" to "ç" and "Æ" to "ã" in the description text, so any
                        // question mark in a description also becomes "ç".
                        supply.Description = supply.Description.Replace("?", "ç").Replace("‡", "ç").Replace("Æ", "ã");
                    }
                    else if (response is OctetString)
                    {
                        if (response as OctetString != null)
                            supply.Description = HexToString(response);
                        // OctetString responses are turned into text through HexToString before
                        // the replacements.
                        supply.Description = supply.Description.Replace("?", "ç").Replace("‡", "ç").Replace("Æ", "ã");
                    }
                }
                catch
                {
                    // A failed read ends the walk; supplies added at lower indices stay in the
                    // list.
                    break;
                }
                if (supply.Description.Length == 0)
                {
                    break;
                }
                Statistic.AddSupply(printerDevice, supply);
                i++;
            }

            #region UTILIZAR CALCULO DO TONER
            // Printer MIB colorant-index column of the supplies table for device 1; the supply's
            // 1-based index c+1 is appended.
            string vars = ".1.3.6.1.2.1.43.11.1.1.3.1.";
            // Everything from here to the end of the method runs inside this loop, once per
            // supply; the inner loops repeat the work for the same index c.
            for (int c = 0; c < printerDevice.SuppliesList.Count; c++)
            {
                printerDevice.SuppliesList[c].ColorantIndex = SnmpHelper.GetResponseInt32(vars + Convert.ToString(c + 1), printerDevice);


                // Colorant table rows are addressed by the ColorantIndex just read, not by c: a
                // supply with ColorantIndex 3 is looked up at this prefix plus "3".
                string varColorantValue = ".1.3.6.1.2.1.43.12.1.1.4.1.";
                for (int x = 0; x < printerDevice.SuppliesList.Count; x++)
                {
                    // A ColorantIndex of 0 gets "NoApply", which matches no case in the web-page
                    // switch below, so that supply's part and serial numbers are not touched
                    // there.
                    if (printerDevice.SuppliesList[c].ColorantIndex == 0)
                    {
                        printerDevice.SuppliesList[c].ColorantValue = "NoApply";
                    }
                    else
                    {
                        // The colorant is read as text, so the colour names matched below depend on that text.
                        object colorantResponse = SnmpHelper.GetResponse(varColorantValue + printerDevice.SuppliesList[c].ColorantIndex.ToString(), printerDevice);
                        printerDevice.SuppliesList[c].ColorantValue = colorantResponse is OctetString ? HexToString(colorantResponse) : Convert.ToString(colorantResponse);
                    }
                }


                //Pegar MaxCapacity das Descrições que possuem Black,Cyan.... já que não vem da impressora.
                string varSupplyType = ".1.3.6.1.2.1.43.11.1.1.5.1.";
                // Together with the type prefix above, these are the level (column 9) and unit
                // (column 7) columns of the Printer MIB supplies table, read by index c+1 like the
                // colorant index.
                string varSupplyLevel = ".1.3.6.1.2.1.43.11.1.1.9.1.";
                string varSupplyUnity = ".1.3.6.1.2.1.43.11.1.1.7.1.";
                // A supply that matches no description keeps whatever MaxCapacity it already had;
                // there is no SNMP fallback here.
                for (int y = 0; y < printerDevice.SuppliesList.Count; y++)
                {
                    // Matching lower-cases the description and stops at the first phrase found, so
                    // "Black Toner Cartridge" takes the first branch and never reaches the
                    // transfer belt test.
                    if (printerDevice.SuppliesList[c].Description.ToLower().IndexOf("black toner cartridge") > -1)
                    {
                        printerDevice.SuppliesList[c].MaxCapacity = 5500;
                    }
                    else if (printerDevice.SuppliesList[c].Description.ToLower().IndexOf("cyan toner cartridge") > -1)
                    {
                        printerDevice.SuppliesList[c].MaxCapacity = 5000;
                    }
                    else if (printerDevice.SuppliesList[c].Description.ToLower().IndexOf("magenta toner cartridge") > -1)
                    {
                        printerDevice.SuppliesList[c].MaxCapacity = 5000;
                    }
                    else if (printerDevice.SuppliesList[c].Description.ToLower().IndexOf("yellow toner cartridge") > -1)
                    {
                        printerDevice.SuppliesList[c].MaxCapacity = 5000;
                    }
                    else if (printerDevice.SuppliesList[c].Description.ToLower().IndexOf("transfer belt") > -1)
                    {
                        printerDevice.SuppliesList[c].MaxCapacity = 35000;
                    }
                    // Type is overwritten with the raw SNMP supply type cast to SupplyType; the
                    // cast keeps any integer, even one with no named enum member.
                    printerDevice.SuppliesList[c].Type = (SupplyType)SnmpHelper.GetResponseInt32(varSupplyType + Convert.ToString(c + 1), printerDevice);
                    printerDevice.SuppliesList[c].Level = SnmpHelper.GetResponseInt32(varSupplyLevel + Convert.ToString(c + 1), printerDevice);
                    printerDevice.SuppliesList[c].Unit = SnmpHelper.GetResponseInt32(varSupplyUnity + Convert.ToString(c + 1), printerDevice);


                    // Unit 19 is percent in the Printer MIB unit enumeration; for that unit
                    // CalcStatusSupply is not called, and for every other unit it is.
                    if (printerDevice.SuppliesList[c].Unit != 19)
                    {
                        printerDevice.SuppliesList[c].CalcStatusSupply();
                    }
                }
            #endregion





                // The supplies page is fetched again for each supply, and any fetch failure is
                // rethrown.
                string response2 = "";
                try
                {
                    HttpInspector inspector = new HttpInspector(_urlSuppliesStatus);
                    AgentSDK.Log.Debug($"{printerDevice.Model} ({printerDevice.IpAddressResolved}) using parser web supplies loader. Url: {inspector}");
                    // The page is kept as raw text and searched with IndexOf below, not parsed as
                    // HTML.
                    response2 = inspector.RequestHTML();
                }
                catch
                {
                    // Rethrowing ends LoadSuppliesList at once, so supplies after c get neither
                    // the SNMP values of this pass nor their web data.
                    throw;
                }

                #region FORMTATAR DADOS E GUARDAR NO OBJETO SUPPLY
                // Each pass works on supplies[c], not on supplies[z].
                for (int z = 0; z < printerDevice.SuppliesList.Count; z++)
                {
                    Supply supply = printerDevice.SuppliesList[c];
                    try
                    {
                        // Only cyan, magenta, yellow and black are scraped; any other text,
                        // including "NoApply", leaves PartNumber and SerialNumber as they were. An
                        // exception in a case is swallowed by the empty catch, so a value assigned
                        // before the failure stays set.
                        switch (supply.ColorantValue.ToLower())
                        {
                            case "cyan":
                                // Each lookup cuts the page from the label up to the next
                                // plainFont cell, strips line breaks, tabs and &nbsp;, and reads
                                // the value between the valueFont cell opening and the following
                                // </td>. For example, a cut of "Cyan Toner - Vendor ID<td
                                // class="valueFont">ABC-1</td>" gives "ABC-1".
                                int find1 = response2.IndexOf("Cyan Toner - Vendor ID"); //Vendor ID
                                int find2 = response2.IndexOf("<td class=\"plainFont\">", find1);
                                string search = response2.Substring(find1, find2 - find1).Replace("\r", "").Replace("\n", "").Replace("\t", "").Replace("&nbsp;", "");
                                find1 = search.IndexOf("<td class=\"valueFont\">");
                                find1 += "<td class=\"valueFont\">".Length;
                                // This IndexOf overload looks for </td> only within the 24
                                // characters after the value starts; if it is not there the result
                                // is -1 and Substring throws into the empty catch.
                                find2 = search.IndexOf("</td>", find1, 24);
                                string vendorId = search.Substring(find1, find2 - find1);
                                // Only the exact text "Unidenti" is blanked here; the yellow case
                                // instead blanks any value containing "unid" in any letter case.
                                if (vendorId == "Unidenti") vendorId = "";
                                supply.PartNumber = vendorId;

                                find1 = response2.IndexOf("Cyan Toner - Serial Number"); //VendorSN
                                find2 = response2.IndexOf("<td class=\"plainFont\">", find1);
                                string search2 = response2.Substring(find1, find2 - find1).Replace("\r", "").Replace("\n", "").Replace("\t", "").Replace("&nbsp;", "");
                                find1 = search2.IndexOf("<td class=\"valueFont\">");
                                find1 += "<td class=\"valueFont\">".Length;
                                find2 = search2.IndexOf("</td>", find1, 24);
                                string vendorSn = search2.Substring(find1, find2 - find1);
                                // The serial number is stored without the "Unidenti" check applied
                                // to the part number.
                                supply.SerialNumber = vendorSn;
                                break;
                            case "magenta":
                                find1 = response2.IndexOf("Magenta Toner - Vendor ID"); //Vendor ID
                                find2 = response2.IndexOf("<td class=\"plainFont\">", find1);
                                string search3 = response2.Substring(find1, find2 - find1).Replace("\r", "").Replace("\n", "").Replace("\t", "").Replace("&nbsp;", "");
                                find1 = search3.IndexOf("<td class=\"valueFont\">");
                                find1 += "<td class=\"valueFont\">".Length;
                                find2 = search3.IndexOf("</td>", find1, 24);
                                vendorId = search3.Substring(find1, find2 - find1);
                                if (vendorId == "Unidenti") vendorId = "";
                                supply.PartNumber = vendorId;

                                find1 = response2.IndexOf("Magenta Toner - Serial Number"); //VendorSN
                                find2 = response2.IndexOf("<td class=\"plainFont\">", find1);
                                string search4 = response2.Substring(find1, find2 - find1).Replace("\r", "").Replace("\n", "").Replace("\t", "").Replace("&nbsp;", "");
                                find1 = search4.IndexOf("<td class=\"valueFont\">");
                                find1 += "<td class=\"valueFont\">".Length;
                                find2 = search4.IndexOf("</td>", find1, 24);
                                vendorSn = search4.Substring(find1, find2 - find1);
                                supply.SerialNumber = vendorSn;
                                break;
                            case "yellow":
                                find1 = response2.IndexOf("Yellow Toner - Vendor ID"); //Vendor ID
                                find2 = response2.IndexOf("<td class=\"plainFont\">", find1);
                                string search5 = response2.Substring(find1, find2 - find1).Replace("\r", "").Replace("\n", "").Replace("\t", "").Replace("&nbsp;", "");
                                find1 = search5.IndexOf("<td class=\"valueFont\">");
                                find1 += "<td class=\"valueFont\">".Length;
                                find2 = search5.IndexOf("</td>", find1, 24);
                                vendorId = search5.Substring(find1, find2 - find1);
                                if (vendorId.ToLower().IndexOf("unid") > -1) vendorId = "";
                                supply.PartNumber = vendorId;

                                find1 = response2.IndexOf("Yellow Toner - Serial Number"); //VendorSN
                                // The yellow serial is cut at the next </tr> instead of the next
                                // plainFont cell, and its end is the last </td> in that cut, with
                                // no 24-character limit.
                                find2 = response2.IndexOf("</tr>", find1);
                                string search6 = response2.Substring(find1, find2 - find1).Replace("\r", "").Replace("\n", "").Replace("\t", "").Replace("&nbsp;", "");
                                find1 = search6.IndexOf("<td class=\"valueFont\">");
                                find1 += "<td class=\"valueFont\">".Length;
                                find2 = search6.LastIndexOf("</td>");
                                vendorSn = search6.Substring(find1, find2 - find1);
                                // Unlike the other colours, the yellow serial is blanked when it
                                // contains "unid" in any letter case.
                                if (vendorSn.ToLower().IndexOf("unid") > -1) vendorSn = "";
                                supply.SerialNumber = vendorSn;
                                break;

                            case "black":
                                find1 = response2.IndexOf("Black Toner - Vendor ID"); //Vendor ID
                                find2 = response2.IndexOf("<td class=\"plainFont\">", find1);
                                string search7 = response2.Substring(find1, find2 - find1).Replace("\r", "").Replace("\n", "").Replace("\t", "").Replace("&nbsp;", "");
                                find1 = search7.IndexOf("<td class=\"valueFont\">");
                                find1 += "<td class=\"valueFont\">".Length;
                                find2 = search7.IndexOf("</td>", find1, 24);
                                vendorId = search7.Substring(find1, find2 - find1);
                                if (vendorId == "Unidenti") vendorId = "";
                                supply.PartNumber = vendorId;

                                find1 = response2.IndexOf("Black Toner - Serial Number"); //VendorSN
                                find2 = response2.IndexOf("<td class=\"plainFont\">", find1);
                                string search8 = response2.Substring(find1, find2 - find1).Replace("\r", "").Replace("\n", "").Replace("\t", "").Replace("&nbsp;", "");
                                find1 = search8.IndexOf("<td class=\"valueFont\">");
                                find1 += "<td class=\"valueFont\">".Length;
                                find2 = search8.IndexOf("</td>", find1, 24);
                                vendorSn = search8.Substring(find1, find2 - find1);
                                supply.SerialNumber = vendorSn;
                                break;
                        }
                    }
                    catch
                    {

                    }
                }
                #endregion
            }

        }
        public override void LoadCountersList()
        {
            // Counters for this model come entirely from the base loader.
            base.LoadCountersList();
        }
    }
}
