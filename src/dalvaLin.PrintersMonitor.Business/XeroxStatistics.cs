/*
 * Reads Xerox printer data over SNMP for one device. GetXeroxInstance corrects the device's model
 * string and returns the matching model subclass, or XeroxDefaultModel for any other name; the
 * methods here give the behavior those subclasses inherit unless they override it. Capability
 * flags come from walking the Host Resources device-description column and matching words in each
 * row. Counters come from OIDs whose sub-unit index GetSubUnit finds first with a similar walk.
 * Supplies are walked from the Printer MIB supplies table, then each description is parsed for a
 * part or serial number, a part-number table may replace the capacity, and a remaining value is
 * set. All methods read and write the inherited printerDevice; GetXeroxInstance rewrites its
 * Model, and LoadCountersList and LoadSuppliesList branch on that rewritten value.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels.Engines;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels.Interfaces;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using Supply = dalvaLin.Monitor.Business.Supplies.Supply;
using SupplyType = dalvaLin.Monitor.Business.Supplies.SupplyType;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers
{
    /// <summary>
    /// Specific Manufacturer Class
    /// </summary>
    public abstract class XeroxStatistics : Statistic
    {
        /// <summary>
        /// Printer MIB supplies-table column prefixes for device index 1. LoadSuppliesList appends
        /// the supply index it walked from the description column, so for supply 3 the level is
        /// read at .1.3.6.1.2.1.43.11.1.1.9.1.3.
        /// </summary>
        private const string OID_CAPACITY = ".1.3.6.1.2.1.43.11.1.1.8.1.";
        private const string OID_LEVEL = ".1.3.6.1.2.1.43.11.1.1.9.1.";
        private const string OID_TYPE = ".1.3.6.1.2.1.43.11.1.1.5.1.";
        private const string OID_UNIT = ".1.3.6.1.2.1.43.11.1.1.7.1.";
        /// <summary>
        /// Printer MIB colorant-table column. LoadSuppliesList reads the row whose index equals the
        /// supply's own index and passes its text to GetColorantValue.
        /// </summary>
        private const string OID_COLORANT_VALUE = ".1.3.6.1.2.1.43.12.1.1.4.1.";

        #region " Constructors "

        protected XeroxStatistics()
        {
        }

        #endregion

        #region " Methods "

        /// <summary>
        /// Turns the device's model string into the matching model subclass. The model is corrected
        /// in place on printerDevice before the switch, so the caller and later methods such as
        /// LoadCountersList see the corrected name. Matching is on the whole lower-cased string, so
        /// any name not listed, including one with extra words or different spacing, gets
        /// XeroxDefaultModel.
        /// </summary>
        internal static XeroxStatistics GetXeroxInstance(Monitor.Business.PrinterDevice printerDevice)
        {
            // LoadModelName fills printerDevice.Model, and every later step in this method reads
            // that value.
            LoadModelName(ref printerDevice);
            
            // Only the last character is dropped, not the text after the comma: "WorkCentre Pro
            // 55," becomes "WorkCentre Pro 55".
            if (printerDevice.Model.Contains(","))
                printerDevice.Model = printerDevice.Model.Substring(0, printerDevice.Model.Length - 1);

            // The "700" test is exact and case-sensitive, while "multifunction printer" is a
            // case-insensitive substring test. In both cases the model is replaced by the Printer
            // MIB general printer-name value with leading spaces removed. This runs before the
            // "4112" check, so a printer name of exactly "4112" is refined again by the next step.
            if (printerDevice.Model == "700" || printerDevice.Model.ToLower().Contains("multifunction printer"))
                printerDevice.Model = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.5.1.1.16.1", printerDevice).ToString().TrimStart();

            // For "4112" the model comes from another OID: the text after the last colon, with
            // double quotes removed. A value such as a:b:"4127" gives 4127. Text without a colon
            // is kept whole, because Split then returns one element.
            if (printerDevice.Model == "4112")
            {
                string[] auxModel = SnmpHelper.GetResponse(".1.3.6.1.4.1.2699.1.2.1.2.1.1.3.1", printerDevice).ToString()
                                                                                            .Split(':');
                printerDevice.Model = auxModel[auxModel.Length - 1].Replace("\"", "");
            }
            
            XeroxStatistics xeroxStatistics;
            // Several cases share one class, for example "workcentre 7120" and "workcentre 7125",
            // and the short and long names mapped to Xerox4112Eps and XeroxFujiDocuPrintCM405df.
            // Every case passes the same printerDevice to its constructor.
            switch (printerDevice.Model.ToLower())
            {
                case "phaser 6180mfp-d":
                    xeroxStatistics = new XeroxModels.XeroxPhaser6180MFP_D(printerDevice);
                    break;
                case "phaser 3200mfp":
                    xeroxStatistics = new XeroxModels.XeroxPhaser3200MFP(printerDevice);
                    break;
                case "phaser 4510n":
                    xeroxStatistics = new XeroxModels.XeroxPhaser4510N(printerDevice);
                    break;
                case "phaser 6300n":
                case "phaser 6300dn":
                    xeroxStatistics = new XeroxModels.XeroxPhaser6300DN(printerDevice);
                    break;
                case "workcentre 7232":
                    xeroxStatistics = new XeroxModels.XeroxWorkCentre7232(printerDevice);
                    break;
                case "workcentre 4150":
                    xeroxStatistics = new XeroxModels.XeroxWorkCentre4150(printerDevice);
                    break;
                case "workcentre pro 238":
                    xeroxStatistics = new XeroxModels.XeroxWorkCentrePro238(printerDevice);
                    break;
                case "workcentre pro 35":
                    xeroxStatistics = new XeroxModels.XeroxWorkCentrePro35(printerDevice);
                    break;
                case "workcentre m20i":
                    xeroxStatistics = new XeroxModels.XeroxWorkCentreM20i(printerDevice);
                    break;
                case "workcentre 24":
                    xeroxStatistics = new XeroxModels.XeroxWorkCentre24(printerDevice);
                    break;
                case "workcentre 7132":
                    xeroxStatistics = new XeroxModels.XeroxWorkCentre7132(printerDevice);
                    break;
                case "docucolor 1632":
                    xeroxStatistics = new XeroxModels.XeroxDocuColor1632(printerDevice);
                    break;
                case "phaser 8860":
                    xeroxStatistics = new XeroxModels.XeroxPhaser8860(printerDevice);
                    break;
                case "phaser 3250":
                    xeroxStatistics = new XeroxModels.XeroxPhaser3250(printerDevice);
                    break;
                case "colorqube 9203":
                    xeroxStatistics = new XeroxModels.XeroxColorQube_9203(printerDevice);
                    break;
                case "phaser 3300mfp":
                    xeroxStatistics = new XeroxModels.XeroxPhaser3300MFP(printerDevice);
                    break;
                case "phaser 3635mfp":
                    xeroxStatistics = new XeroxModels.XeroxPhaser3635MFP(printerDevice);
                    break;
                case "d125":
                    xeroxStatistics = new XeroxModels.XeroxD125(printerDevice);
                    break;
                case "colorqube 8570dn":
                    xeroxStatistics = new XeroxModels.XeroxColorqube8570dn(printerDevice);
                    break;
                case "workcentre 6400x":
                case "workcentre pro 55,":
                case "workcentre pro 55":
                    xeroxStatistics = new XeroxModels.XeroxWorkCentre6400X(printerDevice);
                    break;
                case "workcentre 7845":
                    xeroxStatistics = new XeroxModels.XeroxWorkCentre7845(printerDevice);
                    break;
                case "phaser 7500dn":
                    xeroxStatistics = new XeroxModels.XeroxPhaser7500DN(printerDevice);
                    break;
                case "phaser 5550dn":
                    xeroxStatistics = new XeroxModels.XeroxPhaser5550DN(printerDevice);
                    break;
                case "workcentre 5230":
                    xeroxStatistics = new XeroxModels.XeroxWorkCentre5230(printerDevice);
                    break;
                case "workcentre pro 123":
                    xeroxStatistics = new XeroxModels.XeroxWorkCenterPro123(printerDevice);
                    break;
                case "phaser 6280dn":
                    xeroxStatistics = new XeroxModels.XeroxPhaser6280dn(printerDevice);
                    break;
                case "workcentre 7435":
                    xeroxStatistics = new XeroxModels.XeroxWorkCentre7435(printerDevice);
                    break;
                case "workcentre 7556":
                    xeroxStatistics = new XeroxModels.XeroxWorkCentre7556(printerDevice);
                    break;
                case "workcentre 5755":
                    xeroxStatistics = new XeroxModels.XeroxWorkCentre5755(printerDevice);
                    break;
                case "workcentre 5845":
                    xeroxStatistics = new XeroxModels.XeroxWorkCentre5845(printerDevice);
                    break;
                case "workcentre 5875":
                    xeroxStatistics = new XeroxModels.XeroxWorkCentre5875(printerDevice);
                    break;
                case "workcentre ec7856":
                    xeroxStatistics = new XeroxModels.XeroxWorkCentreEC7856(printerDevice);
                    break;
                case "workcentre 7970":
                    xeroxStatistics = new XeroxModels.XeroxWorkCentre7970(printerDevice);
                    break;
                case "phaser 8560dn":
                    xeroxStatistics = new XeroxModels.XeroxPhaser8560DN(printerDevice);
                    break;
                case "workcentre 7835":
                    xeroxStatistics = new XeroxModels.XeroxWorkCentre7835(printerDevice);
                    break;
                case "workcentre 7665":
                    xeroxStatistics = new XeroxModels.XeroxWorkCentre7665(printerDevice);
                    break;
                case "phaser 8860mfp":
                    xeroxStatistics = new XeroxModels.XeroxPhaser8860MFP(printerDevice);
                    break;
                case "colorqube 8870":
                    xeroxStatistics = new XeroxModels.XeroxColorqube8870(printerDevice);
                    break;
                case "workcentre 3550":
                    xeroxStatistics = new XeroxModels.XeroxWorkCentre3550(printerDevice);
                    break;
                case "workcentre 3655x":
                    xeroxStatistics = new XeroxModels.XeroxWorkCentre3655X(printerDevice);
                    break;
                case "workcentre 6655":
                    xeroxStatistics = new XeroxModels.XeroxWorkCentre6655(printerDevice);
                    break;
                case "workcentre 7535":
                    xeroxStatistics = new XeroxModels.XeroxWorkCentre7535(printerDevice);
                    break;
                case "workcentre 7335":
                    xeroxStatistics = new XeroxModels.XeroxWorkCentre7335(printerDevice);
                    break;
                case "workcentre 7120":
                case "workcentre 7125":
                    xeroxStatistics = new XeroxModels.XeroxWorkCentre7120(printerDevice);
                    break;
                case "workcentre 4250":
                    xeroxStatistics = new XeroxModels.XeroxWorkCentre4250(printerDevice);
                    break;
                case "workcentre 7855":
                    xeroxStatistics = new XeroxModels.XeroxWorkCentre7855(printerDevice);
                    break;
                case "phaser 6360dn":
                    xeroxStatistics = new XeroxModels.XeroxPhaser6360DN(printerDevice);
                    break;
                case "docucolor 252":
                    xeroxStatistics = new XeroxModels.XeroxDocuColor252(printerDevice);
                    break;
                case "color c75":
                    xeroxStatistics = new XeroxModels.XeroxColorC75(printerDevice);
                    break;
                case "phaser 6180mfp-n":
                    xeroxStatistics = new XeroxModels.XeroxPhaser6180MFPN(printerDevice);
                    break;
                case "phaser 7800dn":
                    xeroxStatistics = new XeroxModels.XeroxPhaser7800DN(printerDevice);
                    break;
                case "phaser 6500n":
                    xeroxStatistics = new XeroxModels.XeroxPhaser6500N(printerDevice);
                    break;
                case "phaser 4600":
                    xeroxStatistics = new XeroxModels.XeroxPhaser4600(printerDevice);
                    break;
                case "phaser 6700dn":
                    xeroxStatistics = new XeroxModels.XeroxPhaser6700DN(printerDevice);
                    break;
                case "workcentre 7830":
                    xeroxStatistics = new XeroxModels.XeroxWorkCentre7830(printerDevice);
                    break;
                case "workcentre 3655s":
                    xeroxStatistics = new XeroxModels.XeroxWorkCentre3655s(printerDevice);
                    break;
                case "colorqube 9301":
                    xeroxStatistics = new XeroxModels.XeroxColorQube9301(printerDevice);
                    break;
                case "workcentre 5855":
                    xeroxStatistics = new XeroxModels.XeroxWorkCentre5855(printerDevice);
                    break;
                case "workcentre 3210":
                    xeroxStatistics = new XeroxModels.XeroxWorkCentre3210(printerDevice);
                    break;
                case "workcentre 7220":
                    xeroxStatistics = new XeroxModels.XeroxWorkCentre7220(printerDevice);
                    break;
                case "700/700i digital color press":
                    xeroxStatistics = new XeroxModels.Xerox700DigitalColorPress(printerDevice);
                    break;
                case "d95":
                    xeroxStatistics = new XeroxModels.XeroxD95(printerDevice);
                    break;
                case "workcentre m123":
                    xeroxStatistics = new XeroxModels.XeroxWorkCentreM123(printerDevice);
                    break;
                case "workcentre 5945":
                    xeroxStatistics = new XeroxModels.XeroxWorkCentre5945(printerDevice);
                    break;
                case "workcentre 5890":
                    xeroxStatistics = new XeroxModels.XeroxWorkCentre5890(printerDevice);
                    break;
                case "color c70":
                    xeroxStatistics = new XeroxModels.XeroxColorC70(printerDevice);
                    break;
                case "phaser 3260":
                    xeroxStatistics = new XeroxModels.XeroxPhaser3260(printerDevice);
                    break;
                case "workcentre 5955":
                    xeroxStatistics = new XeroxModels.XeroxWorkCentre5955(printerDevice);
                    break;
                case "phaser 3330":
                    xeroxStatistics = new XeroxModels.XeroxPhaser3330(printerDevice);
                    break;
                case "versalink b400":
                    xeroxStatistics = new XeroxModels.XeroxVersaLinkB400(printerDevice);
                    break;
                case "versalink c400":
                    xeroxStatistics = new XeroxModels.XeroxVersaLinkC400(printerDevice);
                    break;
                case "workcentre 3335":
                    xeroxStatistics = new XeroxModels.XeroxWorkCentre3335(printerDevice);
                    break;
                case "versalink c405":
                    xeroxStatistics = new XeroxModels.XeroxVersaLinkC405(printerDevice);
                    break;
                case "phaser 6510":
                    xeroxStatistics = new XeroxModels.XeroxPhaser6510(printerDevice);
                    break;
                case "workcentre 6515":
                    xeroxStatistics = new XeroxModels.XeroxWorkCentre6515(printerDevice);
                    break; 
                case "workcentre 6605dn":
                    xeroxStatistics = new XeroxModels.XeroxWorkCentre6605dn(printerDevice);
                    break;
                case "workcentre 3345":
                    xeroxStatistics = new XeroxModels.XeroxWorkCentre3345(printerDevice);
                    break;
                case "colorqube 8900x":
                    xeroxStatistics = new XeroxModels.XeroxColorQube8900X(printerDevice);
                    break;
                case "color ex c60-c70":
                    xeroxStatistics = new XeroxModels.XeroxColorEXC60C70(printerDevice);
                    break;
                case "colorqube 8880dn":
                    xeroxStatistics = new XeroxModels.XeroxColorQube8880DN(printerDevice);
                    break;
                case "workcentre 7525":
                case "workcentre 7545":
                    xeroxStatistics = new XeroxModels.XeroxWorkCentre7525(printerDevice);
                    break;
                // Plain "4112" reaches this case only when the refinement above returned that same
                // text; otherwise the refined value is matched instead.
                case "4112":
                case "4112 eps":
                case "x4127":
                case "4127eps":
                case "4127":
                    xeroxStatistics = new XeroxModels.Xerox4112Eps(printerDevice);
                    break;
                case "altalink b8075":
                    xeroxStatistics = new XeroxModels.XeroxAltaLinkB8075(printerDevice);
                    break;
                case "altalink b8045":
                case "altalink b8065":
                case "altalink b8090":
                    xeroxStatistics = new XeroxModels.XeroxAltaLinkB8090(printerDevice);
                    break;
                case "altalink b8055":
                    xeroxStatistics = new XeroxModels.XeroxAltaLinkB8055(printerDevice);
                    break;
                case "altalink c8030":
                case "altalink c8035":
                    xeroxStatistics = new XeroxModels.XeroxAltaLinkC8035(printerDevice);
                    break;
                case "altalink c8045":
                    xeroxStatistics = new XeroxModels.XeroxAltaLinkC8045(printerDevice);
                    break;
                case "altalink c8055":
                    xeroxStatistics = new XeroxModels.XeroxAltaLinkC8055(printerDevice);
                    break;
                case "altalink c8070":
                    xeroxStatistics = new XeroxModels.XeroxAltaLinkC8070(printerDevice);
                    break;
                case "versalink b405":
                case "versalink b405dn mfp":
                    xeroxStatistics = new XeroxModels.XeroxVersalinkB405(printerDevice);
                    break;
                case "versalink b600":
                case "versalink b600dn":
                    xeroxStatistics = new XeroxModels.XeroxVersalinkB600(printerDevice);
                    break;
                case "workcentre 7775":
                    xeroxStatistics = new XeroxModels.XeroxWorkCenter7775(printerDevice);
                    break;
                case "workcentre 3225":
                    xeroxStatistics = new XeroxModels.XeroxWorkCenter3225(printerDevice);
                    break;
                case "color 570":
                    xeroxStatistics = new XeroxModels.XeroxColor570(printerDevice);
                    break;
                // Short model numbers and their full "docuprint" or "docucentre" names all select
                // the same class, so either form a device reports is handled alike.
                case "sc2020":
                case "m455":
                case "cm415":
                case "c5005":
                case "p455":
                case "m465":
                case "cm405":
                case "docucentre sc2020":
                case "docuprint m455 df":
                case "docuprint cm415":
                case "docuprint cm415 ap":
                case "docuprint c5005":
                case "docuprint c5005d":
                case "docuprint p455d":
                case "docuprint m465":
                case "docuprint m465 ap":
                case "docuprint cm405 df":
                    xeroxStatistics = new XeroxModels.XeroxFujiDocuPrintCM405df(printerDevice);
                    break;
                case "workcentre 3325":
                    xeroxStatistics = new XeroxModels.XeroxWorkCenter3325(printerDevice);
                    break;
                case "versalink c600":
                    xeroxStatistics = new XeroxModels.XeroxVersalinkC600(printerDevice);
                    break;
                case "versalink c7030":
                    xeroxStatistics = new XeroxModels.XeroxVersaLinkC7030(printerDevice);
                    break;
                case "phaser 4620":
                    xeroxStatistics = new XeroxModels.XeroxPhaser4620(printerDevice);
                    break;
                case "versalink b605":
                case "versalink b605s mfp":
                    xeroxStatistics = new XeroxModels.XeroxVersaLinkB605(printerDevice);
                    break;
                case "phaser 4622":
                    xeroxStatistics = new XeroxModels.XeroxPhaser4622(printerDevice);
                    break;
                case "color 560":
                    xeroxStatistics = new XeroxModels.XeroxColor560(printerDevice);
                    break;
                case "colorqube 8580dn":
                    xeroxStatistics = new XeroxModels.XeroxColorQube8580DN(printerDevice);
                    break;
                case "colorqube 9303":
                    xeroxStatistics = new XeroxModels.XeroxColorQube9303(printerDevice);
                    break;
                case "b210":
                    xeroxStatistics = new XeroxModels.XeroxB210(printerDevice);
                    break;
                case "versalink c7020":
                    xeroxStatistics = new XeroxModels.XeroxVersaLinkC7020(printerDevice);
                    break;
                case "altalink c8155":
                    xeroxStatistics = new XeroxModels.XeroxAltaLinkC8155(printerDevice);
                    break;
                case "altalink c8170":
                    xeroxStatistics = new XeroxModels.XeroxAltaLinkC8170(printerDevice);
                    break;
                case "altalink c8135":
                    xeroxStatistics = new XeroxModels.XeroxAltaLinkC8135(printerDevice);
                    break;
                case "versalink c505":
                    xeroxStatistics = new XeroxModels.XeroxVersaLinkC505S(printerDevice);
                    break;
                case "altalink c8145":
                    xeroxStatistics = new XeroxModels.XeroxAltaLink8145(printerDevice);
                    break;
                case "altalink c8130":
                    xeroxStatistics = new XeroxModels.XeroxAltaLink8130(printerDevice);
                    break;
                case "primelink c9065":
                    xeroxStatistics = new XeroxModels.XeroxPrimeLinkC9065(printerDevice);
                    break;
                case "c315":
                    xeroxStatistics = new XeroxModels.XeroxC315(printerDevice);
                    break;
                case "versalink c7025":
                    xeroxStatistics = new XeroxModels.XeroxVersaLinkC7025(printerDevice);
                    break;
                case "versalink c7120":
                    xeroxStatistics = new XeroxModels.XeroxVersaLinkC7120(printerDevice);
                    break;
                case "primelink c9070":
                    xeroxStatistics = new XeroxModels.XeroxPrimeLinkC9070(printerDevice);
                    break;
                case "c235":
                    xeroxStatistics = new XeroxModels.XeroxC235(printerDevice);
                    break;
                case "b315":
                    xeroxStatistics = new XeroxModels.XeroxB315(printerDevice);
                    break;
                case "b230":
                    xeroxStatistics = new XeroxModels.XeroxB230(printerDevice);
                    break;
                case "b310":
                    xeroxStatistics = new XeroxModels.XeroxB310(printerDevice);
                    break;
                case "versalink c7130":
                    xeroxStatistics = new XeroxModels.XeroxVersaLinkC7130(printerDevice);
                    break;
                case "versalink c7125":
                    xeroxStatistics = new XeroxModels.XeroxVersaLinkC7125(printerDevice);
                    break;
                case "versalink b7125":
                    xeroxStatistics = new XeroxModels.XeroxVersaLinkB7125(printerDevice);
                    break;
                case "versalink b7130":
                    xeroxStatistics = new XeroxModels.XeroxVersaLinkB7130(printerDevice);
                    break;
                case "versalink b610":
                    xeroxStatistics = new XeroxModels.XeroxVersaLinkB610(printerDevice);
                    break;
                case "workcentre 7225":
                    xeroxStatistics = new XeroxModels.XeroxWorkCentre7225(printerDevice);
                    break;
                case "apeos c3570":
                    xeroxStatistics = new XeroxModels.XeroxFujiApeosC3570(printerDevice);
                    break;
                case "versalink c8000":
                    xeroxStatistics = new XeroxModels.XeroxVersaLinkC8000(printerDevice);
                    break;
                // Every path assigns xeroxStatistics, so the factory never returns null.
                default:
                    xeroxStatistics = new XeroxModels.Engines.XeroxDefaultModel(printerDevice);
                    break;
            }
            
            return xeroxStatistics;
        }

        /// <summary>
        /// Walks the Host Resources device-description column row by row and sets IsScan true as
        /// soon as a description contains "scanner" in any case. GetNextResponse moves
        /// idDescription to the next row's OID by ref, and that row's text is then read with a
        /// separate GET.
        /// </summary>
        public override void GetIsScan()
        {
            // Starting column. It is replaced on each step by the full OID of the next row.
            string idDescription = "1.3.6.1.2.1.25.3.2.1.3";
            string dText = string.Empty;
            while (true)
            {
                try
                {
                    SnmpHelper.GetNextResponse(ref idDescription, printerDevice);
                    // Leaving the column means every row was checked without a match, and the flag
                    // is then cleared after the loop.
                    if (!(idDescription.IndexOf("1.3.6.1.2.1.25.3.2.1.3") > -1))
                        break;
                }
                catch
                {
                    // A failed step does not end the loop. The GET below is still tried on the
                    // current OID, and the loop ends only when that GET fails, its text is empty,
                    // or a later step leaves the column.
                    printerDevice.IsScan = false;
                }
                try
                {
                    // A dot is put in front of the walked OID for the GET.
                    dText = SnmpHelper.GetResponse($".{idDescription}", printerDevice).ToString();
                    if (dText.ToLower().IndexOf("scanner") > -1)
                    {
                        printerDevice.IsScan = true;
                        // Returning here skips the reset after the loop, so the true value stays.
                        return;
                    }
                }
                catch
                {
                    break;
                }
                // An empty description ends the walk, as a failed GET does. Both fall through to
                // IsScan = false.
                if (dText.Length == 0) break;
            }
            printerDevice.IsScan = false;
        }

        /// <summary>
        /// Same walk as GetIsScan, matching "fax" instead. Any description containing those
        /// letters, such as "Internet Fax", sets IsFax true.
        /// </summary>
        public override void GetIsFax()
        {
            string idDescription = "1.3.6.1.2.1.25.3.2.1.3";
            string dText = string.Empty;
            while (true)
            {
                try
                {
                    SnmpHelper.GetNextResponse(ref idDescription, printerDevice);
                    if (!(idDescription.IndexOf("1.3.6.1.2.1.25.3.2.1.3") > -1))
                        break;
                }
                catch
                {
                    printerDevice.IsFax = false;
                }
                try
                {
                    dText = SnmpHelper.GetResponse($".{idDescription}", printerDevice).ToString();
                    if (dText.ToLower().IndexOf("fax") > -1)
                    {
                        printerDevice.IsFax = true;
                        return;
                    }
                }
                catch
                {
                    break;
                }
                if (dText.Length == 0) break;
            }
            printerDevice.IsFax = false;
        }

        /// <summary>
        /// Same walk as GetIsScan, matching "copy" or "copier". Unlike the other two walks, the
        /// walked OID is passed to GetResponse as it is, with no dot put in front.
        /// </summary>
        public override void GetIsCopier()
        {
            string idDescription = "1.3.6.1.2.1.25.3.2.1.3";
            string dText = string.Empty;
            while (true)
            {
                try
                {
                    SnmpHelper.GetNextResponse(ref idDescription, printerDevice);
                    if (!(idDescription.IndexOf("1.3.6.1.2.1.25.3.2.1.3") > -1))
                        break;
                }
                catch
                {
                    printerDevice.IsCopier = false;
                }
                try
                {
                    dText = SnmpHelper.GetResponse($"{idDescription}", printerDevice).ToString();
                    if (dText.ToLower().IndexOf("copy") > -1 || dText.ToLower().IndexOf("copier") > -1)
                    {
                        printerDevice.IsCopier = true;
                        return;
                    }
                }
                catch
                {
                    break;
                }
                if (dText.Length == 0) break;
            }
            printerDevice.IsCopier = false;
        }

        /// <summary>
        /// Reads the process-colorant count of marker 1 on device 1 from the Printer MIB marker
        /// table. More than one colorant means a color device: 4 gives true, while 1 or 0 gives
        /// false. A read error also gives false.
        /// </summary>
        public override void GetIsColor()
        {
            // Marker index added to the end of the OID, so only the first marker is checked.
            var intColor = 1;
            try
            {
                var value = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.10.2.1.6.1." + intColor, printerDevice);
                
                if (value > 1)
                    printerDevice.IsColor = true;
                else
                    printerDevice.IsColor = false;
            }
            catch
            {
                printerDevice.IsColor = false;
            }
        }
        /// <summary>
        /// Returns the text of row 2 of the Host Resources installed-software name column. No try
        /// is used, so a failed read goes up to the caller.
        /// </summary>
        public override string GetFirmwareVersion()
        {
            return SnmpHelper.GetResponse(".1.3.6.1.2.1.25.6.3.1.2.2", printerDevice).ToString();
        }

        /// <summary>
        /// Reads the serial number from a constant OID. If the value contains "rlu" in any case,
        /// every space is removed: "RLU 12 34" becomes "RLU1234". Other values are returned as
        /// read.
        /// </summary>
        public override string GetSerialNumber()
        {
            string serialNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.253.8.53.3.2.1.3.1", printerDevice).ToString();

            if (serialNumber.ToLower().IndexOf("rlu") > -1)
                serialNumber = serialNumber.Replace(" ", "");

            return serialNumber;
        }

        /// <summary>
        /// Fills the device's counter list. VersaLink models go to XeroxVersaLinkEngine. All other
        /// models first find which hrDevice rows are the copy, fax, internet-fax and scanner units,
        /// then read OIDs of the form .1.3.6.1.4.1.253.8.53.13.2.1.6.{unit}.20.{counter} for unit 1
        /// and for each unit found. Last, color-level counters are added for a few ColorQube and
        /// Phaser models.
        /// </summary>
        public override void LoadCountersList()
        {
            // This is a substring test, so any model name containing "versalink" goes to the
            // engine and none of the reads below are done.
            if (printerDevice.Model.ToLower().Contains("versalink"))
                new XeroxVersaLinkEngine(printerDevice).LoadCountersList();
            else
            {
                // These ids are substituted into the counter OIDs as the sub-unit arc. idPDL is
                // always "1". The other ids come from GetSubUnit, which leaves any role it does not
                // find empty, so the Length checks below skip the sub-units the device lacks.
                string[] oidSubUnits = new string[6];
                // Duplex, FaxPrinted, ImgSent and Outbound use this value, so those four are read
                // whatever discovery finds.
                string idPDL = "1";
                string idCopyType = string.Empty;
                string idFaxType = string.Empty;
                string idInternalFaxType = string.Empty;
                string idScanType = string.Empty;
                string idPostscriptType = string.Empty;
                // Host Resources device-description column. GetSubUnit walks the table from here.
                string oidDescription = "1.3.6.1.2.1.25.3.2.1.3";

                try
                {
                    // oidSubUnits[0] = idCopyType
                    // oidSubUnits[1] = idFaxType
                    // oidSubUnits[2] = idInternalFaxType
                    // oidSubUnits[3] = idScanType
                    // oidSubUnits[4] = idPostscriptType

                    oidSubUnits = GetSubUnit(oidDescription);
                    if(oidSubUnits[0] != null && oidSubUnits[0].Length > 0)
                    {
                        idCopyType = oidSubUnits[0];
                    }

                    if(oidSubUnits[1] != null && oidSubUnits[1].Length > 0)
                    {
                        idFaxType = oidSubUnits[1];
                    }

                    if (oidSubUnits[2] != null && oidSubUnits[2].Length > 0)
                    {
                        idInternalFaxType = oidSubUnits[2];
                    }

                    if (oidSubUnits[3] != null && oidSubUnits[3].Length > 0)
                    {
                        idScanType = oidSubUnits[3];
                    }

                    if (oidSubUnits[4] != null && oidSubUnits[4].Length > 0)
                    {
                        idPostscriptType = oidSubUnits[4];
                    }
                }
                catch (Exception e)
                {
                    // If discovery throws, the error is shown and the method goes on with every
                    // discovered id empty. General and the unit-1 counters are still added; the
                    // per-unit counters are not.
                    ShowErrorMessage($"An error occurred while trying to get values from {oidDescription}", $"Exception: {e}");
                }
                #region COUNTER DISABLE

                // General
                var counter = new Counter(CounterType.GENERAL)
                {
                    Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice),
                    Color = 0,
                    Mono = 0
                };
                // None of the reads from here on are inside a try. An exception from any one of
                // them ends the method with only the counters already added.
                AddCounter(printerDevice, counter);

                // Duplex
                counter = new Counter(CounterType.DUPLEX)
                {
                    Mono = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.253.8.53.13.2.1.6.{idPDL}.20.7", printerDevice), 
                    Color = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.253.8.53.13.2.1.6.{idPDL}.20.29", printerDevice)
                };
                // Totals here are the sum of the mono and color reads: 120 mono and 30 color give
                // 150.
                counter.Total = counter.Mono + counter.Color;

                AddCounter(printerDevice, counter);

                // Copy
                if (idCopyType.Length > 0)
                {
                    // Built only when a copy unit was found. Without one, no COPIED counter is
                    // added at all, rather than one holding zeros.
                    counter = new Counter(CounterType.COPIED)
                    {
                        Mono = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.253.8.53.13.2.1.6.{idCopyType}.20.3", printerDevice), 
                        Color = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.253.8.53.13.2.1.6.{idCopyType}.20.25", printerDevice)
                    };
                    counter.Total = counter.Mono + counter.Color;

                    AddCounter(printerDevice, counter);
                }

                // FaxPrinted
                counter = new Counter(CounterType.FAXPRINTED);
                // FaxPrinted adds up two units: the copy unit's arcs 5 and 27 when that unit
                // exists, and always unit 1's arcs 9 and 31. Copy-unit mono 10 and unit-1 mono 5
                // give Mono 15. Without a copy unit, the += lines add to the values the new
                // Counter starts with.
                if(idCopyType.Length > 0)
                {
                    counter.Mono = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.253.8.53.13.2.1.6.{idCopyType}.20.5", printerDevice);
                    counter.Color = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.253.8.53.13.2.1.6.{idCopyType}.20.27", printerDevice);
                }

                counter.Mono += SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.253.8.53.13.2.1.6.{idPDL}.20.9", printerDevice);
                counter.Color += SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.253.8.53.13.2.1.6.{idPDL}.20.31", printerDevice);
                counter.Total = counter.Mono + counter.Color;

                AddCounter(printerDevice, counter);

                // ImgSent
                counter = new Counter(CounterType.IMGSENT)
                {
                    Mono = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.253.8.53.13.2.1.6.{idPDL}.20.44", printerDevice),
                    Color =SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.253.8.53.13.2.1.6.{idPDL}.20.43", printerDevice)
                };
                counter.Total = counter.Mono + counter.Color;

                AddCounter(printerDevice, counter);

                // Inbound
                if (idCopyType.Length > 0)
                {
                    // Inbound also needs the copy unit and reads its arcs 6 and 28, so with no
                    // copy unit there is no INBOUND counter.
                    counter = new Counter(CounterType.INBOUND)
                    {
                        Mono = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.253.8.53.13.2.1.6.{idCopyType}.20.6", printerDevice), 
                        Color = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.253.8.53.13.2.1.6.{idCopyType}.20.28", printerDevice),

                    };
                    counter.Total = counter.Mono + counter.Color;

                    AddCounter(printerDevice, counter);
                }

                // Outbound
                counter = new Counter(CounterType.OUTBOUND)
                {
                    Mono = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.253.8.53.13.2.1.6.{idPDL}.20.10", printerDevice),
                    Color = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.253.8.53.13.2.1.6.{idPDL}.20.32", printerDevice)
                };

                counter.Total = counter.Mono + counter.Color;

                AddCounter(printerDevice, counter);

                // Scan
                if (idFaxType.Length > 0 || idInternalFaxType.Length > 0 || idPostscriptType.Length > 0)
                {
                    // The condition does not test the scanner unit, so a device where discovery
                    // found only a scanner gets no SCAN counter. When idFaxType is empty, Total is
                    // never set first, so the += lines add to the value the new Counter starts
                    // with. With fax unit 2 only, Total is unit 2's arcs 14, 16, 17 and 19, plus
                    // unit 104's arcs 14 and 15.
                    counter = new Counter(CounterType.SCAN);
                    // Only the sub-units found are read; the fixed unit 104 is read unless
                    // discovery already found it.
                    if (idFaxType.Length > 0)
                        counter.Total = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.253.8.53.13.2.1.6.{idFaxType}.20.14", printerDevice)
                                        + SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.253.8.53.13.2.1.6.{idFaxType}.20.16", printerDevice)
                                        + SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.253.8.53.13.2.1.6.{idFaxType}.20.17", printerDevice)
                                        + SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.253.8.53.13.2.1.6.{idFaxType}.20.19", printerDevice);
                    if (idInternalFaxType.Length > 0)
                        counter.Total += SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.253.8.53.13.2.1.6.{idInternalFaxType}.20.14", printerDevice);
                    if (idPostscriptType.Length > 0)
                        counter.Total += SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.253.8.53.13.2.1.6.{idPostscriptType}.20.14", printerDevice);
                    // Skipping the constant read when a discovered unit is 104 stops that unit's
                    // arc 14 from being counted twice. Arc 15 on the next line has no such test
                    // and is always added.
                    if (idFaxType != "104" && idInternalFaxType != "104" && idPostscriptType != "104")
                        counter.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.104.20.14", printerDevice);
                    counter.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.104.20.15", printerDevice);

                    AddCounter(printerDevice, counter);
                }

                // Scanned img
                if (idInternalFaxType.Length > 0)
                {
                    // SCANNED_IMG reads arc 17 of the internet-fax unit only. The fax unit's arc
                    // 17 goes into SCAN instead.
                    counter = new Counter(CounterType.SCANNED_IMG)
                    {
                        Total = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.253.8.53.13.2.1.6.{idInternalFaxType}.20.17", printerDevice)
                    };

                    AddCounter(printerDevice, counter);
                }

                // Scan Color
                if (idFaxType.Length > 0 || idInternalFaxType.Length > 0)
                {
                    // Fixed sub-units 138, 139 and 104 are added unless discovery already found
                    // them.
                    counter = new Counter(CounterType.SCAN_COLOR);
                    // Same pattern as SCAN, using arc 13. With fax unit 5 and no internet fax, the
                    // total is unit 5 plus units 138, 139 and 104. With only an internet-fax unit,
                    // the sum starts from the new Counter's value.
                    if (idFaxType.Length > 0)
                        counter.Total = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.253.8.53.13.2.1.6.{idFaxType}.20.13", printerDevice);
                    if (idInternalFaxType.Length > 0)
                        counter.Total += SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.253.8.53.13.2.1.6.{idInternalFaxType}.20.13", printerDevice);
                    if (idFaxType != "138" && idInternalFaxType != "138")
                        counter.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.138.20.13", printerDevice);
                    if (idFaxType != "139" && idInternalFaxType != "139")
                        counter.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.139.20.13", printerDevice);
                    if (idFaxType != "104" && idInternalFaxType != "104")
                        counter.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.104.20.13", printerDevice);

                    AddCounter(printerDevice, counter);
                }

                // EMAIL SENT
                if (idScanType.Length > 0)
                {
                    // EMAIL_SENT and SCANNED_PAGES_EMAIL both need the scanner unit. EMAIL_SENT
                    // adds up its arcs 11, 12 and 21.
                    counter = new Counter(CounterType.EMAIL_SENT);
                    counter.Total = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.253.8.53.13.2.1.6.{idScanType}.20.11", printerDevice)
                                  + SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.253.8.53.13.2.1.6.{idScanType}.20.12", printerDevice)
                                  + SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.253.8.53.13.2.1.6.{idScanType}.20.21", printerDevice);

                    AddCounter(printerDevice, counter);
                }

                // Scanned Pages Email
                if(idScanType.Length > 0)
                {
                    counter = new Counter(CounterType.SCANNED_PAGES_EMAIL)
                    {
                        Total = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.253.8.53.13.2.1.6.{idScanType}.20.66", printerDevice)
                    };

                    AddCounter(printerDevice, counter);
                }

                #endregion

                // Color-level counters are added straight to CountersList, not through AddCounter,
                // and only when the list is not empty and its first counter has a positive total.
                // The model tests are substrings checked in order, so "Phaser 8860MFP" takes the
                // Phaser8860Type branch, and a model matching none adds nothing.
                var counters = new List<Counter>();
                if (printerDevice.Model.ToLower().Contains("colorqube 8900") ||
                    printerDevice.Model.ToLower().Contains("colorqube 9201") ||
                    printerDevice.Model.ToLower().Contains("colorqube 9203"))
                {
                    counters = GetColorLevelListCounters(ColorLevelType.ColorQube8900Type);

                    if (counters.Count > 0 && counters[0].Total > 0)
                    {                        
                        printerDevice.CountersList.AddRange(counters);                       
                    }
                }
                else if (printerDevice.Model.ToLower().Contains("colorqube 8570dn"))
                {
                    counters = GetColorLevelListCounters(ColorLevelType.ColorQube8570Type);

                    if (counters.Count > 0 && counters[0].Total > 0)
                    {
                        printerDevice.CountersList.AddRange(counters);                       
                    }
                } 
                else if (printerDevice.Model.ToLower().Contains("phaser 8860"))//phaser 8860
                {
                    counters = GetColorLevelListCounters(ColorLevelType.Phaser8860Type);

                    if (counters.Count > 0 && counters[0].Total > 0)
                    {
                        printerDevice.CountersList.AddRange(counters);
                    }
                }
                else if (printerDevice.Model.ToLower().Contains("phaser 8560"))
                {
                    counters = GetColorLevelListCounters(ColorLevelType.PhaserNormalType);

                    if (counters.Count > 0 && counters[0].Total > 0)
                    {
                        printerDevice.CountersList.AddRange(counters);
                    }
                }
            }
        }

        /// <summary>
        /// Builds the supply list in two passes. The first walks the Printer MIB supply-description
        /// column for device 1; for each index it reads type, colorant, level, unit and capacity,
        /// then adjusts the level. The second pass parses each description for a part or serial
        /// number, may take a capacity from a part-number table, and works out StatusRemain.
        /// </summary>
        public override void LoadSuppliesList()
        {
            var idDescription = ".1.3.6.1.2.1.43.11.1.1.6.1";
            while (true)
            {
                // A new Supply for each row. It is added only after the description checks at the
                // bottom of the loop pass.
                var supply = new Supply();
                try
                {
                    // GetNextResponse moves idDescription to the next row's OID and returns that
                    // row's description, so no separate GET is needed here, unlike in the
                    // capability walks.
                    supply.Description = SnmpHelper.GetNextResponse(ref idDescription, printerDevice).ToString();
                    // Stops once the walk leaves the description column. The row it stepped onto
                    // belongs to another column and is not added.
                    if (!idDescription.Contains("1.3.6.1.2.1.43.11.1.1.6.1")) break;

                    if (supply.Description != null)
                    {
                        // The last OID arc is the supply index: "...43.11.1.1.6.1.3" gives 3.
                        // Every per-supply read below uses it.
                        var clientControlId = Convert.ToInt32(idDescription.Substring(idDescription.LastIndexOf(".") + 1));

                        // These characters are replaced before any parsing, so the second pass
                        // sees the replaced text.
                        supply.Description = supply.Description.Replace("?", "ç").Replace("‡", "ç").Replace("Æ", "ã");
                        supply.ClientControlID = clientControlId.ToString();

                        // Type is cast from the raw integer, and a value with no matching
                        // SupplyType member still casts without error.
                        supply.Type = (SupplyType)SnmpHelper.GetResponseInt32($"{OID_TYPE}{clientControlId}", printerDevice);
                        supply.ColorantValue = GetColorantValue(SnmpHelper.GetResponse($"{OID_COLORANT_VALUE}{clientControlId}", printerDevice).ToString());
                        supply.Level = SnmpHelper.GetResponseInt32($"{OID_LEVEL}{clientControlId}", printerDevice);
                        supply.Unit = SnmpHelper.GetResponseInt32($"{OID_UNIT}{clientControlId}", printerDevice);
                        supply.MaxCapacity = SnmpHelper.GetResponseInt32($"{OID_CAPACITY}{clientControlId}", printerDevice);

                        // Capacity -2 also stops the final pass from calling CalcStatusSupply,
                        // which needs a positive capacity. A later part-number match can still set
                        // a capacity.
                        if (supply.Unit == 19) 
                        {
                            supply.MaxCapacity = -2; //set the supply as a unknown capacity
                        }

                        try
                        {
                            // A negative level other than -3 is replaced by the value of a
                            // constant fallback OID, which also becomes StatusRemain. The checks
                            // run in order on the updated level, so a fallback value over 100 can
                            // be turned into -3 by the next test.
                            if (supply.Level < 0 && supply.Level != -3)
                            {
                                supply.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.236.11.5.1.1.9.14.0", printerDevice);
                                supply.StatusRemain = supply.Level;
                            }

                            // A level over 100 with no positive capacity has nothing to divide by,
                            // so both fields become -3.
                            if (supply.Level > 100 && supply.MaxCapacity <= 0) 
                            {
                                supply.Level = -3;
                                supply.StatusRemain = -3;
                            }

                            // With both level and capacity over 100, the percentage is worked out
                            // here: level 3000 of capacity 6000 gives 50. Convert.ToInt32 rounds
                            // halves to even, so 50.5 gives 50. Capacity then becomes -2, so the
                            // final pass keeps this StatusRemain unless a part-number match sets a
                            // new capacity.
                            if (supply.Level > 100 && supply.MaxCapacity > 100)
                            {
                                supply.StatusRemain = Convert.ToInt32((double) supply.Level/ (double) supply.MaxCapacity * 100);
                                supply.MaxCapacity = -2;
                            }
                        }
                        catch
                        {
                            // A failed fallback read marks the level as -999, and the supply is
                            // still added.
                            supply.Level = -999;
                        }

                    }
                }
                catch
                {
                    // Any failure while reading the row ends the walk, and that row is not added.
                    break;
                }
                // An empty description also ends the walk without adding the row.
                if (supply.Description.Length == 0) break;
                AddSupply(printerDevice, supply);
            }
            // Part Number
            foreach (Supply supply in printerDevice.SuppliesList)
            {
                // Each description is tested against the markers below in order, and only the
                // first match is parsed. Any failure inside, such as a description without a comma
                // reaching Substring(0, -1), is caught. The catch clears PartNumber, and the
                // description keeps whatever was last assigned to it.
                try
                {
                    if (supply.Description.ToLower().IndexOf("p/n") > -1)
                    {
                        // The part number is taken as the text after the last space. For example,
                        // "Black Toner, P/N 106R01294" gives PartNumber "106R01294" and
                        // Description "Black Toner (106R01294)". The description is cut at its
                        // first comma; a description without a comma is kept as it is.
                        var indexStart = supply.Description.LastIndexOf(" ");
                        var indexEnd = supply.Description.Length;
                        if (supply.Description.IndexOf("(") == -1)
                        {
                            // From here indexEnd is a length, not a position, because
                            // Substring(start, length) needs a length.
                            indexEnd = supply.Description.Length - indexStart;
                            var tempString = supply.Description.Substring(indexStart, indexEnd).Trim();
                            supply.PartNumber = tempString;
                            if (supply.Description.IndexOf(",") > -1)
                                supply.Description = supply.Description.Substring(0, supply.Description.IndexOf(","))
                                                     + " (" + supply.PartNumber
                                                     + ")";
                        }
                        else
                        { 
                            // With "110 v", the part number is taken to start 14 characters before
                            // the last space and end at the last "(". The description is cut at
                            // its first comma. The continue skips the comma stripping, capacity
                            // table and status step at the end of the loop for this supply.
                            if (supply.Description.ToLower().IndexOf("110 v") > -1)
                            {
                                indexStart = indexStart - 14;
                                indexEnd = supply.Description.LastIndexOf(("("));
                                supply.PartNumber = supply.Description.Substring(indexStart, indexEnd - indexStart).Trim();
                                supply.Description = supply.Description.Substring(0, supply.Description.IndexOf(","))
                                                     + " (" + supply.PartNumber
                                                     + ")";
                                continue;
                            }
                            // This is the length from the last space to the first "(". If that "("
                            // comes before the last space, the length is negative, Substring
                            // throws, and the catch clears PartNumber.
                            indexEnd = supply.Description.IndexOf("(") - indexStart;

                        }

                        // In the "(" case this branch has not set PartNumber, so this block
                        // extracts it. In the no-"(" case the block runs only if the text after
                        // the last space was blank.
                        if (supply.PartNumber.Length == 0)
                        {
                            string tempString = supply.Description.Substring(indexStart, indexEnd).Trim();
                            supply.PartNumber = tempString;
                            supply.Description = supply.Description.Substring(0, supply.Description.IndexOf(","))
                                                 + " (" + supply.PartNumber
                                                 + ")";
                            // For "genuine xerox" descriptions, all text up to and including that
                            // phrase is removed, except for the listed part numbers. The phrase is
                            // found in the lower-cased description, as in the test below.
                            if (supply.Description.ToLower().IndexOf("108r00723") < 0 && supply.Description.ToLower().IndexOf("108r00724") < 0 && supply.Description.ToLower().IndexOf("108r00725") < 0 && supply.Description.ToLower().IndexOf("108r00727") < 0 && supply.Description.ToLower().IndexOf("108r00676") < 0 && supply.Description.ToLower().IndexOf("109r00754") < 0 && supply.Description.ToLower().IndexOf("genuine xerox") > -1)
                            {
                                // The start is just past the phrase plus one more character. So a
                                // rebuilt "Genuine Xerox Black Toner (X)" becomes "Black Toner
                                // (X)".
                                indexStart = supply.Description.ToLower().IndexOf("genuine xerox") + "genuine xerox".Length + 1;
                                indexEnd = supply.Description.Length - indexStart;
                                supply.Description = supply.Description.Substring(indexStart, indexEnd).Trim();
                            }
                                
                        }
                    }
                    else if (supply.Description.ToLower().IndexOf("sn") > -1)
                    {
                        // The test is a plain substring, so any description with those two letters
                        // side by side takes this branch before the "s/n" forms. Everything after
                        // them is the serial number, and ";" in the remaining description becomes
                        // a space. "Drum;SN12345" gives SerialNumber "12345" and Description "Drum
                        // ".
                        int intOffset = supply.Description.ToLower().IndexOf("sn");
                        supply.SerialNumber = supply.Description.Substring(intOffset + 2);
                        supply.Description = supply.Description.Substring(0, intOffset);
                        supply.Description = supply.Description.Replace(";", " ");
                    }
                    else if (supply.Description.ToLower().IndexOf("s/n:crum") > -1)
                    {
                        int intOffset = supply.Description.ToLower().IndexOf("s/n:crum");
                        // Adding 9 skips "s/n:crum" and the one character after it, so "Toner
                        // S/N:CRUM-0042" gives "0042".
                        supply.SerialNumber = supply.Description.Substring(intOffset + 9);
                        supply.Description = supply.Description.Substring(0, intOffset);
                    }
                    else if (supply.Description.ToLower().IndexOf("s/n") > -1)
                    {
                        int intOffset = supply.Description.ToLower().IndexOf("s/n");
                        // Here the serial number keeps the "s/n" prefix itself: "Toner S/N 123"
                        // gives "S/N 123" and Description "Toner ".
                        supply.SerialNumber = supply.Description.Substring(intOffset);
                        supply.Description = supply.Description.Substring(0, intOffset);
                    }
                    else if (supply.Description.ToLower().IndexOf(", pn") > -1)
                    {
                        var indexStart = supply.Description.LastIndexOf(" ");
                        var indexEnd = supply.Description.Length;

                        // Same extraction as the "p/n" branch, but with no "genuine xerox"
                        // trimming.
                        if (supply.Description.IndexOf("(") == -1)
                        {
                            indexEnd = supply.Description.Length - indexStart;
                            string tempString = supply.Description.Substring(indexStart, indexEnd).Trim();
                            supply.PartNumber = tempString;
                            supply.Description = supply.Description.Substring(0, supply.Description.IndexOf(","))
                                                 + " (" + supply.PartNumber
                                                 + ")";
                        }
                        else
                        { 
                            // Same "110 v" handling as the "p/n" branch. Its continue likewise
                            // skips the steps after the try for this supply.
                            if (supply.Description.ToLower().IndexOf("110 v") > -1)
                            {
                                indexStart = indexStart - 14;
                                indexEnd = supply.Description.LastIndexOf(("("));
                                supply.PartNumber = supply.Description.Substring(indexStart, indexEnd - indexStart).Trim();
                                supply.Description = supply.Description.Substring(0, supply.Description.IndexOf(","))
                                                     + " (" + supply.PartNumber
                                                     + ")";
                                continue;
                            }
                            indexEnd = supply.Description.IndexOf("(") - indexStart;
                            // Unlike the "p/n" branch, the "(" case sets PartNumber directly here.
                            // A "(" before the last space again ends in the catch.
                            supply.PartNumber = supply.Description.Substring(indexStart, indexEnd).Trim();
                            supply.Description = supply.Description.Substring(0, supply.Description.IndexOf(","))
                                                 + " (" + supply.PartNumber
                                                 + ")";
                        }
                    }
                    else if (supply.Description.ToLower().IndexOf("reorder number") > -1 && supply.Description.ToLower().IndexOf("reorder numbers") == -1)
                    {
                        // Text after the last space. The rebuilt description below has no space
                        // before "(".
                        supply.PartNumber = supply.Description.Substring(supply.Description.LastIndexOf(" ")).Trim();
                        // A description without a comma makes this cut throw after PartNumber was
                        // set. The catch then clears PartNumber, and the description stays
                        // unchanged.
                        supply.Description = supply.Description.Substring(0, supply.Description.IndexOf(","))
                                             + "(" + supply.PartNumber
                                             + ")";
                    }
                    else if (supply.Description.ToLower().IndexOf("reorder numbers") > -1)
                    {
                        // With "(standard capacity)" the part number is the text between the last
                        // space and the last comma. Otherwise it is the trimmed text after the last
                        // comma.
                        if (supply.Description.ToLower().IndexOf("(standard capacity)") > -1)
                        {
                            supply.PartNumber = supply.Description
                                .Substring(supply.Description.LastIndexOf(" "),supply.Description.LastIndexOf(",")-supply.Description.LastIndexOf(" "))
                                .Trim().Replace(",","");
                        }
                        else
                        {
                            supply.PartNumber = supply.Description.Substring(supply.Description.LastIndexOf(",") + 1).Trim();
                        }
                        supply.Description = supply.Description.Substring(0, supply.Description.IndexOf(","))
                                             + "(" + supply.PartNumber
                                             + ")";
                    }
                }
                catch
                {
                    // A failure leaves an empty part number, so this supply skips the capacity
                    // table below.
                    supply.PartNumber = string.Empty;
                }

                // Commas and semicolons are removed before the table lookup, so "106R01294;" still
                // matches.
                supply.PartNumber = supply.PartNumber.Replace(",", string.Empty).Replace(";", string.Empty);
                

                if (supply.PartNumber.Length > 0)
                {
                    // The table is skipped for the exact model "workcentre 6400x" and for waste
                    // supplies. A listed part number replaces any capacity read or set earlier,
                    // including the -2 set for percent units. An unlisted part number leaves the
                    // capacity unchanged.
                    if (!(printerDevice.Model.ToLower() == "workcentre 6400x") && supply.Type != SupplyType.TYPE_WASTE) 
                    {
                        // Part numbers are compared in lower case, so reported upper-case forms
                        // such as "106R01294" match the labels.
                        switch (supply.PartNumber.ToLower())
                        {
                            case "604k62200":
                            case "604k62210":
                                supply.MaxCapacity = 600000;
                                break;
                            case "108r00717":
                            case "108r00718":
                                supply.MaxCapacity = 200000;
                                break;
                            case "115r00059":
                                supply.MaxCapacity = 150000;
                                break;
                            case "108r00815":
                            case "108r00816":
                                supply.MaxCapacity = 120000;
                                break;
                            case "115r00055":
                            case "115r00056":
                                supply.MaxCapacity = 100000;
                                break;
                            case "106r01294":
                                supply.MaxCapacity = 35000;
                                break;
                            case "006r01275":
                                supply.MaxCapacity = 20000;
                                break;
                            case "113r00712":
                                supply.MaxCapacity = 19000;
                                break;
                            case "108r00746":
                            case "108r00747":
                            case "108r00748":
                            case "108r00749":
                            case "106r01317":
                            case "106r01318":
                            case "106r01319":
                                supply.MaxCapacity = 14000;
                                break;
                            case "113r00711":
                            case "108r00796":
                            case "108r00675":
                                supply.MaxCapacity = 10000;
                                break;
                            case "108r00672":
                                supply.MaxCapacity = 6000;
                                break;
                            case "108r00723":
                            case "108r00724":
                            case "108r00725":
                            case "108r00727":
                                supply.MaxCapacity = 3400;
                                break;
                            case "108r00668":
                            case "108r00669":
                            case "108r00670":
                            case "108r00671":
                                supply.MaxCapacity = 3000;
                                break;
                            case "108r00688":
                                supply.MaxCapacity = 1000;
                                break;
                            case "113r00736":
                                supply.MaxCapacity = 30000;
                                break;
                            case "108r00676":
                            case "108r00774":
                            case "108r00775":
                            case "108r00776":
                            case "108r00777":
                                supply.MaxCapacity = 30000;
                                break;
                            case "106r01368":
                                supply.MaxCapacity = 22000;
                                break;
                            case "106r01221":
                                supply.MaxCapacity = 18000;
                                break;
                            case "106r01218":
                            case "106r01219":
                            case "106r01220":
                            case "106r01316":
                                supply.MaxCapacity = 12000;
                                break;
                            default:
                                break;
                        }
                    }
                } 
                else if(printerDevice.Model.ToLower().Contains("workcentre 5020"))
                {
                    if(supply.Description.ToLower().Contains("toner"))
                    {
                        supply.MaxCapacity = 12000;
                    }
                    else if(supply.Description.ToLower().Contains("drum"))
                    {
                        supply.MaxCapacity = 22000;
                    }
                }
               
                // CalcStatusSupply runs only when the capacity is positive and the unit is not
                // percent. A part-number match therefore turns this path on even for a supply
                // whose capacity the first pass set to -2 for a level over 100.
                if (supply.Unit != 19 && supply.MaxCapacity > 0) //when the xerox return 19 (percentage) it indicates that it does not know the count.
                {
                    supply.CalcStatusSupply();
                }
                else if (supply.MaxCapacity == 0 && supply.Level > 100 && supply.Unit == 7)
                {
                    supply.StatusRemain = (int)OverType.PrintedNowNotSure; //OverType.PrintedNowNotSure => -3
                    supply.Level = (int)OverType.PrintedNowNotSure; //OverType.PrintedNowNotSure => -3
                }
                else if (supply.StatusRemain <= 0)
                {
                    supply.StatusRemain = supply.Level;
                }



            }
        }

        /// <summary>
        /// Maps colorant text to one color name with case-insensitive substring tests, checked in
        /// the order shown; the first match wins. Text matching nothing gives "NoApply". Order
        /// decides mixed text: "black and yellow" gives Black, and any text containing "red" that
        /// matched nothing earlier gives Red.
        /// </summary>
        protected string GetColorantValue(string lexColorValue)
        {
            if (lexColorValue.ToLower().Contains("black") || lexColorValue.ToLower().Contains("negro") || lexColorValue.ToLower().Contains("preto"))
            {
                return "Black";
            }
            if (lexColorValue.ToLower().Contains("cyan") || lexColorValue.ToLower().Contains("ciano"))
            {
                return "Cyan";
            }
            if (lexColorValue.ToLower().Contains("magenta"))
            {
                return "Magenta";
            }
            if (lexColorValue.ToLower().Contains("yellow") || lexColorValue.ToLower().Contains("amarillo") || lexColorValue.ToLower().Contains("amarelo"))
            {
                return "Yellow";
            }
            if (lexColorValue.ToLower().Contains("white"))
            {
                return "White";
            }
            if (lexColorValue.ToLower().Contains("red"))
            {
                return "Red";
            }
            if (lexColorValue.ToLower().Contains("green"))
            {
                return "Green";
            }
            if (lexColorValue.ToLower().Contains("blue"))
            {
                return "Blue";
            }
            return "NoApply";
        }

        /// <summary>
        /// Picks the model class that implements IColorLevelBehavior for the given type and returns
        /// that class's counters. PhaserNormalType and any unlisted type use XeroxPhaser8560DN.
        /// Each call builds a new instance on the same printerDevice.
        /// </summary>
        private List<Counter> GetColorLevelListCounters(ColorLevelType type)
        {
            IColorLevelBehavior statistics = null;
            var counters = new List<Counter>();
            var counter = new Counter();

            switch (type)
            {
                case ColorLevelType.ColorQube8570Type:
                    statistics = new XeroxColorqube8570dn(printerDevice);
                    break;
                case ColorLevelType.ColorQube8900Type:
                    statistics = new XeroxColorQube8900S(printerDevice);
                    break;
                case ColorLevelType.Phaser8860Type:
                    statistics = new XeroxPhaser8860(printerDevice);
                    break;
                default:
                    statistics = new XeroxPhaser8560DN(printerDevice);
                    break;
            }

            return statistics.GetColorLevelListCounters();
        }

        #region "Private Methods"

        /// <summary>
        /// Returns five sub-unit indexes in the order copy, fax, internet fax, scanner, and [4]. A
        /// role not found stays empty. The walk covers every OID under the parent of oidDescription,
        /// so it continues past the description column into the next column of the same table.
        /// </summary>
        private string[] GetSubUnit(string oidDescription)
        {
            // The starting column OID, kept so each walked OID can be compared with its parent.
            var oid = oidDescription;
            var dText = string.Empty;
            var oidSubUnit = new string[] {string.Empty,string.Empty,string.Empty,string.Empty,string.Empty};
            int idSubUnit = 0;
            var dicioSubUnit = new Dictionary<int, string>();
            while (true)
            {
                try
                {
                    // oidDescription is moved forward by ref. The walk ends once the OID no longer
                    // contains the parent of the starting column.
                    SnmpHelper.GetNextResponse(ref oidDescription, printerDevice);
                    if (oidDescription.IndexOf(oid.Substring(0, oid.LastIndexOf("."))) == -1) break;
                    // The index is the text after the last dot: "1.3.6.1.2.1.25.3.2.1.3.5" gives
                    // 5. A last arc that is not a number makes Convert throw, which ends the walk.
                    idSubUnit =
                        Convert.ToInt32(
                            oidDescription.Replace(oidDescription.Substring(0, oidDescription.LastIndexOf(".")),
                                                   string.Empty).Remove(0, 1));
                }
                catch
                {
                    break;
                }
                try
                {
                    // An index of 0 skips the GET, so dText from the previous row is kept and
                    // stored under key 0.
                    if (idSubUnit != 0)
                    {
                        if (oidDescription[0] == '.')
                        {
                            oidDescription = oidDescription.Remove(0, 1);
                        }
                        dText = SnmpHelper.GetResponse($".{oidDescription}", printerDevice).ToString();
                    }
                }
                catch
                {
                    // A failed GET keeps this row out of the dictionary.
                    oidDescription = null;
                }
                try
                {
                    // Add throws on an index that is already stored, and that ends the walk. When
                    // the walk runs into the next column, its first index repeats one already
                    // stored, so collection stops there.
                    if (oidDescription != null)
                        dicioSubUnit.Add(idSubUnit, dText);
                }
                catch
                {
                    break;
                }
            }
            // Roles are given in the order copy, scanner, fax without "internet", then fax with
            // "internet". A row matching an earlier test never reaches a later one, so a row
            // naming both copy and fax counts only as the copy unit. When two rows match the same
            // role, the one enumerated later overwrites the slot.
            foreach (var descSubUnit in dicioSubUnit)
            {
                if (descSubUnit.Value.ToLower().IndexOf("copy") > -1)
                {
                    oidSubUnit[0] = descSubUnit.Key.ToString();
                }else if(descSubUnit.Value.ToLower().IndexOf("scann")> -1)
                {
                    oidSubUnit[3] = descSubUnit.Key.ToString();
                }else if (descSubUnit.Value.ToLower().IndexOf("fax") > -1 && descSubUnit.Value.ToLower().IndexOf("internet") == -1)
                {
                    oidSubUnit[1] = descSubUnit.Key.ToString();
                }
                else if (descSubUnit.Value.ToLower().IndexOf("fax") > -1 && descSubUnit.Value.ToLower().IndexOf("internet") > -1)
                {
                    oidSubUnit[2] = descSubUnit.Key.ToString();
                }
                else if (descSubUnit.Value.ToLower().IndexOf("fax") > -1)
                {
                    oidSubUnit[4] = descSubUnit.Key.ToString();
                }
            }
            return oidSubUnit;
        }

        #endregion

        #endregion
    }
}
