/*
 * Gathers status for one Ricoh printer model and stores it on the PrinterDevice: fixed capability
 * flags, page counters read over SNMP, and a supplies list. The supplies come from two sources.
 * First, SNMP tables are walked by index to build the list and fill in colorant, unit, type and
 * level. Then the device's supply web page is downloaded and cut into text sections, and a
 * percentage is read from the width of each section's bar image. The later SNMP passes read
 * printerDevice.SuppliesList by position, so list position i is paired with SNMP index i+1
 * throughout.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels.Engines;
using dalvaLin.PrintersMonitor.Business.Events.HtmlHelpers;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System;
using System.Collections.Generic;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels
{
    public class RicohSPC430DN : RicohStatistics
    {
        /// <summary>
        /// Supply-status page URL, built once in the constructor from the resolved IP address and
        /// fetched later in LoadSuppliesList.
        /// </summary>
        readonly string _urlSupplies;

        /// <summary>
        /// The device must already have IpAddressResolved set, because the URL is built from it
        /// here and is not rebuilt later.
        /// </summary>
        public RicohSPC430DN(PrinterDevice printerDevice)
        {            
            this.printerDevice = printerDevice;
            _urlSupplies = "http://" + this.printerDevice.IpAddressResolved + "/web/guest/pt/webprinter/supply.cgi";

            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// The capability flags are hard-coded for this model rather than queried from the device.
        /// </summary>
        public override void GetIsCopier()
        {
            printerDevice.IsCopier = false;
        }

        public override void GetIsDuplex()
        {
            printerDevice.IsDuplex = true;
        }

        public override void GetIsColor()
        {
            printerDevice.IsColor = true;
        }

        public override void GetIsFax()
        {
            printerDevice.IsFax = true;
        }

        public override void GetIsScan()
        {
            printerDevice.IsScan = false;
        }

        public override void LoadCountersList()
        {
            #region Total

            // Lifetime page count, read from the inherited OidGeneral OID.
            Counter cPageCounter = new Counter(CounterType.Life);
            cPageCounter.Total = SnmpHelper.GetResponseInt32(OidGeneral, this.printerDevice);
            Statistic.AddCounter(printerDevice, cPageCounter);

            #endregion

            #region Total Pages

            Counter cPrintCounter = new Counter(CounterType.Print);
            cPrintCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.2", this.printerDevice);
            cPrintCounter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.3", this.printerDevice);
            // Color pages are not read directly; they are derived by subtraction, e.g. total 1000
            // and mono 700 give color 300.
            cPrintCounter.Color = cPrintCounter.Total - cPrintCounter.Mono;

            Statistic.AddCounter(printerDevice, cPrintCounter);
            #endregion

            #region Pages Duplex

            Counter cDoubleSided = new Counter(CounterType.DoubleSided);
            cDoubleSided.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.33", this.printerDevice);

            Statistic.AddCounter(printerDevice, cDoubleSided);

            #endregion

            #region Total Pages Copy

            Counter cCopyCounter = new Counter(CounterType.Copy);
            cCopyCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.34", this.printerDevice);

            Statistic.AddCounter(printerDevice, cCopyCounter);
            #endregion
        }

        public override void LoadSuppliesList()
        {
            #region Loading Supplies Descriptions

            string OidStrDevice = OidDescriptionInitial;
            int oidComplement = 1;
            string tonerObservation;
            Supply supply;
            object returnTemp;

            // Walks the description OIDs with suffixes 1, 2, 3 and so on, adding one supply per
            // non-empty description. The walk ends on the first empty description or on the first
            // failed SNMP read.
            while (true)
            {
                supply = new Supply();
                try
                {
                    // The OID is the inherited prefix plus the running index, e.g. prefix + "1" on
                    // the first pass.
                    returnTemp = SnmpHelper.GetResponse(OidStrDevice + oidComplement.ToString(), this.printerDevice);

                    if (returnTemp is string)
                    {
                        supply.Description = returnTemp.ToString();
                        // Specific stray characters in the returned text are replaced with
                        // accented letters before the description is stored.
                        supply.Description = supply.Description.Replace("?", "ç").Replace("‡", "ç").Replace("Æ", "ã");
                    }
                    else if (returnTemp is JalvaTec.Core.Net.Protocols.SNMP.SnmpV3.OctetString)
                    {
                        if ((returnTemp as JalvaTec.Core.Net.Protocols.SNMP.SnmpV3.OctetString) != null)
                        {
                            // OctetString values are converted through HexToString, and the same
                            // character replacements are then applied.
                            supply.Description = HexToString(returnTemp);
                        }
                        supply.Description = supply.Description.Replace("?", "ç").Replace("‡", "ç").Replace("Æ", "ã");

                    }


                }
                catch (Exception ex)
                {
                    // A failed read ends the walk, but supplies added on earlier passes stay in
                    // the list.
                    AgentSDK.Log.Warning("Failed to get information from mib for the oid: " + OidStrDevice + oidComplement.ToString() + ". Reason: " + ex.ToString());
                    break;
                }

                // An empty description marks the end of the table, so nothing is added for this
                // index.
                if (supply.Description.Length == 0)
                {
                    break;
                }

                Statistic.AddSupply(printerDevice, supply);

                oidComplement++;
            }
            #endregion

            #region Loading Supplies Data

            string OidColorantIndex = ".1.3.6.1.2.1.43.11.1.1.3.1.";
            // Reads the standard Printer-MIB supplies colorant index for each supply, using i+1 as
            // the table index.
            for (int i = 0; i < printerDevice.SuppliesList.Count; i++)
            {
                Supply supplyCageamento = printerDevice.SuppliesList[i];

                try
                {
                    /** Get Colorant Index **/
                    supplyCageamento.ColorantIndex = SnmpHelper.GetResponseInt32(OidColorantIndex + Convert.ToString(i + 1), this.printerDevice);
                    // ClientControlID is set only when the colorant read succeeds, and it records
                    // the description OID for the same index.
                    supplyCageamento.ClientControlID = OidStrDevice + Convert.ToString(i + 1);
                }
                catch
                {
                    // An index of 0 tells the next loop to infer the color from the description
                    // instead of querying it.
                    supplyCageamento.ColorantIndex = 0;
                }
            }

            #region Loading Colorant Values  

            string OidColorantValue = ".1.3.6.1.2.1.43.12.1.1.4.1.";

            foreach (Supply supplyCageamento in printerDevice.SuppliesList)
            {
                try
                {
                    // When there is no colorant index, the color is guessed from words in the
                    // description in several languages. For example, "Toner Preto" becomes
                    // "Black", and a description with no known color word becomes "NoApply".
                    if (supplyCageamento.ColorantIndex == 0)
                    {
                        //Description assumes colorant                   
                        if (supplyCageamento.Description.ToLower().IndexOf("black") > -1 || supplyCageamento.Description.ToLower().Contains("negro") || supplyCageamento.Description.ToLower().Contains("preto"))
                        {
                            supplyCageamento.ColorantValue = "Black";
                        }
                        else if (supplyCageamento.Description.ToLower().IndexOf("cyan") > -1 || supplyCageamento.Description.ToLower().Contains("ciano"))
                        {
                            supplyCageamento.ColorantValue = "Cyan";
                        }
                        else if (supplyCageamento.Description.ToLower().IndexOf("magenta") > -1)
                        {
                            supplyCageamento.ColorantValue = "Magenta";
                        }
                        else if (supplyCageamento.Description.ToLower().IndexOf("yellow") > -1 || supplyCageamento.Description.ToLower().Contains("amarillo") || supplyCageamento.Description.ToLower().Contains("amarelo"))
                        {
                            supplyCageamento.ColorantValue = "Yellow";
                        }
                        else
                        {
                            supplyCageamento.ColorantValue = "NoApply";
                        }

                        continue;
                    }

                    // Otherwise the color name is read from the standard Printer-MIB colorant
                    // table, using the colorant index as the row.
                    supplyCageamento.ColorantValue = SnmpHelper.GetResponse(OidColorantValue + supplyCageamento.ColorantIndex, this.printerDevice).ToString();
                }
                catch
                {
                    // Any failure while resolving the color, including an SNMP error, leaves the
                    // supply marked "NoApply".
                    supplyCageamento.ColorantValue = "NoApply";
                }
            }
            #endregion

            #region Loading Others Results            

            string oidType = ".1.3.6.1.2.1.43.11.1.1.5.1.";
            string oidUnit = ".1.3.6.1.2.1.43.11.1.1.7.1.";

            for (int i = 0; i < printerDevice.SuppliesList.Count; i++)
            {
                Supply supplyCageamento = printerDevice.SuppliesList[i];
                // Every SNMP-listed supply is given MaxCapacity -2, the same value used for the
                // supplies parsed from the web page.
                supplyCageamento.MaxCapacity = -2;
                // Unit and type come from the standard supplies table by position. These reads are
                // not wrapped in try, so an SNMP failure here ends LoadSuppliesList with an
                // exception.
                supplyCageamento.Unit = SnmpHelper.GetResponseInt32(oidUnit + Convert.ToString(i + 1), this.printerDevice);
                supplyCageamento.Type = (SupplyType)SnmpHelper.GetResponseInt32(oidType + Convert.ToString(i + 1), this.printerDevice);
            }

            #endregion Loading Others Results
            #endregion

            #region Loading Supplies Levels          

            // Overwrites levels with the Ricoh-specific values matched by description, and marks
            // the waste toner supply.
            ReadLevel(printerDevice.SuppliesList, printerDevice.Model);

            #region Reading html supplies

            tonerObservation = string.Empty;

            AgentSDK.Log.Debug($"{printerDevice.Model} ({printerDevice.IpAddressResolved}) using parser web supplies loader. Url: {_urlSupplies}");


            // The page is fetched only after all SNMP passes. A failed request is rethrown, so
            // none of the web-page supplies below are added.
            HttpInspector http = new HttpInspector(_urlSupplies);

            try
            {
                tonerObservation = http.RequestHTML();
            }
            catch
            {
                throw;
            }

            try
            {
                // Keeps only the text from the first "unidade" to the first "embalagem" (both
                // found case-insensitively). If either word is missing or out of order, Substring
                // throws, the black photoconductor is skipped, and tonerObservation keeps the
                // whole page for the later blocks.
                int blackIni = tonerObservation.ToLower().IndexOf("unidade");
                int blackFim = tonerObservation.ToLower().IndexOf("embalagem");

                tonerObservation = tonerObservation.Substring(blackIni, blackFim - blackIni);

                int blackRemainingIni = tonerObservation.ToLower().IndexOf("preto");
                // "Cor" is matched case-sensitively, unlike the other markers, and it ends the
                // black section.
                int blackRemainingFim = tonerObservation.IndexOf("Cor");

                string remainingTonerForBlack = tonerObservation.Substring(blackRemainingIni, blackRemainingFim - blackRemainingIni);

                Supply supplyCopyKit = new Supply(SupplyType.FuserKit);
                supplyCopyKit.Description = "Photoconductor Black";
                supplyCopyKit.MaxCapacity = -2;
                supplyCopyKit.ColorantValue = "Black";

                // Any of these replacement words in the section means the part needs replacing, so
                // its level is set to 0 without reading the bar.
                if (remainingTonerForBlack.ToLower().Contains("substituição") || remainingTonerForBlack.ToLower().Contains("reposição") || remainingTonerForBlack.ToLower().Contains("substituir") || remainingTonerForBlack.ToLower().Contains("repor"))
                {
                    supplyCopyKit.StatusRemain = supplyCopyKit.Level = 0;
                }
                else
                {
                    // Cuts the bar-image markup up to the end of its table row, so the width read
                    // next belongs to this bar only.
                    int firstPointBlackImg = remainingTonerForBlack.ToLower().IndexOf("spacer(1).gif");
                    int lastPointBlackImg = remainingTonerForBlack.ToLower().IndexOf("</tr>");

                    string imgBlackTone = remainingTonerForBlack.Substring(firstPointBlackImg, lastPointBlackImg - firstPointBlackImg);

                    int blackRemainingStatus = 0;

                    // If no width is found, Level and StatusRemain keep the values Supply starts
                    // with, but the supply is still added.
                    if (GetValueAtRigthOf(imgBlackTone, "width", ref blackRemainingStatus))
                    {
                        // The bar width in pixels is turned into a percent, e.g. width 80 gives
                        // 50.
                        supplyCopyKit.StatusRemain = supplyCopyKit.Level = GetStatusPercent(blackRemainingStatus);
                    }
                }

                Statistic.AddSupply(printerDevice, supplyCopyKit);
            }
            catch
            {
            }

            try
            {
                // The color section runs from "Cor" to "outros" in whatever text the black block
                // left behind.
                int colorRemainingIni = tonerObservation.IndexOf("Cor");
                int colorRemainingFim = tonerObservation.ToLower().IndexOf("outros");

                string remainingTonerForColor = tonerObservation.Substring(colorRemainingIni, colorRemainingFim - colorRemainingIni);

                Supply supplyCopyKit = new Supply(SupplyType.FuserKit);
                supplyCopyKit.Description = "Photoconductor Color";
                supplyCopyKit.MaxCapacity = -2;
                supplyCopyKit.ColorantValue = "NoApply";

                if (remainingTonerForColor.ToLower().Contains("substituição") || remainingTonerForColor.ToLower().Contains("reposição") || remainingTonerForColor.ToLower().Contains("substituir") || remainingTonerForColor.ToLower().Contains("repor"))
                {
                    supplyCopyKit.StatusRemain = supplyCopyKit.Level = 0;
                }
                else
                {
                    int firstPointColorImg = remainingTonerForColor.ToLower().IndexOf("spacer(1).gif");
                    int lastPointColorImg = remainingTonerForColor.ToLower().IndexOf("</tr>");

                    string imgColorTone = remainingTonerForColor.Substring(firstPointColorImg, lastPointColorImg - firstPointColorImg);

                    int colorRemainingStatus = 0;

                    if (GetValueAtRigthOf(imgColorTone, "width", ref colorRemainingStatus))
                    {
                        supplyCopyKit.StatusRemain = supplyCopyKit.Level = GetStatusPercent(colorRemainingStatus);
                    }
                }

                Statistic.AddSupply(printerDevice, supplyCopyKit);
            }
            catch
            {
            }

            try
            {
                // Narrows tonerObservation to the text from "outros" onward, and the fuser block
                // below reads this narrowed text. If "outros" is missing, IndexOf returns -1,
                // Substring throws, and both the transfer unit and this narrowing are skipped.
                tonerObservation = tonerObservation.Substring(tonerObservation.ToLower().IndexOf("outros"));

                int Ini = tonerObservation.ToLower().IndexOf("unidade");
                // The transfer-unit text lies between the first and the last "unidade" in that
                // tail. If only one occurrence exists, the slice is empty, the image search fails,
                // and the supply is not added.
                int End = tonerObservation.ToLower().LastIndexOf("unidade");

                string textIntermediateTransferUnit = tonerObservation.Substring(Ini, End - Ini);

                Supply supplyTransferUnit = new Supply(SupplyType.IntermediateTransferBelt);
                supplyTransferUnit.Description = "Unidade de transferência intermédia";
                supplyTransferUnit.MaxCapacity = -2;
                supplyTransferUnit.ColorantValue = "NoApply";

                if (textIntermediateTransferUnit.ToLower().Contains("substituição") || textIntermediateTransferUnit.ToLower().Contains("reposição") || textIntermediateTransferUnit.ToLower().Contains("substituir") || textIntermediateTransferUnit.ToLower().Contains("repor"))
                {
                    supplyTransferUnit.StatusRemain = supplyTransferUnit.Level = 0;
                }
                else
                {
                    int firstPointRemainingImg = textIntermediateTransferUnit.ToLower().IndexOf("spacer(1).gif");
                    int lastPointRemainingImg = textIntermediateTransferUnit.ToLower().IndexOf("</tr>");

                    string imgRemaining = textIntermediateTransferUnit.Substring(firstPointRemainingImg, lastPointRemainingImg - firstPointRemainingImg);

                    int remainingTonerSatus = 0;

                    if (GetValueAtRigthOf(imgRemaining, "width", ref remainingTonerSatus))
                    {
                        supplyTransferUnit.StatusRemain = supplyTransferUnit.Level = GetStatusPercent(remainingTonerSatus);
                    }
                }

                Statistic.AddSupply(printerDevice, supplyTransferUnit);
            }
            catch
            {
            }

            try
            {
                // The fuser text runs from the last "unidade" to the end of the text.
                int Ini = tonerObservation.ToLower().LastIndexOf("unidade");

                string textFuserUnit = tonerObservation.Substring(Ini);

                Supply supplyFuserUnit = new Supply(SupplyType.Fuser);
                supplyFuserUnit.Description = "Unidade de fusão";
                supplyFuserUnit.MaxCapacity = -2;
                supplyFuserUnit.ColorantValue = "NoApply";

                if (textFuserUnit.ToLower().Contains("substituição") || textFuserUnit.ToLower().Contains("reposição") || textFuserUnit.ToLower().Contains("substituir") || textFuserUnit.ToLower().Contains("repor"))
                {
                    supplyFuserUnit.StatusRemain = supplyFuserUnit.Level = 0;
                }
                else
                {
                    int firstPointRemainingImg = textFuserUnit.ToLower().IndexOf("spacer(1).gif");
                    int lastPointRemainingImg = textFuserUnit.ToLower().IndexOf("</tr>");

                    string imgRemaining = textFuserUnit.Substring(firstPointRemainingImg, lastPointRemainingImg - firstPointRemainingImg);

                    int remainingTonerSatus = 0;

                    if (GetValueAtRigthOf(imgRemaining, "width", ref remainingTonerSatus))
                    {
                        supplyFuserUnit.StatusRemain = supplyFuserUnit.Level = GetStatusPercent(remainingTonerSatus);
                    }
                }

                Statistic.AddSupply(printerDevice, supplyFuserUnit);
            }
            catch
            {
            }
            #endregion
            #endregion
        }
        /// <summary>
        /// Scales a bar width against a 160-pixel full bar, with integer division truncating the
        /// result: 160 gives 100, 40 gives 25, and 100 gives 62. The -2 is returned only if the
        /// arithmetic throws.
        /// </summary>
        private int GetStatusPercent(int statusWidth)
        {
            try
            {
                return (statusWidth * 100) / 160;
            }
            catch (Exception)
            {
                //ignored
            }

            return -2;
        }

        /// <summary>
        /// Finds the first occurrence of point in content, after point is lowercased and stripped
        /// of spaces, then reads the first run of digits after it. For example, width="80" with
        /// point "width" sets value to 80 and returns true. The match against content is
        /// case-sensitive. The method returns false when point is absent, when no digit follows, or
        /// when the digit run fails int.TryParse (for example, when it is too long). Empty content
        /// throws instead, and the callers' catch blocks end up skipping that supply.
        /// </summary>
        private bool GetValueAtRigthOf(string content, string point, ref int value)
        {
            point = point.ToLower().Replace(" ", string.Empty);

            if (string.IsNullOrEmpty(content))
            {
                throw new NullReferenceException("Content is not set");
            }

            if (content.Contains(point))
            {
                content = content.Substring(content.IndexOf(point) + point.Length);

                int firstPoint = -1;

                for (int i = 0; i < content.Length; i++)
                {
                    if (char.IsDigit(content[i]))
                    {
                        firstPoint = i;
                        break;
                    }
                }

                if (firstPoint >= 0)
                {
                    int lastPoint = 0;

                    while (firstPoint + lastPoint < content.Length && char.IsDigit(content[firstPoint + lastPoint]))
                    {
                        lastPoint++;
                    }

                    content = content.Substring(firstPoint, lastPoint);

                    if (int.TryParse(content, out firstPoint))
                    {
                        value = firstPoint;
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Reads one Ricoh-enterprise description and level pair per existing supply, using indexes
        /// 1 through supplies.Count. It then sets the first WasteTonner supply to -3 and copies
        /// each Ricoh level onto the first supply whose description matches exactly. Because the
        /// copy runs after the -3 is set, a matching Ricoh entry for the waste toner replaces that
        /// -3.
        /// </summary>
        private void ReadLevel(List<Supply> supplies, string model)
        {
            List<RicohToner> list = new List<RicohToner>();

            /** Paper Supplies Remaining **/

            for (int i = 0; i < supplies.Count; i++)
            {
                RicohToner paperSupply = new RicohToner(this.printerDevice);
                paperSupply.ClientControlID = ".1.3.6.1.4.1.367.3.2.1.2.24.1.1.3." + (i + 1);
                paperSupply.Description = SnmpHelper.GetResponse(".1.3.6.1.4.1.367.3.2.1.2.24.1.1.3." + (i + 1), this.printerDevice).ToString();

                int paperRemainingTry;

                // A level that does not parse as an integer leaves the RicohToner's Level at its
                // initial value, and that value is still copied if the description matches.
                if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.367.3.2.1.2.24.1.1.5." + (i + 1), this.printerDevice).ToString(), out paperRemainingTry))
                {
                    paperSupply.Level = paperRemainingTry;
                }

                list.Add(paperSupply);
            }
            /** Override the wrong replace status for wastetonnerfullmarksensor **/

            foreach (Supply supply in supplies)
            {
                if (supply.Type.Equals(SupplyType.WasteTonner))
                {
                    supply.StatusRemain = supply.Level = -3;
                    // Only the first supply of that type is marked.
                    break;
                }
            }

            /** Supplies Level **/

            foreach (RicohToner paperSupply in list)
            {
                for (int i = 0; i < supplies.Count; i++)
                {
                    // The match is an exact, case-sensitive string comparison. Supplies with no
                    // matching Ricoh entry keep the levels they already had.
                    if (supplies[i].Description.Equals(paperSupply.Description))
                    {
                        supplies[i].StatusRemain = supplies[i].Level = paperSupply.Level;
                        break;
                    }
                }
            }
        }
    }
}
