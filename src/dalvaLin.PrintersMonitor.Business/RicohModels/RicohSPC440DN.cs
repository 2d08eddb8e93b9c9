/*
 * Gathers statistics for one colour printer model whose supply web page may be in English or
 * Portuguese. Page counters are handed wholly to a Ricoh engine object. LoadSuppliesList first
 * lets the base class build SuppliesList, then overwrites toner and waste levels from fixed
 * printer MIB indexes chosen by colour. It then downloads the supply page once and cuts out four
 * sections in turn: black photoconductor, colour photoconductor, transfer unit and fuser. Each
 * section has its own try block, so a failed parse skips only that supply, while a failed download
 * or SNMP level read ends the whole method.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels.Engines;
using dalvaLin.PrintersMonitor.Business.Events.HtmlHelpers;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels
{
    /// <summary>
    /// Collector for a model whose supply page may be in English or Portuguese. Toner levels are
    /// read from fixed printer MIB indexes, and the other parts come from the web page.
    /// </summary>
    public class RicohSPC440DN : RicohStatistics
    {
        /// <summary>
        /// Built once in the constructor from IpAddressResolved, so a later change to the device
        /// address is not seen by this instance.
        /// </summary>
        readonly string _urlSupplies;

        public RicohSPC440DN(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            // The supply page path includes a "br" segment. The parsing below accepts both English
            // and Portuguese labels.
            _urlSupplies = "http://" + this.printerDevice.IpAddressResolved + "/web/guest/br/webprinter/supply.cgi";

            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");

        }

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
            printerDevice.IsFax = false;
        }

        public override void GetIsScan()
        {
            printerDevice.IsScan = false;
        }

        /// <summary>
        /// The firmware string is two SNMP text values joined by a separator, with the main part
        /// first and the scanner part second.
        /// </summary>
        public override string GetFirmwareVersion()
        {
            try
            {
                string cm = SnmpHelper.GetResponse(".1.3.6.1.4.1.367.3.2.1.1.1.2.0", this.printerDevice).ToString();
                string scanner = SnmpHelper.GetResponse(".1.3.6.1.4.1.367.3.2.1.6.1.1.4.1", this.printerDevice).ToString();

                // Two firmware parts are joined with "¬". If either read throws, an empty string
                // is returned.
                return cm + "¬" + scanner;
            }
            catch
            {
                return string.Empty;
            }
        }

        public override void LoadCountersList()
        {
            // This class sets no counters itself. Every counter comes from the engine, which is
            // given the same printerDevice, so whatever it adds lands on this device.
            Engines.RicohDefaultEngineColorLevel counters = new Engines.RicohDefaultEngineColorLevel(this.printerDevice);
            counters.LoadCountersList();

        }

        public override void LoadSuppliesList()
        {
            #region Loading Supplies Descriptions          

            // The base class fills SuppliesList and the colorant values that the branches below
            // rely on.
            base.LoadSuppliesList();

            #endregion

            #region Loading Supplies Data     
            // The branch order matters. A supply whose colorant is "other" is caught by the first
            // test and only relabelled, so the WasteTonner type test is reached only for supplies
            // whose colorant is none of other, black, cyan, magenta or yellow. A supply matching
            // no branch keeps the level the base class gave it.
            foreach (Supply supplyXerox in printerDevice.SuppliesList)
            {
                // This chain maps each colour to a fixed prtMarkerSuppliesLevel index 1 to 5
                // instead of the supply's own position, so it relies on the printer listing
                // supplies in that order.
                if (supplyXerox.ColorantValue.ToLower() == "other") //Waste Toner Supply
                {
                    supplyXerox.ColorantValue = "NoApply";
                }
                else if (supplyXerox.ColorantValue.ToLower() == "black") //Black Toner Supply
                {
                    // These reads have no try/catch, so an SNMP failure here leaves
                    // LoadSuppliesList before the web page is requested.
                    supplyXerox.Level = supplyXerox.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.1", this.printerDevice);
                }
                else if (supplyXerox.Type == SupplyType.WasteTonner)
                {
                    supplyXerox.Level = supplyXerox.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.2", this.printerDevice);
                }
                else if (supplyXerox.ColorantValue.ToLower() == "cyan") //Cyan Toner Supply
                {
                    supplyXerox.Level = supplyXerox.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.3", this.printerDevice);
                }
                else if (supplyXerox.ColorantValue.ToLower() == "magenta") //Magenta Toner Supply
                {
                    supplyXerox.Level = supplyXerox.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.4", this.printerDevice);
                }
                else if (supplyXerox.ColorantValue.ToLower() == "yellow") //Yellow Toner Supply
                {
                    supplyXerox.Level = supplyXerox.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.5", this.printerDevice);
                }
            }

            #region Reading html supplies

            string html = string.Empty;

            AgentSDK.Log.Debug($"{printerDevice.Model} ({printerDevice.IpAddressResolved}) using parser web supplies loader. Url: {_urlSupplies}");


            // The catch only rethrows, so a failed request reaches the caller and none of the four
            // web supplies are added for this run.
            HttpInspector http = new HttpInspector(_urlSupplies);
            try
            {
                html = http.RequestHTML();
            }
            catch
            {
                throw;
            }

            #region Fotoconductor Black

            try
            {
                // id marks the start of the black entry and colorId marks its end. Both are set
                // from the language the page is detected to be in.
                int blackIni = 0; int blackFim = 0;
                string id = string.Empty; string colorId = string.Empty;

                // The word "supplies" marks the English page, and the Portuguese labels are used
                // otherwise. Each section below repeats this check independently.
                if (html.ToLower().IndexOf("supplies") > -1)
                {
                    blackIni = html.ToLower().IndexOf("photoconductor unit");
                    blackFim = html.ToLower().IndexOf("others");
                    id = "black";
                    colorId = "Color";
                }
                else
                {
                    blackIni = html.ToLower().IndexOf("unidade fotocondutora");
                    blackFim = html.ToLower().IndexOf("outros");
                    id = "preto";
                    colorId = "Cor";
                }



                // The photoconductor section runs from its title up to "others"/"outros". A
                // missing label gives -1 and throws, so that supply is skipped.
                string imageBlackAlerAreaAux = html.Substring(blackIni, blackFim - blackIni);

                // Matched on lower-cased text, so "Preto" or "Black" in the heading is still
                // found. Example: a section reading "... Preto <table ...> ... Cor ..." yields the
                // text from "preto" up to "Cor".
                int idBlack = imageBlackAlerAreaAux.ToLower().IndexOf(id);
                // The colour label is matched case-sensitively so it finds the heading that ends
                // the black entry.
                int idCyan = imageBlackAlerAreaAux.IndexOf(colorId);

                // If colorId is absent, idCyan is -1, the length goes negative and Substring
                // throws. The empty catch then skips the black photoconductor.
                string img = imageBlackAlerAreaAux.Substring(idBlack, idCyan - idBlack);

                // Narrows the black entry to the table that holds its level bar, from the
                // cellpadding attribute to the closing table tag.
                int iIni = img.ToLower().IndexOf("cellpadding");
                int iFim = img.ToLower().IndexOf("/table");

                string tonerImage = img.Substring(iIni, iFim - iIni);
                // The width is taken from the first img after the table's cellpadding, which is
                // the level bar. The table's own width attribute comes before that img and so is
                // not read.
                tonerImage = tonerImage.Substring(tonerImage.ToLower().IndexOf("img"));

                int newWidthWireTonner = 0;

                // Unlike the SPC430DN, a supply is added only when a width is found. There is no
                // check for a replace message here.
                if (GetValueAtRigthOf(tonerImage, "width", ref newWidthWireTonner))
                {
                    Supply copyKit = new Supply(SupplyType.FuserKit);
                    copyKit.Description = "PhotoConductor Black";
                    copyKit.MaxCapacity = -2;
                    copyKit.ColorantValue = "Black";
                    copyKit.Level = copyKit.StatusRemain = GetStatusPercent(newWidthWireTonner);
                    Statistic.AddSupply(printerDevice, copyKit);
                }
            }
            catch
            {
            }
            #endregion

            #region Fotoconductor Color

            try
            {
                int colorIni = 0; int colorFim = 0;

                string colorId = string.Empty;
                // This is the same language test as the black section, and it is repeated here so
                // this block does not depend on variables from the block above.
                if (html.ToLower().IndexOf("supplies") > -1)
                {
                    colorIni = html.ToLower().IndexOf("photoconductor unit");
                    colorFim = html.ToLower().IndexOf("others");
                    colorId = "Color";
                }
                else
                {
                    colorIni = html.ToLower().IndexOf("unidade fotocondutora");
                    colorFim = html.ToLower().IndexOf("outros");
                    colorId = "Cor";

                }
                string imageColorAlerAreaAux = html.Substring(colorIni, colorFim - colorIni);


                // The colour entry runs from the case-sensitive colour heading to the end of the
                // photoconductor section, so the first table after the heading is taken as the
                // colour bar.
                int idCyan = imageColorAlerAreaAux.IndexOf(colorId);

                string cyanSub = imageColorAlerAreaAux.Substring(idCyan);

                int iIni = cyanSub.ToLower().IndexOf("cellpadding");
                int iFim = cyanSub.ToLower().IndexOf("/table");

                string tonerImage = cyanSub.Substring(iIni, iFim - iIni);
                tonerImage = tonerImage.Substring(tonerImage.ToLower().IndexOf("img"));

                int newWidthWireTonner = 0;

                if (GetValueAtRigthOf(tonerImage, "width", ref newWidthWireTonner))
                {
                    Supply copyKit = new Supply(SupplyType.FuserKit);
                    copyKit.Description = "PhotoConductor Color";
                    copyKit.MaxCapacity = -2;
                    copyKit.ColorantValue = "NoApply";
                    copyKit.Level = copyKit.StatusRemain = GetStatusPercent(newWidthWireTonner);
                    Statistic.AddSupply(printerDevice, copyKit);
                }
            }
            catch
            {
            }
            #endregion

            #region Intermediate transfer unit

            try
            {
                int unitTransferIni = 0; int unitTransferFim = 0;
                string firstWord = string.Empty;

                if (html.ToLower().IndexOf("supplies") > -1)
                {
                    // The transfer unit and the fuser both sit between "others"/"outros" and the
                    // waste bottle label. The transfer unit is the text from the first to the last
                    // "unit"/"unidade".
                    unitTransferIni = html.ToLower().IndexOf("others");

                    // In English the section ends at the waste bottle label "waste"; the
                    // Portuguese page uses "frasco" instead.
                    unitTransferFim = html.ToLower().IndexOf("waste");
                    firstWord = "unit";

                }
                else
                {
                    unitTransferIni = html.ToLower().IndexOf("outros");
                    unitTransferFim = html.ToLower().IndexOf("frasco");
                    firstWord = "unidade";
                }


                string imageUnitTransferAlerAreaAux = html.Substring(unitTransferIni, unitTransferFim - unitTransferIni);

                int imageUnitTransferIni = imageUnitTransferAlerAreaAux.ToLower().IndexOf(firstWord);
                // If the section holds only one "unit"/"unidade", the first and last positions are
                // equal and the cut is empty. The cellpadding search then returns -1, Substring
                // throws and the transfer unit is skipped.
                int imageUnitTransferFim = imageUnitTransferAlerAreaAux.ToLower().LastIndexOf(firstWord);

                string imageUnitTransfer = imageUnitTransferAlerAreaAux.Substring(imageUnitTransferIni, imageUnitTransferFim - imageUnitTransferIni);

                int iIni = imageUnitTransfer.ToLower().IndexOf("cellpadding");
                int iFim = imageUnitTransfer.ToLower().IndexOf("/table");

                string transferUnit = imageUnitTransfer.Substring(iIni, iFim - iIni);
                transferUnit = transferUnit.Substring(transferUnit.ToLower().IndexOf("img"));

                int unitTransferIntermediateWidth = 0;

                if (GetValueAtRigthOf(transferUnit, "width", ref unitTransferIntermediateWidth))
                {
                    // This uses the IntermediateTransferUnit type, while the SPC430DN records its
                    // transfer unit as IntermediateTransferBelt.
                    Supply suppliesTransferUnitIntermediate = new Supply(SupplyType.IntermediateTransferUnit);
                    suppliesTransferUnitIntermediate.Description = "Intermediate transfer unit";
                    suppliesTransferUnitIntermediate.MaxCapacity = -2;
                    suppliesTransferUnitIntermediate.ColorantValue = "NoApply";
                    suppliesTransferUnitIntermediate.Level = suppliesTransferUnitIntermediate.StatusRemain = GetStatusPercent(unitTransferIntermediateWidth);
                    Statistic.AddSupply(printerDevice, suppliesTransferUnitIntermediate);
                }
            }
            catch
            {
            }
            #endregion

            #region Fuser

            try
            {
                int unitTransferIni = 0; int unitTransferFim = 0;
                string firstWord = string.Empty;

                if (html.ToLower().IndexOf("supplies") > -1)
                {
                    unitTransferIni = html.ToLower().IndexOf("others");

                    unitTransferFim = html.ToLower().IndexOf("waste");
                    firstWord = "unit";


                }
                else
                {
                    unitTransferIni = html.ToLower().IndexOf("outros");
                    unitTransferFim = html.ToLower().IndexOf("frasco");
                    firstWord = "unidade";
                }





                string imageUnitTransferAlerAreaAux = html.Substring(unitTransferIni, unitTransferFim - unitTransferIni);
                // The fuser is taken as the text after the last "unit"/"unidade" in that section.
                int imageUnitTransferIni = imageUnitTransferAlerAreaAux.ToLower().LastIndexOf(firstWord);

                string imageUnitTransferFusor = imageUnitTransferAlerAreaAux.Substring(imageUnitTransferIni);

                int iIni2 = imageUnitTransferFusor.ToLower().IndexOf("cellpadding");

                int iFim2 = imageUnitTransferFusor.ToLower().IndexOf("/table");

                string fuserImage = imageUnitTransferFusor.Substring(iIni2, iFim2 - iIni2);
                fuserImage = fuserImage.Substring(fuserImage.ToLower().IndexOf("img"));

                int fuserImageUnitTransferWidth = 0;

                if (GetValueAtRigthOf(fuserImage, "width", ref fuserImageUnitTransferWidth))
                {
                    // The fuser is added only when a bar width was parsed. With no width, nothing
                    // is recorded, rather than a supply with a default level.
                    Supply supplyFusorKit = new Supply(SupplyType.Fuser);
                    supplyFusorKit.Description = "Fusing unit";
                    supplyFusorKit.MaxCapacity = -2;
                    supplyFusorKit.ColorantValue = "NoApply";
                    supplyFusorKit.Level = supplyFusorKit.StatusRemain = GetStatusPercent(fuserImageUnitTransferWidth);
                    Statistic.AddSupply(printerDevice, supplyFusorKit);
                }

            }
            catch
            {
            }
            #endregion
            #endregion
            #endregion
        }
        /// <summary>
        /// Same 160-pixel scale as the SPC430DN. Example: width 40 gives 25.
        /// </summary>
        private int GetStatusPercent(int statusWidth)
        {
            try
            {
                // Example: width 160 gives 100 and width 200 gives 125. The multiplication runs
                // unchecked, so a very large width wraps instead of throwing.
                return (statusWidth * 100) / 160;
            }
            catch (Exception)
            {
                //ignored
            }

            return -2;
        }

        /// <summary>
        /// Example: 'img src="x" width="128" height="8"' with "width" yields 128, which
        /// GetStatusPercent turns into 80.
        /// </summary>
        private bool GetValueAtRigthOf(string content, string point, ref int value)
        {
            point = point.ToLower().Replace(" ", string.Empty);

            if (string.IsNullOrEmpty(content))
            {
                // Every caller in this file wraps the call in a catch-all, so empty content only
                // drops that one supply.
                throw new NullReferenceException("Content is not set");
            }

            if (content.Contains(point))
            {
                // Only the first occurrence of point is used. If it has no digits, the scan runs
                // on into later attributes. For example, 'width=x height=10' yields 10.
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

                    // The bounds check lets a digit run that ends the string finish cleanly,
                    // without indexing past the end.
                    while (firstPoint + lastPoint < content.Length && char.IsDigit(content[firstPoint + lastPoint]))
                    {
                        lastPoint++;
                    }

                    content = content.Substring(firstPoint, lastPoint);

                    // A digit run too long for Int32 fails TryParse, so value is left unchanged
                    // and the method returns false.
                    if (int.TryParse(content, out firstPoint))
                    {
                        value = firstPoint;
                        return true;
                    }
                }
            }

            return false;
        }
    }
}
