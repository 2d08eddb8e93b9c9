/*
 * Replaces the base supply loading with its own SNMP walk of the standard Printer MIB supplies
 * table, then parses part and serial numbers out of each description and fills in capacities and
 * remaining status. LoadSuppliesList first walks the description column with GetNextResponse,
 * using the last component of each returned OID as the row index for the type, colorant, level,
 * unit and capacity reads, and hands each row to Statistic.AddSupply. A second pass over
 * printerDevice.SuppliesList rewrites descriptions, looks up maximum capacities for known part
 * numbers and decides whether to call CalcStatusSupply. GetColorantValue turns colorant text into
 * a fixed color name, and counter loading defers to the base before zeroing the first Monolocked
 * counter.
 */
using System;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels
{
   /// <summary>
   /// XEROX PHASER 6500N
   /// </summary>
   public class XeroxPhaser6500N : XeroxStatistics
   {
        #region Constructors
       public XeroxPhaser6500N(PrinterDevice printerDevice)
       {
           this.printerDevice = printerDevice;
           
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
       }

       #endregion
       
       #region Methods
         public override void LoadSuppliesList()
         {
              // Starting point of the walk; GetNextResponse replaces it with each returned OID.
              // The column prefixes below end in a dot, ready for the row index to be appended.
              string oid = ".1.3.6.1.2.1.43.11.1.1.6.1";
              string oidCapacity = ".1.3.6.1.2.1.43.11.1.1.8.1.";
              string oidLevel = ".1.3.6.1.2.1.43.11.1.1.9.1.";
              string oidUnit = ".1.3.6.1.2.1.43.11.1.1.7.1.";
              string oidType = ".1.3.6.1.2.1.43.11.1.1.5.1.";
              string oidColorValue = ".1.3.6.1.2.1.43.12.1.1.4.1.";
              string oidSupplyIndex = ".1.3.6.1.2.1.43.11.1.1.3.1.";

                  // The loop ends only through a break: when the walk leaves the description
                  // column, when a read throws, or when a description comes back empty.
                  while (true)
                  {
                     var supply = new Supply();

                     try
                     {
                        // oid is passed by ref, so after this call it names the row just read and
                        // the next call continues from there.
                        supply.Description = SnmpHelper.GetNextResponse(ref oid, this.printerDevice).ToString();

                        // Once the next OID lies outside the description column the table is
                        // exhausted; stopping here keeps rows of other columns from being read as
                        // supplies.
                        if (!oid.Contains("1.3.6.1.2.1.43.11.1.1.6.1"))
                        {
                              break;
                        }

                        if (supply.Description == null)
                        {
                              // Skips this row without adding it; the walk still advances because
                              // oid was already updated.
                              continue;
                        }

                        // Replaces every '?' and '‡' with 'ç' and every 'Æ' with 'ã', so a real
                        // question mark in a description also becomes 'ç'.
                        supply.Description = supply.Description.Replace("?","ç").Replace("‡", "ç").Replace("Æ", "ã");

                        // The row index is the text after the last dot: a returned OID ending in
                        // .6.1.3 gives index 3, which is appended to every column prefix below.
                        var descriptionId = Convert.ToInt32(oid.Substring(oid.LastIndexOf(".") + 1));

                        supply.ClientControlID = descriptionId.ToString();

                        supply.Type = (SupplyType)SnmpHelper.GetResponseInt32(oidType + descriptionId.ToString(), this.printerDevice);

                        // The colorant index links this row to the colorant table, whose value
                        // text GetColorantValue maps to a color name.
                        supply.ColorantIndex = SnmpHelper.GetResponseInt32(oidSupplyIndex + descriptionId.ToString(), this.printerDevice);
                       
                       	supply.ColorantValue =  GetColorantValue(SnmpHelper.GetResponse(oidColorValue + supply.ColorantIndex.ToString(), this.printerDevice).ToString() as string);

                        supply.Level = SnmpHelper.GetResponseInt32(oidLevel + descriptionId.ToString(), this.printerDevice);

                        supply.Unit = SnmpHelper.GetResponseInt32(oidUnit + descriptionId.ToString(), this.printerDevice);

                        supply.MaxCapacity = SnmpHelper.GetResponseInt32(oidCapacity + descriptionId.ToString(), this.printerDevice);

                        try
                        {
                           // A negative level other than NoReset is replaced by a reading from a
                           // separate vendor OID, and StatusRemain is set to that same value.
                           if (supply.Level < 0 && supply.Level != (int)SupplyDefaultValues.NoReset)
                           {
                              supply.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.236.11.5.1.1.9.14.0", this.printerDevice);
                              supply.StatusRemain = supply.Level;
                           }

                           // A level above 100 with no usable capacity cannot become a percentage,
                           // so both level and status are set to NoReset.
                           if (supply.Level > 100 && supply.MaxCapacity <= 0)
                           {
                              supply.Level = (int)SupplyDefaultValues.NoReset;
                              supply.StatusRemain = (int)SupplyDefaultValues.NoReset;
                           }

                           if (supply.Level > 100 && supply.MaxCapacity > 100)
                              {
                                 // Level is an absolute amount here and is turned into a rounded
                                 // percentage of capacity: level 1500 with capacity 3000 gives 50.
                                 supply.StatusRemain = Convert.ToInt32(((double)supply.Level / supply.MaxCapacity) * 100d);
                              }
                              
                           if (supply.Unit == (int)SupplyUnit.Percent)
                              {
                                 // When the unit is already percent, capacity has no meaning and
                                 // is marked NoApply.
                                 supply.MaxCapacity = (int)SupplyDefaultValues.NoApply;
                              }
                        }
                        catch
                        {
                              // A failure in these adjustments keeps the row but flags its level
                              // with -999 instead of ending the walk.
                              supply.Level = -999;
                        }
                     }
                     catch
                     {
                        // Any failed read or conversion in the block above, such as a non-numeric
                        // row index, ends the whole walk.
                        break;
                     }

                     if (supply.Description.Length == 0)
                     {
                        break;
                     }

                     // Only rows that got past the checks above are passed to Statistic.AddSupply.
                     Statistic.AddSupply(this.printerDevice, supply);
                  }

                  //Verifica part number nesta impressora
                  foreach (var su in this.printerDevice.SuppliesList)
                  {
                     // Each branch below slices the description at fixed positions; any exception,
                     // such as a missing comma or parenthesis, is caught and leaves PartNumber
                     // empty, so the capacity and status steps still run.
                     try
                     {
                        #region por 118r nao pode pegar todas as ocorrencias

                        // The branches are tried in order and only the first match runs; this one
                        // takes descriptions containing p/n in any case.
                        if (su.Description.ToLower().IndexOf("p/n") > -1)
                        {
                           int ini = su.Description.LastIndexOf(" ");
                           int len = su.Description.Length;

                           if (su.Description.IndexOf("(") == -1)
                           {
                              // Without a parenthesis the part number is the last word: "Black
                              // Toner, P/N 106R01294" gives 106R01294 and becomes "Black Toner
                              // (106R01294)".
                              len = su.Description.Length - ini;
                              string pn = su.Description.Substring(ini, len).Trim();
                              su.PartNumber = pn;
                              if (su.Description.IndexOf(",") > -1)
                                  su.Description = su.Description.Substring(0, su.Description.IndexOf(",")) + " (" + su.PartNumber + ")";
                           }

                           else
                           {
                              if (su.Description.ToLower().IndexOf("110 v") > -1)
                              {
                                 // For 110 V parts the part number runs from 14 characters before
                                 // the last space up to the last parenthesis.
                                 ini = ini - 14;
                                 len = su.Description.LastIndexOf("(");
                                 su.PartNumber = su.Description.Substring(ini, len - ini).Trim();
                                 su.Description = su.Description.Substring(0, su.Description.IndexOf(",")) + " (" + su.PartNumber + ")";
                                 // continue skips the comma cleanup, capacity lookup and status
                                 // calculation for this supply.
                                 continue;
                              }
                              else
                              {
                                 // With a parenthesis the part number runs from the last space up
                                 // to the first '('; it is cut out in the block below.
                                 len = su.Description.IndexOf("(") - ini;
                              }

                           }

                           // Runs only while no part number has been found, so a part number
                           // already taken from a description without a parenthesis skips it.
                           if (su.PartNumber.Length == 0)
                           {
                              string pn = su.Description.Substring(ini, len).Trim();
                              su.PartNumber = pn;
                              su.Description = su.Description.Substring(0, su.Description.IndexOf(",")) + " (" + su.PartNumber + ")";

                              // For descriptions that contain "genuine xerox" but none of the
                              // listed part numbers, the description becomes the text after that
                              // phrase. Both the check and the position lookup ignore case.
                              if (su.Description.ToLower().IndexOf("108r00723") == -1 &&
                                    su.Description.ToLower().IndexOf("108r00724") == -1 &&
                                    su.Description.ToLower().IndexOf("108r00725") == -1 &&
                                    su.Description.ToLower().IndexOf("108r00727") == -1 &&
                                    su.Description.ToLower().IndexOf("108r00676") == -1 &&
                                    su.Description.ToLower().IndexOf("109r00754") == -1 &&
                                    su.Description.ToLower().IndexOf("genuine xerox") > -1)
                              {
                                 // The extra 1 also skips the character that follows the phrase.
                                 ini = su.Description.ToLower().IndexOf("genuine xerox") + "genuine xerox".Length + 1;
                                 len = su.Description.Length - ini;
                                 su.Description = su.Description.Substring(ini, len).Trim();
                              }

                           }
                        }

                        #endregion

                        #region por sn

                        else
                        {
                           // Any "sn", even inside a word, splits the description: the text after
                           // those two letters becomes the serial number, the text before becomes
                           // the description, and semicolons turn into spaces. The slash forms
                           // below do not contain "sn", so they reach their own branches.
                           if (su.Description.ToLower().IndexOf("sn") > -1)
                           {
                              int lastPart = su.Description.ToLower().IndexOf("sn");
                              su.SerialNumber = su.Description.Substring(lastPart + 2);
                              su.Description = su.Description.Substring(0, lastPart);
                              su.Description = su.Description.Replace(";", " ");
                           }

                           #endregion

                           #region por  s/n:crum

                           else
                           {
                              // This check must come before the plain s/n one, which would also
                              // match; the offset 9 skips the eight-character marker and one more
                              // character.
                              if (su.Description.ToLower().IndexOf("s/n:crum") > -1)
                              {
                                 int lastPart = su.Description.ToLower().IndexOf("s/n:crum");
                                 su.SerialNumber = su.Description.Substring(lastPart + 9);
                                 su.Description = su.Description.Substring(0, lastPart);
                              }

                              #endregion

                              #region por s/n

                              else
                              {
                                 if (su.Description.ToLower().IndexOf("s/n") > -1)
                                 {
                                    int lastPart = su.Description.ToLower().IndexOf("s/n");
                                    // Here the serial number keeps the s/n marker, since the slice
                                    // starts at its position.
                                    su.SerialNumber = su.Description.Substring(lastPart);
                                    su.Description = su.Description.Substring(0, lastPart);
                                 }

                                 #endregion

                                 #region por descrição do 118r novo

                                 else
                                 {
                                    // Same slicing as the p/n branch, except that with a
                                    // parenthesis and no 110 V the part number is cut out directly
                                    // here.
                                    if (su.Description.ToLower().IndexOf(", pn") > -1)
                                    {
                                       int ini = su.Description.LastIndexOf(" ");
                                       int len = su.Description.Length;

                                       if (su.Description.IndexOf("(") == -1)
                                       {
                                          len = su.Description.Length - ini;
                                          string pn = su.Description.Substring(ini, len).Trim();
                                          su.PartNumber = pn;
                                          su.Description = su.Description.Substring(0, su.Description.IndexOf(",")) + " (" + su.PartNumber + ")";
                                       }

                                       else
                                       {

                                          if (su.Description.ToLower().IndexOf("110 v") > -1)
                                          {
                                             ini = ini - 14;
                                             len = su.Description.LastIndexOf("(");
                                             su.PartNumber = su.Description.Substring(ini, len - ini).Trim();
                                             su.Description = su.Description.Substring(0, su.Description.IndexOf(",")) + " (" + su.PartNumber + ")";
                                             // As above, continue skips the remaining steps for
                                             // this supply.
                                             continue;
                                          }
                                          else
                                          {
                                             len = su.Description.IndexOf("(") - ini;
                                             su.PartNumber = su.Description.Substring(ini, len).Trim();
                                             su.Description = su.Description.Substring(0, su.Description.IndexOf(",")) + " (" + su.PartNumber + ")";
                                          }

                                       }
                                    }

                                    #endregion
                                    #region por descrição "Reorder number"

                                    else
                                    {
                                       // The singular and plural phrases are told apart so a list
                                       // of reorder numbers falls to the next branch; here the
                                       // last word is the part number, and the new description has
                                       // no space before the parenthesis.
                                       if (su.Description.ToLower().IndexOf("reorder number") > -1 && su.Description.ToLower().IndexOf("reorder numbers") == -1)
                                       {
                                          su.PartNumber = su.Description.Substring(su.Description.LastIndexOf(" ")).Trim();
                                          su.Description = su.Description.Substring(0, su.Description.IndexOf(",")) + "(" + su.PartNumber + ")";
                                       }

                                       else
                                       {
                                          if (su.Description.ToLower().IndexOf("reorder numbers") > -1)
                                          {
                                             if (su.Description.ToLower().IndexOf("(standard capacity)") > -1)
                                             {
                                                // With "(standard capacity)" the part number lies
                                                // between the last space and the last comma;
                                                // otherwise it is everything after the last comma.
                                                su.PartNumber = su.Description.Substring(su.Description.LastIndexOf(" "), su.Description.LastIndexOf(",") - su.Description.LastIndexOf(" ")).Trim().Replace(",", "");
                                             }
                                             else
                                             {
                                                su.PartNumber = su.Description.Substring(su.Description.LastIndexOf(",") + 1).Trim();
                                             }

                                             su.Description = su.Description.Substring(0, su.Description.IndexOf(",")) + "(" + su.PartNumber + ")";
                                          }
                                       }
                                    }

                                    #endregion
                                 }
                              }
                           }
                        }
                     }
                     catch
                     {
                        su.PartNumber = string.Empty;
                     }

                     // Commas and semicolons left over from the slicing are removed before the
                     // lookup.
                     su.PartNumber = su.PartNumber.Replace(",", "").Replace(";", "");

                     if (su.PartNumber.Length > 0)
                     {
                        //medias maximas
                        if (this.printerDevice.Model.ToLower() == "workcentre 6400x" && su.Type != SupplyType.Toner)
                        {
                           switch (su.PartNumber.ToLower())
                           {
                              case "108r00668":
                              case "108r00669":
                              case "108r00670":
                              case "108r00671":
                                 su.MaxCapacity = 3000;
                                 break;
                              case "108r00672":
                                 su.MaxCapacity = 6000;
                                 break;
                              case "108r00688":
                                 su.MaxCapacity = 1000;
                                 break;
                              case "108r00723":
                              case "108r00724":
                              case "108r00725":
                              case "108r00727":
                                 su.MaxCapacity = 3400;
                                 break;
                              case "113r00711":
                              case "108r00796":
                              case "108r00675":
                                 su.MaxCapacity = 10000;
                                 break;
                              case "113r00712":
                                 su.MaxCapacity = 19000;
                                 break;
                              case "108r00717":
                              case "108r00718":
                                 su.MaxCapacity = 200000;
                                 break;
                              case "006r01275":
                                 su.MaxCapacity = 20000;
                                 break;
                              case "106r01294":
                                 su.MaxCapacity = 35000;
                                 break;
                              case "108r00746":
                              case "108r00747":
                              case "108r00748":
                              case "108r00749":
                              case "106r01317":
                              case "106r01318":
                              case "106r01319":
                                 su.MaxCapacity = 14000;
                                 break;
                              case "113r00736":
                              case "108r00676":
                              case "108r00774":
                              case "108r00775":
                              case "108r00776":
                              case "108r00777":
                                 su.MaxCapacity = 30000;
                                 break;
                              case "106r01218":
                              case "106r01219":
                              case "106r01220":
                              case "106r01316":
                                 su.MaxCapacity = 12000;
                                 break;
                              case "106r01221":
                                 su.MaxCapacity = 18000;
                                 break;
                              case "115r00055":
                              case "115r00056":
                                 su.MaxCapacity = 100000;
                                 break;
                              case "115r00059":
                                 su.MaxCapacity = 150000;
                                 break;
                              case "106r01368":
                                 su.MaxCapacity = 22000;
                                 break;
                              case "108r00815":
                              case "108r00816":
                                 su.MaxCapacity = 120000;
                                 break;
                              case "604k62200":
                              case "604k62210":
                                 su.MaxCapacity = 600000;
                                 break;
                           }
                        }
                     }
                     else
                     {
                        // Without a part number, a model name containing this text gets a capacity
                        // set from the description, with toner checked before drum.
                        if (this.printerDevice.Model.ToLower().Contains("workcentre 5020"))
                        {
                           if (su.Description.ToLower().Contains("toner"))
                           {
                              su.MaxCapacity = 12000;
                           }
                           else if (su.Description.ToLower().Contains("drum"))
                           {
                              su.MaxCapacity = 22000;
                           }
                        }
                     }

                     // Only non-percent units with a positive capacity go through
                     // CalcStatusSupply; percent units and unknown capacities fall to the branch
                     // below.
                     if (su.Unit != Convert.ToInt32(SupplyUnit.Percent) && su.MaxCapacity > 0)
                     {
                        su.CalcStatusSupply();
                     }
                     else
                     {
                        // A level above 100 in Units with zero capacity cannot be shown as
                        // remaining status, so both become NoReset.
                        if (su.MaxCapacity == 0 && su.Level > 100 && su.Unit == Convert.ToInt32(SupplyUnit.Units))
                        {
                           su.StatusRemain = (int)SupplyDefaultValues.NoReset;
                           su.Level = (int)SupplyDefaultValues.NoReset;
                        }
                        else
                        {
                           //so por garantia, caso não entre em nenhuma das opcoes pra por statusremain
                           if (su.StatusRemain <= 0)
                           {
                              su.StatusRemain = su.Level;
                           }
                        }
                     }
               }
         }

        /// <summary>
        /// Maps colorant text to one color name by case-insensitive substring search, checking
        /// black, cyan, magenta, yellow, white, red, green and blue in that order and returning the
        /// first hit, or NoApply when none match. Besides the English names it accepts the other
        /// listed spellings. Because matching is by substring, order decides mixed text: a value
        /// containing both "black" and "blue" gives Black.
        /// </summary>
        private string GetColorantValue(string lexColorValue)
        {
           if (lexColorValue.ToLower().IndexOf("black") > -1 || lexColorValue.ToLower().Contains("negro") || lexColorValue.ToLower().Contains("preto"))
           {
              return "Black";
           }
           else
           {
              if (lexColorValue.ToLower().IndexOf("cyan") > -1 || lexColorValue.ToLower().Contains("ciano"))
              {
                 return "Cyan";
              }
              else
              {
                 if (lexColorValue.ToLower().IndexOf("magenta") > -1)
                 {
                    return "Magenta";
                 }
                 else
                 {
                    if (lexColorValue.ToLower().IndexOf("yellow") > -1 || lexColorValue.ToLower().Contains("amarillo") || lexColorValue.ToLower().Contains("amarelo"))
                    {
                       return "Yellow";
                    }
                    else
                    {
                       if (lexColorValue.ToLower().IndexOf("white") > -1)
                       {
                          return "White";
                       }
                       else
                       {
                          if (lexColorValue.ToLower().IndexOf("red") > -1)
                          {
                             return "Red";
                          }
                          else
                          {
                             if (lexColorValue.ToLower().IndexOf("green") > -1)
                             {
                                return "Green";
                             }
                             else
                             {
                                if (lexColorValue.ToLower().IndexOf("blue") > -1)
                                {
                                   return "Blue";
                                }
                                else
                                {
                                   return "NoApply";
                                }
                             }
                          }
                       }
                    }
                 }
              }
           }
        }

        /// <summary>
        /// Runs the base loader, then zeroes Mono and Color on the first Monolocked counter only;
        /// the break leaves any later Monolocked counters unchanged.
        /// </summary>
        public override void LoadCountersList()
          {
              base.LoadCountersList();

              foreach (var counter in this.printerDevice.CountersList)
              {
                  if (counter.Type == CounterType.Monolocked)
                  {
                      counter.Mono = 0;
                      counter.Color = 0;

                      break;
                  }
              }
          }
       #endregion
   }
}
