/*
 * Builds this model's supply list over SNMP in several passes over PrinterDevice.SuppliesList. The
 * first pass reads description rows from index 1 upward, adding each one as a Supply through
 * Statistic.AddSupply. It stops when a read throws or a description comes back empty. The later
 * passes treat list position i as SNMP row i+1 and fill in colorant index, colorant value, unit,
 * type and level. The last pass takes the level from the standard Printer-MIB supplies level
 * column and then lets a vendor column override it.
 */
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels
{
    public class Ricoh8120S : RicohStatistics
    {
        public Ricoh8120S(dalvaLin.Monitor.Business.PrinterDevice printerDevice)
        {
            PrinterDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {PrinterDevice.Manufacturer}, {PrinterDevice.Model}, {PrinterDevice.IpAddressResolved}");
        }

        public override void LoadSuppliesList()
        {
            // The row number is appended to this base-class prefix as text to form each
            // description OID.
            string descriptionBaseSupply = OidDescriptionInitial;
            // Row number of the next description to read, starting at 1.
            int Ligacao = 1;

            do
            {
                Supply s = new Supply();

                try
                {
                    var descriptionResponse = SnmpHelper.GetResponse(descriptionBaseSupply + Ligacao.ToString(), PrinterDevice);
                    // The helper can return either a plain string or an OctetString. An
                    // OctetString is turned into text by HexToString.
                    if (descriptionResponse is string)
                    {
                        s.Description = descriptionResponse.ToString();
                        // Maps '?' and '‡' to 'ç' and 'Æ' to 'ã', so "Servi?o" becomes "Serviço".
                        s.Description = s.Description.Replace("?", "ç").Replace("‡", "ç").Replace("Æ", "ã");
                    }
                    else
                    {
                        if (descriptionResponse is JalvaTec.Core.Net.Protocols.SNMP.SnmpV3.OctetString)
                        {
                            if (descriptionResponse as JalvaTec.Core.Net.Protocols.SNMP.SnmpV3.OctetString != null)
                            {
                                s.Description = HexToString(descriptionResponse);
                            }
                            s.Description = s.Description.Replace("?", "ç").Replace("‡", "ç").Replace("Æ", "ã");
                        }
                    }

                }
                catch
                {
                    // Any exception while reading a row ends the walk, so the supplies read so far
                    // are kept and the method goes on to the next passes.
                    break;
                }

                // An empty description also counts as the end of the table, and that row is not
                // added.
                if (s.Description.Length == 0)
                    break;

                Statistic.AddSupply(PrinterDevice, s);
                Ligacao++;

            } while (true);

            string OidColorant_Index_Base = ".1.3.6.1.2.1.43.11.1.1.3.1.";
            // Row numbers here are i+1, so this pass depends on SuppliesList holding the supplies
            // in the order the first pass added them.
            for (int i = 0; i < PrinterDevice.SuppliesList.Count; i++)
            {
                Supply supply = PrinterDevice.SuppliesList[i];
                try
                {
                    // On a failed read the index is set to 0 and ClientControlID is left unchanged
                    // for that supply.
                    supply.ColorantIndex = SnmpHelper.GetResponseInt32(OidColorant_Index_Base + Convert.ToString(i + 1), PrinterDevice);
                    supply.ClientControlID = descriptionBaseSupply + Convert.ToString(i + 1);
                }
                catch
                {
                    supply.ColorantIndex = 0;
                    continue;
                }
            }


            string OidColorant_Value_Base = ".1.3.6.1.2.1.43.12.1.1.4.1.";

            for (int i = 0; i < PrinterDevice.SuppliesList.Count; i++)
            {
                Supply supply = PrinterDevice.SuppliesList[i];
                try
                {
                    // An index of 0 means no colorant row is known, so the color is chosen from
                    // English, Spanish or Portuguese words in the description. Black is checked
                    // first, then cyan, magenta and yellow. For example, "Toner Preto" gives
                    // black, and a description matching none of the words gives NoApply.
                    if (supply.ColorantIndex == 0)
                    {
                        if (supply.Description.ToLower().IndexOf("black") > -1 || supply.Description.ToLower().Contains("negro") || supply.Description.ToLower().Contains("preto"))
                        {
                            supply.ColorantValue = ColorantValueType.black.ToString();
                            continue;
                        }
                        else if (supply.Description.ToLower().IndexOf("cyan") > -1 || supply.Description.ToLower().Contains("ciano"))
                        {
                            supply.ColorantValue = ColorantValueType.cyan.ToString();
                            continue;
                        }
                        else if (supply.Description.ToLower().IndexOf("magenta") > -1)
                        {
                            supply.ColorantValue = ColorantValueType.magenta.ToString();
                            continue;
                        }
                        else if (supply.Description.ToLower().IndexOf("yellow") > -1 || supply.Description.ToLower().Contains("amarillo") || supply.Description.ToLower().Contains("amarelo"))
                        {
                            supply.ColorantValue = ColorantValueType.yellow.ToString();
                            continue;
                        }
                        else
                        {
                            supply.ColorantValue = ColorantValueType.NoApply.ToString();
                            continue;
                        }
                    }
                    else
                    {
                        try
                        {
                            // Otherwise the value is read from the Printer-MIB colorant table row
                            // named by ColorantIndex. A failed read falls back to NoApply.
                            supply.ColorantValue = SnmpHelper.GetResponse(OidColorant_Value_Base + supply.ColorantIndex.ToString(), PrinterDevice).ToString();
                        }
                        catch
                        {
                            supply.ColorantValue = ColorantValueType.NoApply.ToString();
                            continue;
                        }
                    }
                }
                catch
                {
                    supply.ColorantValue = ColorantValueType.NoApply.ToString();
                    continue;
                }
            }

            string OidMarkerSupplies_Unit_Base = ".1.3.6.1.2.1.43.11.1.1.7.1.";
            string OidMarkerSupplies_Type_Base = ".1.3.6.1.2.1.43.11.1.1.5.1.";

            for (int i = 0; i < PrinterDevice.SuppliesList.Count; i++)
            {
                Supply supply = PrinterDevice.SuppliesList[i];
                // Every supply gets MaxCapacity -2 here. The unit and type reads below are not
                // wrapped in try/catch, so an exception from them leaves this method.
                supply.MaxCapacity = -2;

                supply.Unit = SnmpHelper.GetResponseInt32(OidMarkerSupplies_Unit_Base + Convert.ToString(i + 1), PrinterDevice);
                // The raw integer is cast straight to SupplyType, so numbers the enum does not
                // name still pass through as that type.
                supply.Type = (SupplyType)(SnmpHelper.GetResponseInt32(OidMarkerSupplies_Type_Base + Convert.ToString(i + 1), PrinterDevice));
            }

            #region RicohToner
            for (int i = 0; i < PrinterDevice.SuppliesList.Count; i++)
            {
                // Each RicohToner takes its description from the vendor supply table row i+1,
                // which is also stored as its ClientControlID.
                RicohToner rt = new RicohToner(PrinterDevice);
                rt.ClientControlID = ".1.3.6.1.4.1.367.3.2.1.2.24.1.1.3." + (i + 1);
                rt.Description = SnmpHelper.GetResponse(rt.ClientControlID, PrinterDevice).ToString();

                // The level is first taken from the standard level column. If the vendor column
                // for the same row also parses as an integer, it overwrites Level and
                // StatusRemain, so 40 followed by 60 leaves 60. A response that does not parse
                // leaves the earlier value in place.
                if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.9.1." + (i + 1), PrinterDevice).ToString(), out int result))
                {
                    rt.Level = result;
                    PrinterDevice.SuppliesList[i].Level = result;
                    PrinterDevice.SuppliesList[i].StatusRemain = result;
                }

                if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.367.3.2.1.2.24.1.1.5." + (i + 1), PrinterDevice).ToString(), out result))
                {
                    PrinterDevice.SuppliesList[i].Level = result;
                    PrinterDevice.SuppliesList[i].StatusRemain = result;
                }
            }
            #endregion RicohToner
        }
    }
}
