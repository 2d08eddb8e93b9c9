/*
 * Builds this model's supply list from the standard Printer MIB over SNMP, then fills toner part
 * and serial numbers by scraping the device's supplies status web page. LoadSuppliesList walks the
 * supply description table row by row, then reads colorant index, colorant name, capacity, type,
 * level and unit for each row, treating list position i as SNMP row i+1. The four colour
 * cartridges get fixed capacities chosen from their description text instead of the SNMP value.
 * Part and serial numbers are cut out of the HTML by locating each colour's label and the value
 * cell after it. Counters come unchanged from the base class.
 */
using System;
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.Events.HtmlHelpers;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SamsungModels
{
    public class SamsungCLX3160 : SamsungStatistics
    {
        /// <summary>
        /// Built once in the constructor from the resolved address with no port, so the page is
        /// requested on the default HTTP port.
        /// </summary>
        string _urlSuppliesStatus;
        public SamsungCLX3160(PrinterDevice printerDevice)
        {
            _printerDevice = printerDevice;
            _urlSuppliesStatus = "http://" + printerDevice.IpAddressResolved + "/Information/supplies_status.htm";
            AgentSDK.Log.Debug($"Reading => {_printerDevice.Manufacturer}, {_printerDevice.Model}, {_printerDevice.IpAddressResolved}");
        }

        public override void LoadSuppliesList()
        {
            //LoadSuppliesList
            string oidDescription = OidDescriptionInitial;
            // Rows are numbered from 1, and cont is appended to OidDescriptionInitial to form each
            // row's OID.
            int cont = 1;
            // The walk stops only when an SNMP query throws or a row returns an empty description,
            // so the supply count equals the number of rows read before that point.
            while (true)
            {
                Supply supply = new Supply();
                try
                {
                    object response = SnmpHelper.GetResponse(oidDescription + cont.ToString(), _printerDevice);
                    if (response is string)
                    {
                        // The Replace chain maps the characters ?, ‡ and Æ to ç, ç and ã, so any
                        // question mark in a description also becomes ç.
                        supply.Description = response.ToString();
                        supply.Description = supply.Description.Replace("?", "ç").Replace("‡","ç").Replace("Æ", "ã");
                    }
                    else if (response is JalvaTec.Core.Net.Protocols.SNMP.SnmpV3.OctetString)
                    {
                        if ((response as JalvaTec.Core.Net.Protocols.SNMP.SnmpV3.OctetString) != null)
                        {
                            // OctetString responses are converted with HexToString before the same
                            // character mapping is applied.
                            supply.Description = HexToString(response);
                        }
                        supply.Description = supply.Description.Replace("?", "ç").Replace("‡", "ç").Replace("Æ", "ã");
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

                // Supplies are appended in row order. The loops below rely on SuppliesList[i]
                // being SNMP row i+1, so entries already in the list before this walk would shift
                // that mapping.
                Statistic.AddSupply(_printerDevice, supply);
                cont = cont + 1;
            }

            string oidColorantIndex = ".1.3.6.1.2.1.43.11.1.1.3.1.";
            for (int i = 0; i < _printerDevice.SuppliesList.Count; i++)
            {
                // Each supply's colorant index comes from the marker supplies table at the same
                // row; a value of 0 is treated below as having no colorant.
                _printerDevice.SuppliesList[i].ColorantIndex = SnmpHelper.GetResponseInt32(oidColorantIndex + System.Convert.ToString(i + 1), _printerDevice);
            }

            string oidColorantValue = ".1.3.6.1.2.1.43.12.1.1.4.1.";
            for (int i = 0; i < _printerDevice.SuppliesList.Count; i++)
            {
                Supply supply = _printerDevice.SuppliesList[i];

                // Index 0 gets NoApply and skips the colorant lookup. In the web step, such a
                // supply falls to the default case and is left untouched.
                if (supply.ColorantIndex == 0)
                {
                    supply.ColorantValue = "NoApply";
                    continue;
                }
                else
                {
                    // Otherwise the colorant name is read from the colorant table at the row given
                    // by the index, not at the supply's own row; a supply with ColorantIndex 3
                    // reads row 3 of that table.
                    supply.ColorantValue = SnmpHelper.GetResponse(oidColorantValue + supply.ColorantIndex, _printerDevice).ToString();
                }
            }

            string oidMaxCapacity = ".1.3.6.1.2.1.43.11.1.1.8.1.";
            string oidLevel = ".1.3.6.1.2.1.43.11.1.1.9.1.";
            string oidType = ".1.3.6.1.2.1.43.11.1.1.5.1.";
            string oidUnit = ".1.3.6.1.2.1.43.11.1.1.7.1.";
            for (int i = 0; i < _printerDevice.SuppliesList.Count; i++)
            {
                // Capacity is chosen by a case-insensitive substring match on the description. A
                // black colour cartridge gets 2000, cyan, magenta and yellow cartridges get 1000,
                // and any other supply reads its capacity from SNMP row i+1.
                Supply supply = _printerDevice.SuppliesList[i];
                
                //Só atualiza os supplies sem tags de serial e part number (CLX-3160 DEVICE ISSUE) 
                if (supply.Description.ToLower().IndexOf("black color cartridge") > -1)
                {
                    supply.MaxCapacity = 2000; //clt-k409s
                }
                else if (supply.Description.ToLower().IndexOf("cyan color cartridge") > -1)
                {
                    supply.MaxCapacity = 1000; //clt-c409s
                }
                else if (supply.Description.ToLower().IndexOf("magenta color cartridge") > -1)
                {
                    supply.MaxCapacity = 1000; //clt-m409s
                }
                else if (supply.Description.ToLower().IndexOf("yellow color cartridge") > -1)
                {
                    supply.MaxCapacity = 1000; //clt-y409s
                }
                else
                {
                    supply.MaxCapacity = SnmpHelper.GetResponseInt32(oidMaxCapacity + System.Convert.ToString(i + 1), _printerDevice);
                }
                                
                // The raw SNMP integer is cast straight to SupplyType, so a value with no matching
                // enum member is still stored as that number.
                supply.Type = (SupplyType)(SnmpHelper.GetResponseInt32(oidType + System.Convert.ToString(i + 1), _printerDevice));
                supply.Level = SnmpHelper.GetResponseInt32(oidLevel + System.Convert.ToString(i + 1), _printerDevice);
                supply.Unit = SnmpHelper.GetResponseInt32(oidUnit + System.Convert.ToString(i + 1), _printerDevice);

                // Supplies whose unit reads 19 are left without CalcStatusSupply; every other
                // supply has it run after capacity, type, level and unit are set.
                if (supply.Unit != 19)
                {
                    supply.CalcStatusSupply();
                }
            }

            //Load Web Information
            string html = "";
            try
            {
                HttpInspector inspector = new HttpInspector(_urlSuppliesStatus);
                AgentSDK.Log.Debug($"{_printerDevice.Model} ({_printerDevice.IpAddressResolved}) using parser web supplies loader. Url: {inspector}");
                html = inspector.RequestHTML();
            }
            catch
            {
                // A failed page request propagates to the caller, but the SNMP data above has
                // already been written to the supplies.
                throw;
            }

            // Each supply is matched to the page by its lowercase colorant name; NoApply and any
            // other name hit the default case and are left unchanged.
            for (int i = 0; i < _printerDevice.SuppliesList.Count; i++)
            {
                Supply supply = _printerDevice.SuppliesList[i];

                // An ArgumentOutOfRangeException from a missing label or cell, including IndexOf
                // being given -1 as its start, is contained per supply, so one colour's failure
                // does not stop the others.
                try
                {
                switch (supply.ColorantValue.ToLower())
                {
                    case "cyan":
                        // Takes the text from the label to the next plainFont cell, strips
                        // whitespace and &nbsp;, then reads the valueFont cell. The closing tag is
                        // only searched within 24 characters of the value start.
                        int indexpn = html.IndexOf("Cyan Toner - Vendor ID");
                        int indexfim = html.IndexOf("<td class=\"plainFont\">", indexpn);
                        string pn = html.Substring(indexpn, indexfim - indexpn).Replace("\r", "").Replace("\n", "").Replace("\t", "").Replace("&nbsp;", "");
                        indexpn = pn.IndexOf("<td class=\"valueFont\">");
                        indexpn = indexpn + "<td class=\"valueFont\">".Length;
                        indexfim = pn.IndexOf("</td>", indexpn, 24);
                        // IndexOf with a count of 24 needs the whole </td> inside the window, so
                        // only a value of up to 19 characters is found. For ABC123</td> the result
                        // is ABC123, while a longer value yields -1 and Substring throws.
                        string pnrest = pn.Substring(indexpn, indexfim - indexpn);
                        // Only a cell reading exactly Unidenti is cleared; the serial number below
                        // has no such check.
                        if (pnrest == "Unidenti")
                            pnrest = "";
                        supply.PartNumber = pnrest;

                        indexpn = html.IndexOf("Cyan Toner - Serial Number");
                        indexfim = html.IndexOf("<td class=\"plainFont\">", indexpn);
                        string snrest = html.Substring(indexpn, indexfim - indexpn).Replace("\r", "").Replace("\n", "").Replace("\t", "").Replace("&nbsp;", "");
                        indexpn = snrest.IndexOf("<td class=\"valueFont\">");
                        indexpn = indexpn + "<td class=\"valueFont\">".Length;
                        indexfim = snrest.IndexOf("</td>", indexpn, 24);
                        string snresult = snrest.Substring(indexpn, indexfim - indexpn);
                        supply.SerialNumber = snresult;

                        break;
                    // Magenta follows the same steps as cyan with its own labels.
                    case "magenta":
                        indexpn = html.IndexOf("Magenta Toner - Vendor ID");
                        indexfim = html.IndexOf("<td class=\"plainFont\">", indexpn);
                        pn = html.Substring(indexpn, indexfim - indexpn).Replace("\r", "").Replace("\n", "").Replace("\t", "").Replace("&nbsp;", "");
                        indexpn = pn.IndexOf("<td class=\"valueFont\">");
                        indexpn = indexpn + "<td class=\"valueFont\">".Length;
                        indexfim = pn.IndexOf("</td>", indexpn, 24);
                        pnrest = pn.Substring(indexpn, indexfim - indexpn);
                        if (pnrest == "Unidenti")
                            pnrest = "";
                        supply.PartNumber = pnrest;

                        indexpn = html.IndexOf("Magenta Toner - Serial Number");
                        indexfim = html.IndexOf("<td class=\"plainFont\">", indexpn);
                        snrest = html.Substring(indexpn, indexfim - indexpn).Replace("\r", "").Replace("\n", "").Replace("\t", "").Replace("&nbsp;", "");
                        indexpn = snrest.IndexOf("<td class=\"valueFont\">");
                        indexpn = indexpn + "<td class=\"valueFont\">".Length;
                        indexfim = snrest.IndexOf("</td>", indexpn, 24);
                        snresult = snrest.Substring(indexpn, indexfim - indexpn);
                        supply.SerialNumber = snresult;

                        break;
                    case "yellow":
                        indexpn = html.IndexOf("Yellow Toner - Vendor ID");
                        indexfim = html.IndexOf("<td class=\"plainFont\">", indexpn);
                        pn = html.Substring(indexpn, indexfim - indexpn).Replace("\r", "").Replace("\n", "").Replace("\t", "").Replace("&nbsp;", "");
                        indexpn = pn.IndexOf("<td class=\"valueFont\">");
                        indexpn = indexpn + "<td class=\"valueFont\">".Length;
                        indexfim = pn.IndexOf("</td>", indexpn, 24);
                        pnrest = pn.Substring(indexpn, indexfim - indexpn);
                        // Yellow clears the part number when it contains unid in any case, a wider
                        // test than the exact match used for the other colours.
                        if (pnrest.ToLower().IndexOf("unid") > -1)
                            pnrest = "";
                        supply.PartNumber = pnrest;

                        indexpn = html.IndexOf("Yellow Toner - Serial Number");
                        // The yellow serial segment ends at the row's closing </tr> instead of the
                        // next plainFont cell. The value runs to the last </td> in that segment,
                        // so it has no 24-character limit.
                        indexfim = html.IndexOf("</tr>", indexpn);
                        snrest = html.Substring(indexpn, indexfim - indexpn).Replace("\r", "").Replace("\n", "").Replace("\t", "").Replace("&nbsp;", "");
                        indexpn = snrest.IndexOf("<td class=\"valueFont\">");
                        indexpn = indexpn + "<td class=\"valueFont\">".Length;
                        indexfim = snrest.LastIndexOf("</td>");
                        snresult = snrest.Substring(indexpn, indexfim - indexpn);
                        // As with the part number, a serial containing unid is stored as empty.
                        if (snresult.ToLower().IndexOf("unid") > -1)
                            snresult = "";
                        supply.SerialNumber = snresult;

                        break;
                    // Black repeats the cyan steps exactly.
                    case "black":
                        indexpn = html.IndexOf("Black Toner - Vendor ID");
                        indexfim = html.IndexOf("<td class=\"plainFont\">", indexpn);
                        pn = html.Substring(indexpn, indexfim - indexpn).Replace("\r", "").Replace("\n", "").Replace("\t", "").Replace("&nbsp;", "");
                        indexpn = pn.IndexOf("<td class=\"valueFont\">");
                        indexpn = indexpn + "<td class=\"valueFont\">".Length;
                        indexfim = pn.IndexOf("</td>", indexpn, 24);
                        pnrest = pn.Substring(indexpn, indexfim - indexpn);
                        if (pnrest == "Unidenti")
                            pnrest = "";
                        supply.PartNumber = pnrest;

                        indexpn = html.IndexOf("Black Toner - Serial Number");
                        indexfim = html.IndexOf("<td class=\"plainFont\">", indexpn);
                        snrest = html.Substring(indexpn, indexfim - indexpn).Replace("\r", "").Replace("\n", "").Replace("\t", "").Replace("&nbsp;", "");
                        indexpn = snrest.IndexOf("<td class=\"valueFont\">");
                        indexpn = indexpn + "<td class=\"valueFont\">".Length;
                        indexfim = snrest.IndexOf("</td>", indexpn, 24);
                        snresult = snrest.Substring(indexpn, indexfim - indexpn);
                        supply.SerialNumber = snresult;
                        break;


                    default:
                        break;
                }
                }
                catch (ArgumentOutOfRangeException)
                {
                    // The page does not hold the expected label or value cell, so this supply keeps its SNMP data.
                    AgentSDK.Log.Debug($"{_printerDevice.Model} ({_printerDevice.IpAddressResolved}) supplies page layout not recognised for {supply.ColorantValue}.");
                }
            }
        }

        /// <summary>
        /// Counters are loaded by the base class without changes.
        /// </summary>
        public override void LoadCountersList()
        {
            base.LoadCountersList();
        }
    }
}
