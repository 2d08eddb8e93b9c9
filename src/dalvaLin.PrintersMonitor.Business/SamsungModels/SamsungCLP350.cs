/*
 * Builds the supply list for a Samsung color laser model from SNMP, then adds part and serial
 * numbers scraped from the printer's supplies status web page. LoadSuppliesList probes description
 * OIDs from row 1 upward until a query fails or returns an empty description. It then fills
 * colorant, capacity, type, level and unit for each entry, using the entry's list position plus
 * one as the SNMP row index. Next it downloads the status page and cuts each colorant's vendor ID
 * and serial number out of the HTML by string offsets. Counters are left to the base
 * implementation.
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
    public class SamsungCLP350 : SamsungStatistics
    {
        /// <summary>
        /// Built once in the constructor from the resolved IP address and read by LoadSuppliesList
        /// for the web request.
        /// </summary>
        private string _urlSuppliesStatus;
        public SamsungCLP350(PrinterDevice printerDevice)
        {
            base.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {printerDevice.Manufacturer}, {printerDevice.Model}, {printerDevice.IpAddressResolved}");
            _urlSuppliesStatus = "http://" + printerDevice.IpAddressResolved + "/Information/supplies_status.htm";
        }
        public override void LoadSuppliesList()
        {
            // Probing starts at row 1 and stops at the first row that throws or yields an empty
            // description; the base supply loader is not called here.
            string OidSuppliesDescriptionInitial = OidDescriptionInitial;

            int i = 1;
            while (true)
            {
                Supply supply = new Supply();
                try
                {
                    object response = SnmpHelper.GetResponse(OidSuppliesDescriptionInitial + i.ToString(), printerDevice);
                    // String and OctetString replies get the same character substitutions; octet
                    // replies are first turned into text by the inherited HexToString.
                    if (response is string)
                    {
                        supply.Description = response.ToString();
                        supply.Description = supply.Description.Replace("?", "ç").Replace("‡", "ç").Replace("Æ", "ã");
                    }
                    else if(response is OctetString)
                    {
                        if (response as OctetString != null)
                            supply.Description = HexToString(response);
                        supply.Description = supply.Description.Replace("?", "ç").Replace("‡", "ç").Replace("Æ", "ã");
                    }
                }
                catch
                {
                    break;
                }
                // A supply is added only after its description proves non-empty, so the row that
                // ends the loop is never stored.
                if (supply.Description.Length == 0)
                {
                    break;
                }
                Statistic.AddSupply(printerDevice, supply);
                i++;
            }

            #region UTILIZAR CALCULO DE TONER
            // Reads the Printer MIB colorant index for each supply row, addressed as c + 1, so
            // list order has to match the order supplies were added from row 1 above.
            string vars = ".1.3.6.1.2.1.43.11.1.1.3.1.";
            for (int c = 0; c < printerDevice.SuppliesList.Count; c++)
                printerDevice.SuppliesList[c].ColorantIndex = SnmpHelper.GetResponseInt32(vars + Convert.ToString(c + 1), printerDevice);

            vars = ".1.3.6.1.2.1.43.12.1.1.4.1.";
            for (int c = 0; c < printerDevice.SuppliesList.Count; c++)
            {
                {
                    // An index of 0 is treated as having no colorant row: the value becomes
                    // "NoApply", no SNMP call is made, and the web parsing below skips that
                    // supply.
                    if (printerDevice.SuppliesList[c].ColorantIndex == 0)
                    {
                        printerDevice.SuppliesList[c].ColorantValue = "NoApply";
                    }
                    else
                    {
                        printerDevice.SuppliesList[c].ColorantValue = SnmpHelper.GetResponse(vars + printerDevice.SuppliesList[c].ColorantIndex.ToString(), printerDevice).ToString();
                        // When the colorant row returns an empty name, the color is guessed from
                        // the description; only yellow, magenta and black are checked, so a cyan
                        // supply with an empty name stays empty and is skipped by the web parsing.
                        if (printerDevice.SuppliesList[c].ColorantValue == "")
                        {
                            if (printerDevice.SuppliesList[c].Description.ToLower().IndexOf("yellow") > -1)
                            {
                                printerDevice.SuppliesList[c].ColorantValue = "Yellow";
                            }
                            else if (printerDevice.SuppliesList[c].Description.ToLower().IndexOf("magenta") > -1)
                            {
                                printerDevice.SuppliesList[c].ColorantValue = "Magenta";
                            }
                            else if (printerDevice.SuppliesList[c].Description.ToLower().IndexOf("black") > -1)
                            {
                                printerDevice.SuppliesList[c].ColorantValue = "Black";
                            }
                        }
                    }
                }
            }


            //Pegar MaxCapacity das Descrições que possuem Black,Cyan.... já que não vem da impressora.
            string varMaxCapacity = ".1.3.6.1.2.1.43.11.1.1.8.1.";
            // Level, type and unit come from further columns of the same supplies table, indexed
            // by the same row c + 1 as the capacity.
            string varSupplyLevel = ".1.3.6.1.2.1.43.11.1.1.9.1.";
            string varSupplyType = ".1.3.6.1.2.1.43.11.1.1.5.1.";
            string varSupplyUnity = ".1.3.6.1.2.1.43.11.1.1.7.1.";
            for (int c = 0; c < printerDevice.SuppliesList.Count; c++)
            {
                // The fixed capacities (4000 for black, 2000 for each color) apply only when the
                // lowercased description contains the full "<color> color cartridge" phrase; any
                // other supply reads its capacity from SNMP.
                if (printerDevice.SuppliesList[c].Description.ToLower().IndexOf("black color cartridge") > -1)
                {
                    printerDevice.SuppliesList[c].MaxCapacity = 4000;
                }
                else if (printerDevice.SuppliesList[c].Description.ToLower().IndexOf("cyan color cartridge") > -1)
                {
                    printerDevice.SuppliesList[c].MaxCapacity = 2000;
                }
                else if (printerDevice.SuppliesList[c].Description.ToLower().IndexOf("magenta color cartridge") > -1)
                {
                    printerDevice.SuppliesList[c].MaxCapacity = 2000;
                }
                else if (printerDevice.SuppliesList[c].Description.ToLower().IndexOf("yellow color cartridge") > -1)
                {
                    printerDevice.SuppliesList[c].MaxCapacity = 2000;
                }
                else
                {
                    printerDevice.SuppliesList[c].MaxCapacity = SnmpHelper.GetResponseInt32(varMaxCapacity + Convert.ToString(c + 1), printerDevice);
                }
                // Type is overwritten with the raw SNMP integer cast to SupplyType, so the enum
                // values have to share the device's numeric codes.
                printerDevice.SuppliesList[c].Type = (SupplyType)SnmpHelper.GetResponseInt32(varSupplyType + Convert.ToString(c + 1), printerDevice);
                printerDevice.SuppliesList[c].Level = SnmpHelper.GetResponseInt32(varSupplyLevel + Convert.ToString(c + 1), printerDevice);
                printerDevice.SuppliesList[c].Unit = SnmpHelper.GetResponseInt32(varSupplyUnity + Convert.ToString(c + 1), printerDevice);

                // CalcStatusSupply is skipped for supplies whose unit code is 19 and runs for
                // every other unit.
                if(printerDevice.SuppliesList[c].Unit != 19)
                {
                    printerDevice.SuppliesList[c].CalcStatusSupply();
                }
            }
            #endregion

            string response2 = "";
            // The catch only rethrows, so a failed page request propagates out of LoadSuppliesList
            // after the SNMP supplies were already added to the device.
            try
            {
                HttpInspector inspector = new HttpInspector(_urlSuppliesStatus);
                AgentSDK.Log.Debug($"{printerDevice.Model} ({printerDevice.IpAddressResolved}) using parser web supplies loader. Url: {inspector}");
                response2 = inspector.RequestHTML();
            }
            catch
            {
                throw;
            }

            #region FORMTATAR DADOS E GUARDAR NO OBJETO SUPPLY
            // Each supply is matched by its lowercased colorant name; "NoApply" or an empty name
            // matches no case and keeps its SNMP data unchanged.
            for (int c = 0; c < printerDevice.SuppliesList.Count; c++)
            {
                Supply supply = printerDevice.SuppliesList[c];
                // Any parsing failure, such as a label missing from the page making IndexOf return
                // -1 and Substring throw, is swallowed per supply; a part number stored before the
                // serial-number step failed stays stored.
                try
                {
                    switch (supply.ColorantValue.ToLower())
                    {
                        case "cyan":
                            // Each field is located by its label and cut off at the next plainFont
                            // cell. Line breaks, tabs and &nbsp; are stripped, then the value is
                            // read from the first valueFont cell up to "</td>".
                            int find1 = response2.IndexOf("Cyan Toner - Vendor ID"); //Vendor ID
                            int find2 = response2.IndexOf("<td class=\"plainFont\">", find1);
                            string search = response2.Substring(find1, find2 - find1).Replace("\r", "").Replace("\n", "").Replace("\t", "").Replace("&nbsp;", "");
                            find1 = search.IndexOf("<td class=\"valueFont\">");
                            find1 += "<td class=\"valueFont\">".Length;
                            // The closing tag must lie within the 24 characters after the cell
                            // start, or Substring throws and the catch drops the field; e.g. "<td
                            // class=\"valueFont\">AB123</td>" yields "AB123".
                            find2 = search.IndexOf("</td>", find1, 24);
                            string vendorId = search.Substring(find1, find2 - find1);
                            // For cyan, any vendor ID containing "unid" in any case is blanked,
                            // while the other colors blank only the exact text "Unidenti"; serial
                            // numbers are stored as read for every color.
                            if (vendorId.ToLower().IndexOf("unid") > -1) vendorId = "";
                            supply.PartNumber = vendorId;

                            find1 = response2.IndexOf("Cyan Toner - Serial Number"); //VendorSN
                            find2 = response2.IndexOf("<td class=\"plainFont\">", find1);
                            string search2 = response2.Substring(find1, find2 - find1).Replace("\r", "").Replace("\n", "").Replace("\t", "").Replace("&nbsp;", "");
                            find1 = search2.IndexOf("<td class=\"valueFont\">");
                            find1 += "<td class=\"valueFont\">".Length;
                            find2 = search2.IndexOf("</td>", find1, 24);
                            string vendorSn = search2.Substring(find1, find2 - find1);
                            if (vendorSn.ToLower().IndexOf("unid") > -1) vendorSn = "";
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
                            if (vendorId == "Unidenti") vendorId = "";
                            supply.PartNumber = vendorId;

                            find1 = response2.IndexOf("Yellow Toner - Serial Number"); //VendorSN
                            // The yellow serial number is bounded by the row end "</tr>" instead
                            // of the next plainFont cell, and its value ends at the last "</td>"
                            // in that slice with no 24-character limit.
                            find2 = response2.IndexOf("</tr>", find1);
                            string search6 = response2.Substring(find1, find2 - find1).Replace("\r", "").Replace("\n", "").Replace("\t", "").Replace("&nbsp;", "");
                            find1 = search6.IndexOf("<td class=\"valueFont\">");
                            find1 += "<td class=\"valueFont\">".Length;
                            find2 = search6.LastIndexOf("</td>");
                            vendorSn = search6.Substring(find1, find2 - find1);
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
        public override void LoadCountersList()
        {
            // Counters need no model-specific handling here and are loaded entirely by the base
            // class.
            base.LoadCountersList();
        }
    }
}
