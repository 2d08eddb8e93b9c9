/*
 * Picks a model-specific statistics handler for a printer and provides the shared SNMP loaders for
 * serial number, counters, supplies and model name that those handlers inherit. GetHPInstance
 * first settles the device's Model string, either from the hardware description over USB or
 * through LoadModelName followed by GetModelName, and then switches on that string to construct a
 * subclass around the same PrinterDevice. The instance loaders all read and write the protected
 * _printerDevice, query it through SnmpHelper, and pass their results to AddCounter and AddSupply.
 * LoadSuppliesList must build SuppliesList from the description table before its later passes run,
 * because those passes address each device table by list position plus one. Many read failures
 * here become empty strings, zero, -2 or "NoApply", while GetModelName throws when no model can be
 * found.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrinterDataCollector.Domain.Exceptions.Argument;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Interfaces;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using JalvaTec.Core.Net.Protocols.SNMP.SnmpV3;
using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers
{
    /// <summary>
    /// Every class the factory below constructs is assigned to a variable of this type, so each one
    /// derives from it and inherits the loaders defined here unless it overrides them.
    /// </summary>
    public abstract class HPStatistics : Statistic, HPModels.HPStatisticsInterface
    {
        /// <summary>
        /// These four table prefixes end in a dot so that LoadSuppliesList can append the supply's
        /// list position plus one. The first supply in the list, at position 0, is read with the
        /// suffix "1".
        /// </summary>
        private const string OID_CAPACITY = ".1.3.6.1.2.1.43.11.1.1.8.1.";
        private const string OID_LEVEL = ".1.3.6.1.2.1.43.11.1.1.9.1.";
        private const string OID_TYPE = ".1.3.6.1.2.1.43.11.1.1.5.1.";
        private const string OID_UNIT = ".1.3.6.1.2.1.43.11.1.1.7.1.";

        #region static methods

        /// <summary>
        /// Rewrites printerDevice.Model before matching it, so the model string is settled on the
        /// device by the time the handler is built. The isUSB flag decides how the model is read,
        /// and for one group of keys it also decides which class is built. Nothing here catches
        /// exceptions, so any exception from the model reads reaches the caller, including the
        /// empty-model exception thrown by GetModelName.
        /// </summary>
        internal static HPStatistics GetHPInstance(PrinterDevice printerDevice, bool isUSB = false)
        {
            // The USB branch calls neither LoadModelName nor GetModelName, so no base-name
            // refinement happens and no empty-model exception is raised. An empty description
            // simply lowers to "" and reaches the default case.
            if (isUSB)
            {
                // GetModelName also reads this hardware-description OID for two model families.
                // ToString is called on the raw response object, so its text form is what the
                // switch eventually matches.
                string usbModel = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.5.1.1.16.1", printerDevice).ToString();
                // Over USB the model is read from the hardware description and its "HP" text is
                // removed. The USB-only variant is chosen further down.
                printerDevice.Model = usbModel.Replace("HP", string.Empty).Trim();
            }
            else
            {
                // The model is first loaded in the shared way, and then ambiguous base names are
                // made specific. The switch below needs the refined name.
                LoadModelName(ref printerDevice);
                // GetModelName runs second because it tests the Model that LoadModelName left
                // behind and re-reads the device only for a set of short or ambiguous names.
                GetModelName(ref printerDevice);
            }
            HPStatistics statistic = null;
            // Names are matched in lower case and must match exactly after trimming. Anything not
            // listed falls through to HPDefaultModel, so an unrecognised device still gets a
            // handler and never null.
            switch (printerDevice.Model.ToLower())
            {

                // Keys are grouped only by the handler they build. Their order does not matter,
                // because case labels in a C# switch must be distinct and each one matches a
                // single exact string.
                case "laserjet 600":
                    statistic = new HPModels.HPLaserjet600(printerDevice);
                    break;

                case "color laserjet cm4540 mfp":
                    statistic = new HPModels.HPColorLaserjetCM4540(printerDevice);
                    break;

                case "laserjet cm1415fnw":
                    statistic = new HPModels.HPLaserJetCM1415fnw(printerDevice);
                    break;

                // Stacked labels share one handler, so the plain name and its lettered variants
                // are read the same way.
                case "officejet pro k5400":
                case "officejet pro k5400n":
                case "officejet pro k5400dn":
                case "officejet pro k5400dtn":
                    statistic = new HPModels.HPOfficeJetProK5400(printerDevice);
                    break;

                case "officejet pro l7680":
                    statistic = new HPModels.HPOfficeJetProL7680(printerDevice);
                    break;

                case "laserjet 9000":
                case "laserjet 9000dn":
                case "laserjet 9000hns":
                case "laserjet 9000n":
                    statistic = new HPModels.HPLaserJet9000(printerDevice);
                    break;

                case "laserjet 9040":
                    statistic = new HPModels.HPLaserJet9040(printerDevice);
                    break;

                case "laserjet 9040n":
                case "laserjet 9040dn":
                    statistic = new HPModels.HPLaserJet9040n(printerDevice);
                    break;

                case "cm8060":
                    statistic = new HPModels.HPCM8060Color(printerDevice);
                    break;

                case "color laserjet cp6015de":
                case "color laserjet cp6015dn":
                case "color laserjet cp6015n":
                case "color laserjet cp6015x":
                case "color laserjet cp6015xh":
                    statistic = new HPModels.HPColorLaserJetCP6015(printerDevice);
                    break;

                case "laserjet m3035":
                case "laserjet m3035xs":
                    statistic = new HPModels.HPLaserJetM3035(printerDevice);
                    break;


                case "laserjet 1300":
                case "laserjet 1300n":
                case "laserjet 1300xi":
                    statistic = new HPModels.HPLaserJet1300n(printerDevice);
                    break;

                case "laserjet 1320n":
                case "laserjet 1320nw":
                case "laserjet 1320tn":
                case "laserjet 1320 series":
                    statistic = new HPModels.HPLaserJet1320n(printerDevice);
                    break;

                case "laserjet m2727nf":
                case "laserjet m2727nfs":
                case "laserjet m1522n":
                    statistic = new HPModels.HPLaserJet2727(printerDevice);
                    break;

                case "designjet z3200ps":
                case "designjet z3200":
                case "designjet t620":
                case "designjet z5200":
                case "designjet t1200":
                case "designjet t770":
                case "designjet z2100":
                    statistic = new HPModels.DesignJetZ3200(printerDevice);
                    break;

                case "designjet t830":
                    statistic = new HPModels.HPDesignjetT830(printerDevice);
                    break;

                case "designjet t2300":
                    statistic = new HPModels.DesignJetT2300(printerDevice);
                    break;

                case "designjet z6100ps":
                    statistic = new HPModels.DesignJetZ6100(printerDevice);
                    break;
                case "designjet l25500":
                case "designjet l26500":
                case "designjet l28500":
                    statistic = new HPModels.DesignJetL25500(printerDevice);
                    break;

                case "designjet 4520ps":
                    statistic = new HPModels.DesignJet4520ps(printerDevice);
                    break;

                case "laserjet 4100":
                    statistic = new HPModels.HPLaserJet4100(printerDevice);
                    break;

                case "color laserjet cm2320":
                case "color laserjet cm2320nf":
                    statistic = new HPModels.HPColorLaserJetCM2320(printerDevice);
                    break;

                case "officejet pro 8000 a809":
                    statistic = new HPModels.HPOfficeJetPro8000(printerDevice);
                    break;

                case "laserjet p2015":
                    statistic = new HPModels.HPLaserJetP2015(printerDevice);
                    break;

                case "color laserjet cp2025":
                    statistic = new HPModels.HPColorLaserjetCP2025(printerDevice);
                    break;

                case "officejet pro 8500":
                    statistic = new HPModels.HPOfficeJet8500(printerDevice);
                    break;


                case "officejet pro k550":
                    statistic = new HPModels.HPOfficejetProK550(printerDevice);
                    break;

                case "officejet 6500":
                case "officejet 8500":
                    statistic = new HPModels.HPOfficeJet6500(printerDevice);
                    break;

                case "officejet 7500 e910":
                    statistic = new HPModels.HPOfficeJet7500(printerDevice);
                    break;

                case "officejet pro 8100 n811a":
                    statistic = new HPModels.HPOfficeJet8100(printerDevice);
                    break;


                case "officejet pro 251dw":
                    statistic = new HPModels.HPOfficejetPro251dw(printerDevice);
                    break;

                case "laserjet p2035n":
                    statistic = new HPModels.HPLaserJetP2035n(printerDevice);
                    break;

                // The bare base-name key catches a model that is still in its short form after
                // GetModelName's re-read and prefix stripping.
                case "laserjet 500":
                case "laserjet 500 mfp m525":
                    statistic = new HPModels.HPLaserjet500(printerDevice);
                    break;

                case "laserjet 500 color m551":
                // The M551 needs a separate handler over USB, chosen by the same flag that picked
                // how the model was read.
                case "fimp10":
                    // This is the same flag tested at the top, so these two keys get the USB
                    // variant only when the model was also read from the hardware description. A
                    // network read of either key always gets the other class.
                    if (isUSB)
                        statistic = new HPModels.HPLaserjet500ColorM551_SnmpUsb(printerDevice);
                    else
                        statistic = new HPModels.HPLaserjet500Color(printerDevice);
                    break;

                case "laserjet 400":
                case "laserjet 400 mfp m425dn":
                    statistic = new HPModels.HPLaserJet400(printerDevice);
                    break;

                case "laserjet sun":
                    statistic = new HPModels.HPLaserJetSun(printerDevice);
                    break;

                case "officejet 7110":
                    statistic = new HPModels.HPOfficejet7110(printerDevice);
                    break;

                case "laserjet m3027":
                    statistic = new HPModels.HPLaserJetM3027(printerDevice);
                    break;

                case "laserjet p3005":
                    statistic = new HPModels.HPLaserJetP3005(printerDevice);
                    break;


                case "laserjet p2055dn":
                    statistic = new HPModels.HPLaserJetP2055dn(printerDevice);
                    break;

                case "laserjet m1536dnf":
                    statistic = new HPModels.HPLaserJetM1536dnf(printerDevice);
                    break;



                case "officejet pro 8610":
                    statistic = new HPModels.HPOfficejetPro8610(printerDevice);
                    break;

                case "laserjet pro mfp m127fn":
                    statistic = new HPModels.HPLaserJetProMFPM127fn(printerDevice);
                    break;

                case "laserjet 400 m401dne":
                case "laserjet 400 colormfp m475dn":
                    statistic = new HPModels.HPLaserJet400M401dne(printerDevice);
                    break;

                case "officejet pro 8600":
                    statistic = new HPModels.HPOfficeJet8600(printerDevice);
                    break;

                case "officejet pro 8630":
                    statistic = new HPModels.HPOfficeJet8630(printerDevice);
                    break;

                case "laserjet 3055":
                    statistic = new HPModels.HPLaserjet3055(printerDevice);
                    break;

                case "officejet pro x451dw printer":
                    statistic = new HPModels.HPOfficejetProX451dw(printerDevice);
                    break;

                case "officejet pro 8500 a909a":
                    statistic = new HPModels.HPOfficejetPro8500A909a(printerDevice);
                    break;

                case "officejet pro 8500 a910":
                    statistic = new HPModels.HPOfficejetPro8500A910(printerDevice);
                    break;

                case "laserjet mfp m630":
                    statistic = new HPModels.HPLaserjetMFPM630(printerDevice);
                    break;

                case "color laserjet pro mfp m177fw":
                    statistic = new HPModels.HPColorLaserJetProMFPM177fw(printerDevice);
                    break;

                case "color laserjet mfp m476nw":
                case "laserjet 200 color m251nw":
                case "laserjet 200":
                    statistic = new HPModels.HPColorLaserjetMFPM476nw(printerDevice);
                    break;

                case "laserjet professional m1212nf mfp":
                    statistic = new HPModels.HPLaserJetProfessionalM1212nf(printerDevice);
                    break;

                case "business inkjet 2800":
                    statistic = new HPModels.HPBusinessInkjet2800(printerDevice);
                    break;

                case "officejet pro x476dw":
                case "officejet pro x476dn":
                    statistic = new HPModels.HPOfficeJetProx476dw(printerDevice);
                    break;

                case "laserjet m1522nf":
                    statistic = new HPModels.HPLaserJetM1522nf(printerDevice);
                    break;
                case "officejet pro 276dw":
                    statistic = new HPModels.HPOfficejetPro276dw(printerDevice);
                    break;

                case "color laserjet pro mfp m176n":
                    statistic = new HPModels.HPColorLaserJetProMFPM176n(printerDevice);
                    break;

                case "officejet 7612":
                    statistic = new HPModels.HPOfficejet7612(printerDevice);
                    break;

                case "laserjet pro mfp m521dn":
                    statistic = new HPModels.HPLaserJetProMFPM521dn(printerDevice);
                    break;

                case "laserjet pro mfp m225dw":
                    statistic = new HPModels.HPLaserJetProMFPM225DW(printerDevice);
                    break;

                case "officejet pro 8000 enterprise a811a":
                    statistic = new HPModels.HPOfficejetPro8000EnterpriseA811A(printerDevice);
                    break;

                case "laserjet 500 colormfp m570dn":
                    statistic = new HPModels.HPLaserJet500colorMFPM570dn(printerDevice);
                    break;

                case "color laserjet mfp m277dw":
                    statistic = new HPModels.HPColorLaserJetMFPM277dw(printerDevice);
                    break;

                case "officejet pro x576dw mfp":
                    statistic = new HPModels.HPOfficejetProX576dw(printerDevice);
                    break;

                case "officejet pro 8600 n911a":
                    statistic = new HPModels.HPOfficejetPro8600n911a(printerDevice);
                    break;

                case "officejet pro 8600 n911g":
                    statistic = new HPModels.HPOfficejetPro8600n911g(printerDevice);
                    break;

                case "laserjet cp1525nw":
                    statistic = new HPModels.HPLaserJetCP1525nw(printerDevice);
                    break;

                case "laserjet m5035 mfp":
                    statistic = new HPModels.HPLaserjetm5035mfp(printerDevice);
                    break;

                case "color laserjet flow mfp m680":
                    statistic = new HPModels.HPColorLaserJetFlowMFPM680(printerDevice);
                    break;

                case "color laserjet mfp m680":
                    statistic = new HPModels.HPColorLaserJetMFPM680(printerDevice);
                    break;

                case "color laserjet mfp m477fdw":
                    statistic = new HPModels.HPColorLaserJetMFPM477fdw(printerDevice);
                    break;

                case "laserjet professional p1102w":
                    statistic = new HPModels.HPLaserJetProfessionalP1102w(printerDevice);
                    break;

                // This bare base name builds a different class from the suffixed names grouped
                // earlier under the series label, so a device whose model has no suffix is read by
                // this handler instead.
                case "laserjet 1320":
                    statistic = new HPModels.HPLaserJet1320(printerDevice);
                    break;

                case "laserjet p1505n":
                    statistic = new HPModels.HPLaserJetP1505n(printerDevice);
                    break;

                case "laserjet mfp m426fdw":
                    statistic = new HPModels.HPLaserJetMFPM426fdw(printerDevice);
                    break;

                case "deskjet ink advantage 5000":
                    statistic = new HPModels.HPDeskjetInkAdvantage5000(printerDevice);
                    break;

                case "color laserjet flowmfp m577":
                    statistic = new HPModels.HPColorLaserJetFlowMFPM577(printerDevice);
                    break;

                case "officejet pro 8620":
                    statistic = new HPModels.HPOfficejetPro8620(printerDevice);
                    break;

                case "designjet t520 24in":
                    statistic = new HPModels.HPDesignjetT52024in(printerDevice);
                    break;

                case "color laserjet cp3525":
                    statistic = new HPModels.HPColorLaserJetCP3525(printerDevice);
                    break;


                case "officejet pro x551dw":
                    statistic = new HPModels.HPOfficeJetProX551dw(printerDevice);
                    break;

                case "pagewide mfp p57750":
                    statistic = new HPModels.HPPageWideMFPP57750XC(printerDevice);
                    break;

                case "color laserjet mfp m477fdn":
                    statistic = new HPModels.HPColorLaserJetMFPM477fdn(printerDevice);
                    break;

                case "color laserjet m452dn":
                    statistic = new HPModels.HPColorLaserJetM452dn(printerDevice);
                    break;


                case "laserjet mfp m527":
                    statistic = new HPModels.HPLaserJetMFPM527(printerDevice);
                    break;

                case "pagewide pro 477dw":
                    statistic = new HPModels.HPPageWidePro477dw(printerDevice);
                    break;

                case "designjet t520 36in":
                    statistic = new HPModels.HPDesignjetT52036in(printerDevice);
                    break;

                case "officejet pro 6830":
                    statistic = new HPModels.HPOfficejetPro6830(printerDevice);
                    break;


                case "laserjet m4555 mfp":
                    statistic = new HPModels.HPLaserJetM4555(printerDevice);
                    break;

                case "laserjet 500 color mfp m575":
                    statistic = new HPModels.HPLaserJet500ColorMFPM575(printerDevice);
                    break;

                case "color laserjet mfp m476dw":
                    statistic = new HPModels.HPColorLaserJetMFPM476dw(printerDevice);
                    break;

                case "officejet pro 6970":
                    statistic = new HPModels.HPOfficeJetPro6970(printerDevice);
                    break;



                case "color laserjet m750":
                    statistic = new HPModels.HPColorLaserJetM750(printerDevice);
                    break;

                case "color laserjet m651":
                    statistic = new HPModels.HPColorLaserjetm651(printerDevice);
                    break;

                case "laserjet 3052":
                    statistic = new HPModels.HPLaserjet3052(printerDevice);
                    break;

                case "laserjet 700 color mfp m775":
                    statistic = new HPModels.HPLaserJet700ColorMFPM775(printerDevice);
                    break;

                case "color laserjet flow mfp m880":
                    statistic = new HPModels.HPColorLaserJetFlowMFPM880(printerDevice);
                    break;

                case "color laserjet cp1515n":
                    statistic = new HPModels.HPColorLaserJetCP1515n(printerDevice);
                    break;

                case "color laserjet cp2025dn":
                    statistic = new HPModels.HPColorLaserJetCP2025dn(printerDevice);
                    break;



                case "color laserjet 2605dn":
                    statistic = new HPModels.HPColorLaserJet2605dn(printerDevice);
                    break;

                case "color laserjet 2605dtn":
                    statistic = new HPModels.HPColorLaserJet2605dtn(printerDevice);
                    break;

                case "color laserjet cp4520":
                    statistic = new HPModels.HPColorLaserJetCP4520(printerDevice);
                    break;

                case "laserjet m606":
                    statistic = new HPModels.HPLaserJetM606(printerDevice);
                    break;

                case "laserjet flow mfp m830":
                    statistic = new HPModels.HPLaserJetflowMFPM830(printerDevice);
                    break;

                case "color laserjet mfp m577":
                    statistic = new HPModels.HPColorLaserJetMFPM577(printerDevice);
                    break;

                case "officejet pro 8710":
                    statistic = new HPModels.HPOfficeJetPro8710(printerDevice);
                    break;

                case "officejet pro 7740":
                    statistic = new HPModels.HPOfficeJetPro7740(printerDevice);
                    break;

                case "officejet pro 8210":
                    statistic = new HPModels.HPOfficeJetPro8210(printerDevice);
                    break;

                case "laserjet m806":
                    statistic = new HPModels.HPLaserJetM806(printerDevice);
                    break;

                // These keys build a shared class from the Engines namespace rather than a class
                // named after the model. The default case draws on the same namespace.
                case "officejet color x555":
                case "laserjet 600 m602":
                case "color laserjet m552":
                    statistic = new HPModels.Engines.HPFutureSmartDefault(printerDevice);
                    break;

                case "officejet color mfp x585":
                    statistic = new HPModels.HPOfficejetColorMFPx585(printerDevice);
                    break;
                case "pagewide color mfp 586":
                    statistic = new HPModels.HPPagewideColorMFP586(printerDevice);
                    break;

                case "laserjet professional p1606dn":
                    statistic = new HPModels.HPLaserJetProfessionalP1606dn(printerDevice);
                    break;
                case "color laserjet m452dw":
                    statistic = new HPModels.HPColorLaserJetM452dw(printerDevice);
                    break;


                case "laserjet m203dw":
                    statistic = new HPModels.HPLaserJetM203dw(printerDevice);
                    break;

                case "laserjet m402dn":
                case "laserjet m402dne":
                    statistic = new HPModels.HPLaserJetM402dn(printerDevice);
                    break;

                case "laserjet mfp m426dw":
                    statistic = new HPModels.HPLaserJetMFPM426dw(printerDevice);
                    break;

                case "laserjet mfp m725":
                    statistic = new HPModels.HPLaserJetMFPM725(printerDevice);
                    break;

                case "laserjet pro m501n":
                    statistic = new HPModels.HPLaserJetProM501n(printerDevice);
                    break;

                case "pagewide mfp p77740-60z":
                    statistic = new HPModels.HPPageWideMFPP7774060z(printerDevice);
                    break;

                case "pagewide pro 452dw":
                case "pagewide pro 452dw printer":
                    statistic = new HPModels.HPPageWidePro452dw(printerDevice);
                    break;

                case "laserjet mfp e72535":
                    statistic = new HPModels.HPLaserJetMFPE72535(printerDevice);
                    break;
                case "laserjet pro mfp m521dw":
                    statistic = new HPModels.HPLaserJetProMFPM521dw(printerDevice);
                    break;

                case "pagewide managed mfp p77760z":
                    statistic = new HPModels.HPPageWideManagedMFPP7774060z(printerDevice);
                    break;

                case "laserjet 400 colormfp m475dw":
                    statistic = new HPModels.HPLaserJet400colorMFPM475dw(printerDevice);
                    break;

                case "pagewide managed mfp p77740dn":
                case "pagewide managed mfp p77740dw":
                    statistic = new HPModels.HPPageWideManagedMFPP77740dn(printerDevice);
                    break;

                case "color laserjet mfp e77830":
                    statistic = new HPModels.HPColorLaserJetMFPE77830(printerDevice);
                    break;

                case "officejet 7510":
                    statistic = new HPModels.HPOfficeJet7510(printerDevice);
                    break;


                case "laserjet e60055":
                    statistic = new HPModels.HPLaserJetE60055(printerDevice);
                    break;

                case "color laserjet mfp e67550":
                    statistic = new HPModels.HPColorLaserJetMFPE67550(printerDevice);
                    break;

                case "laserjet mfp e62555":
                    statistic = new HPModels.HPLaserJetMFPE62555(printerDevice);
                    break;

                case "laserjet mfp e62655":
                    statistic = new HPModels.HPLaserJetMFPE62655(printerDevice);
                    break;

                case "designjet t120":
                    statistic = new HPModels.HPDesignjetT120(printerDevice);
                    break;

                case "color laserjet flowmfp m682":
                    statistic = new HPModels.HPColorLaserJetFlowMFPM682(printerDevice);
                    break;

                case "officejet pro 8730":
                    statistic = new HPModels.HPOfficeJetPro8730(printerDevice);
                    break;

                case "color laserjet m653":
                    statistic = new HPModels.HPColorLaserJetM653(printerDevice);
                    break;

                case "laserjet m402n":
                    statistic = new HPModels.HPLaserJetM402n(printerDevice);
                    break;

                case "pagewide color mfp e77650":
                    statistic = new HPModels.HPPagewideColorMFPE77650(printerDevice);
                    break;

                case "pagewide managed mfp p77750z":
                    statistic = new HPModels.HPPageWideManagedMFPP77750z(printerDevice);
                    break;

                case "laserjet flow mfp e62565":
                    statistic = new HPModels.HPLaserJetFlowMFPE62565(printerDevice);
                    break;



                case "designjet t1530":
                    statistic = new HPModels.HPDesignjetT1530(printerDevice);
                    break;

                case "color laserjet mfp e77825":
                    statistic = new HPModels.HPColorLaserJetMFPE77825(printerDevice);
                    break;

                case "laserjet mfp m632":
                    statistic = new HPModels.HPLaserJetMFPM632(printerDevice);
                    break;

                case "laserjet mfp m631":
                    statistic = new HPModels.HPLaserJetMFPM631(printerDevice);
                    break;

                case "color laserjet m254dw":
                    statistic = new HPModels.HPColorLaserJetM254dw(printerDevice);
                    break;

                case "laserjet mfp e62565":
                    statistic = new HPModels.HPLaserJetMFPE62565(printerDevice);
                    break;

                case "laserjet 700 m712":
                    statistic = new HPModels.HPLaserJet700M712(printerDevice);
                    break;

                case "laserjet 200 colormfp m276nw":
                    statistic = new HPModels.HPLaserJet200colorMFPM276nw(printerDevice);
                    break;

                case "laserjet p4014":
                    statistic = new HPModels.HPLaserJetP4014(printerDevice);
                    break;

                case "laserjet p4015":
                    statistic = new HPModels.HPLaserJetP4015(printerDevice);
                    break;


                case "laserjet 400 color m451dn":
                    statistic = new HPModels.HPLaserJet400ColorM451dn(printerDevice);
                    break;

                case "officejet pro 8720":
                    statistic = new HPModels.HPOfficeJetPro8720(printerDevice);
                    break;

                case "laserjet m506":
                    statistic = new HPModels.HPLaserJetM506(printerDevice);
                    break;

                case "laserjet mfp e72525":
                    statistic = new HPModels.HPLaserJetMFPE72525(printerDevice);
                    break;

                case "color laserjet m553":
                    statistic = new HPModels.HPColorLaserJetM553(printerDevice);
                    break;

                case "laserjet m605":
                    statistic = new HPModels.HPLaserJetM605(printerDevice);
                    break;

                case "color laserjet cp4020":
                case "color laserjet cp4025":
                    statistic = new HPModels.HPColorLaserJetCP4020(printerDevice);
                    break;

                case "laserjet 2200":
                    statistic = new HPModels.HPLaserJet2200(printerDevice);
                    break;

                case "pagewide color mfp p77940":
                    statistic = new HPModels.HPPageWideColorMFPP77940(printerDevice);
                    break;

                case "color laserjet cp5520":
                    statistic = new HPModels.HPColorLaserJetCP5520(printerDevice);
                    break;

                case "laserjet e50045":
                    statistic = new HPModels.HPLaserJetE50045(printerDevice);
                    break;

                case "laserjet flow mfp e72525":
                    statistic = new HPModels.HPLaserJetFlowMFPE72525(printerDevice);
                    break;

                case "color laserjet cp4005":
                    statistic = new HPModels.HPColorLaserJetCP4005(printerDevice);
                    break;

                case "designjet t1100ps":
                case "designjet t790ps":
                    statistic = new HPModels.HPDesignjetT790ps24in(printerDevice);
                    break;

                case "laserjet e60065":
                    statistic = new HPModels.HPLaserJetE60065(printerDevice);
                    break;

                case "pagewide pro mfp 772dn":
                    statistic = new HPModels.HPPageWideProMFP772dn(printerDevice);
                    break;

                case "designjet t2530":
                    statistic = new HPModels.HPDesignJetT2530(printerDevice);
                    break;

                case "laserjet p4515":
                    statistic = new HPModels.HPLaserJetP4515(printerDevice);
                    break;

                case "color laserjet pro mfp m479fdw":
                    statistic = new HPModels.HPColorLaserJetProMFPM479fdw(printerDevice);
                    break;

                case "color laserjet e55040":
                    statistic = new HPModels.HPColorLaserjetE55040(printerDevice);
                    break;

                case "laserjet e50145":
                    statistic = new HPModels.HPColorLaserjetE50140(printerDevice);
                    break;

                case "laserjet pro m404dw":
                    statistic = new HPModels.HPLaserJetProM404dw(printerDevice);
                    break;

                case "color laserjet mfp e77822":
                    statistic = new HPModels.HPColorLaserJetMFPE77822(printerDevice);
                    break;

                case "laserjet mfp e52645":
                    statistic = new HPModels.HPLaserJetMFPE52645(printerDevice);
                    break;

                case "pagewide color mfp p77440":
                    statistic = new HPModels.HPPageWideMFPP77440(printerDevice);
                    break;

                case "designjet t730":
                    statistic = new HPModels.HPDesignJetT730(printerDevice);
                    break;

                case "laserjet pro m201n":
                    statistic = new HPModels.HPLaserJetProM201n(printerDevice);
                    break;

                case "color laserjet pro m454dn":
                    statistic = new HPModels.HPColorLaserJetProM454dn(printerDevice);
                    break;

                case "color laserjet cp5225dn":
                    statistic = new HPModels.HPColorLaserJetCP5225dn(printerDevice);
                    break;

                case "officejet pro 7720":
                    statistic = new HPModels.HPOfficeJetPro7720(printerDevice);
                    break;

                case "neverstop laser mfp 1200w":
                    statistic = new HPModels.HPNeverstopLaserMFP1200w(printerDevice);
                    break;

                case "color laserjet pro m454dw":
                    statistic = new HPModels.HPColorLaserJetProM454dw(printerDevice);
                    break;

                case "laserjet pro mfp m125nw":
                    statistic = new HPModels.HPLaserJetProMFPM125nw(printerDevice);
                    break;

                case "pagewide color mfp e58650":
                    statistic = new HPModels.HPPageWideColorMFPE58650(printerDevice);
                    break;

                case "laser mfp 432fdn":
                    statistic = new HPModels.HPLaserMFP432FDN(printerDevice);
                    break;

                case "laser 408dn":
                    statistic = new HPModels.HPLaser408dn(printerDevice);
                    break;

                case "pagewide color mfp p77950":
                    statistic = new HPModels.HPPageWideColorMFPP77950(printerDevice);
                    break;

                case "laserjet flow mfp m630":
                    statistic = new HPModels.HPLaserJetFlowMFPM630(printerDevice);
                    break;

                case "color laserjet mfp e87640":
                    statistic = new HPModels.HPColorLaserJetMFPE87640(printerDevice);
                    break;

                case "designjet t530":
                    statistic = new HPModels.DesignJetT530(printerDevice);
                    break;

                case "color laserjet flow e57540":
                    statistic = new HPModels.HPColorLaserjetFlowE57540(printerDevice);
                    break;

                case "color laserjet m751":
                    statistic = new HPModels.HPColorLaserJetM751(printerDevice);
                    break;

                case "color laserjet mfp e67650":
                    statistic = new HPModels.HPColorLaserJetMFPE67650(printerDevice);
                    break;

                case "designjet t7200":
                    statistic = new HPModels.HPDesignJetT7200(printerDevice);
                    break;

                case "color laserjet flow e87640":
                    statistic = new HPModels.HPColorLaserJetFlowE87640(printerDevice);
                    break;

                case "color laserjet e85055":
                    statistic = new HPModels.HPColorLaserJetE85055(printerDevice);
                    break;

                case "laserjet e60165":
                    statistic = new HPModels.HPLaserJetE60165(printerDevice);
                    break;

                case "laserjet flow mfp e82540":
                    statistic = new HPModels.HPLaserJetFlowMFPE82540(printerDevice);
                    break;

                case "color laserjet flow e87650":
                    statistic = new HPModels.HPColorLaserJetFlowE87650(printerDevice);
                    break;

                case "designjet t2600":
                    statistic = new HPModels.HPDesignJetT2600(printerDevice);
                    break;

                case "designjet t650":
                    statistic = new HPModels.HPDesignJetT650(printerDevice);
                    break;

                case "color laserjet mfp e87650":
                    statistic = new HPModels.ColorLaserJetMFPE87650(printerDevice);
                    break;

                case "laserjet mfp m227fdw":
                    statistic = new HPModels.HPLaserJetMFPM227fdw(printerDevice);
                    break;

                case "officejet pro 7730":
                    statistic = new HPModels.HPOfficeJetPro7730(printerDevice);
                    break;

                case "designjet t2600dr":
                    statistic = new HPModels.HPDesignJetT2600dr(printerDevice);
                    break;

                case "digital sender flow 8500fn2":
                    statistic = new HPModels.HPDigitalSenderFlow8500fn2(printerDevice);
                    break;

                case "laserjet m612":
                    statistic = new HPModels.HPLaserJetM612(printerDevice);
                    break;

                case "color laserjet mfp m776":
                    statistic = new HPModels.HPColorLaserJetMFPM776(printerDevice);
                    break;

                case "color laserjet flowmfp m776":
                    statistic = new HPModels.HPColorLaserJetFlowMFPM776(printerDevice);
                    break;

                case "laserjet pro mfp 4103fdw":
                    statistic = new HPModels.HPLaserJetProMFP4103FDW(printerDevice);
                    break;

                case "laserjet pro 4003dw":
                    statistic = new HPModels.HPLaserJetPro4003DW(printerDevice);
                    break;

                case "designjet z6 44in":
                    statistic = new HPModels.HPDesignJetZ644in(printerDevice);
                    break;

                case "color laserjet flow e87740":
                    statistic = new HPModels.HPColorLaserJetFlowE87740(printerDevice);
                    break;

                case "color laserjet mfp e78330":
                    statistic = new HPModels.HPColorLaserJetMFPE78330(printerDevice);
                    break;


                case "pagewide color p75250":
                    statistic = new HPModels.HPPageWideColorP75250(printerDevice);
                    break;


                case "color laserjet mfp e87660":
                    statistic = new HPModels.HPColorLaserJetMFPE87660(printerDevice);
                    break;

                case "color laserjet cm3530":
                    statistic = new HPModels.HPColorLaserJetCM3530(printerDevice);
                    break;

                case "color laserjet mfp e78625":
                    statistic = new HPModels.HPColorLaserJetMFPE78625(printerDevice);
                    break;

                case "color laserjet pro m252dw":
                    statistic = new HPModels.HPColorLaserJetProM252dw(printerDevice);
                    break;

                case "laserjet tank 2504dw":
                    statistic = new HPModels.HPLaserJetTank2504dw(printerDevice);
                    break;

                case "color laserjet flow e78635":
                    statistic = new HPModels.HPColorLaserJetFlowE78635(printerDevice);
                    break;

                case "laserjet flow e73140":
                    statistic = new HPModels.HPLaserJetFlowE73140(printerDevice);
                    break;

                case "officejet pro 9020":
                    statistic = new HPModels.HPOfficeJetPro9020(printerDevice);
                    break;


                case "laserjet mfp e73130":
                    statistic = new HPModels.HPLaserJetMFPE73130(printerDevice);
                    break;

                case "color laserjet flow e87750":
                    statistic = new HPModels.HPColorLaserJetFlowE87750(printerDevice);
                    break;


                case "laserjet pro mfp m428fdw":
                    statistic = new HPModels.HPLaserJetProMFPM428fdw(printerDevice);
                    break;

                case "laserjet mfp e42540":
                    statistic = new HPModels.HPLaserJetMFPE42540(printerDevice);
                    break;

                case "laserjet flow mfp e52645":
                    statistic = new HPModels.HPColorLaserjetFlowMFPE52645(printerDevice);
                    break;

                case "color laserjet flow e87660":
                    statistic = new HPModels.HPColorLaserJetFlowE87660(printerDevice);
                    break;

                case "color laserjet mfp e57540":
                    statistic = new HPModels.HPColorLaserjetMFPE57540(printerDevice);
                    break;

                case "color laserjet flow e78330":
                    statistic = new HPModels.HPColorLaserJetFlowE78330(printerDevice);
                    break;

                case "color laserjet 2600n":
                    statistic = new HPModels.HPLaserJet2600n(printerDevice);
                    break;

                case "color laserjet flow x57945":
                    statistic = new HPModels.HPColorLaserJetFlowX57945(printerDevice);
                    break;

                case "color laserjet mfp x57945":
                    statistic = new HPModels.HPColorLaserJetMFPX57945(printerDevice);
                    break;

                case "color laserjet mfp x58045":
                    statistic = new HPModels.HPColorLaserJetMFPX58045(printerDevice);
                    break;


                case "laserjet 400 color m451dw":
                    statistic = new HPModels.HPLaserJet400ColorM451dw(printerDevice);
                    break;

                case "color laserjet pro mfp 4303":
                    statistic = new HPModels.HPColorLaserJetProMFP4303(printerDevice);
                    break;

                case "color laserjet pro 4203":
                    statistic = new HPModels.HPColorLaserJetPro4203(printerDevice);
                    break;

                case "laser 103w":
                case "laser 107w":
                case "laser 108w":
                    statistic = new HPModels.HPLaser107w(printerDevice);
                    break;

                case "laserjet flow e82660":
                    statistic = new HPModels.HPLaserJetFlowE82660(printerDevice);
                    break;

                case "color laserjet flow e87760":
                    statistic = new HPModels.HPColorLaserJetFlowE87760(printerDevice);
                    break;

                case "laserjet m406":
                    statistic = new HPModels.HPLaserJetM406(printerDevice);
                    break;

                case "laserjet mfp m430":
                    statistic = new HPModels.HPLaserJetMFPM430(printerDevice);
                    break;

                case "laserjet 400 m401dn":
                    statistic = new HPModels.HPLaserJet400M401dn(printerDevice);
                    break;

                case "laserjet m203dn":
                    statistic = new HPModels.HPLaserJetM203dn(printerDevice);
                    break;

                case "color laserjet cp2025n":
                    statistic = new HPModels.HPColorLaserJetCP2025n(printerDevice);
                    break;

                // Any model text not listed reaches this case, including an empty string or one
                // that still carries extra words.
                default:
                    statistic = new HPModels.Engines.HPDefaultModel(printerDevice);
                    break;
            }

            // The returned handler was constructed after the device's Model was settled by the
            // steps above.
            return statistic;
        }

        #endregion

        #region abstract class
        /// <summary>
        /// Overrides the base serial loader. A short list of models gets a dedicated serial
        /// behaviour, whose answer is returned unchanged. Every other model takes the generic path
        /// below: it reads the printer table, cleans the value, falls back to a vendor OID when the
        /// value is blank, and finally empties serials made of placeholder characters.
        /// </summary>
        public override string GetSerialNumber()
        {
            // DoMention receives the device's Identify text plus the name of this loader before
            // any SNMP read happens.
            DoMention(_printerDevice.Identify() + " using HP's serial loader.");
            IHPSerialBehavior model = null;

            // Matched against the Model as GetHPInstance left it. Models that match no key leave
            // model null and continue to the generic path.
            switch (_printerDevice.Model.ToLower())
            {
                case "business inkjet 2300":
                    model = new HPModels.BusinessInkjet2300(_printerDevice);
                    break;

                case "business inkjet 1200":
                    model = new HPModels.BusinessInkjet1200(_printerDevice);
                    break;

                // These three keys reuse one model class as their serial behaviour. The object is
                // built here only to call its GetSerialNumber.
                case "laserjet 600":
                case "color laserjet cm4540 mfp":
                case "laserjet m4555":
                    model = new HPModels.HPLaserjet600(_printerDevice);
                    break;
            }

            // The dedicated behaviour's result skips ClearSerialNumber, the blank fallback and the
            // placeholder check below.
            if (model != null)
                return model.GetSerialNumber();

            // This is the generic serial path, used only when no model-specific serial behaviour
            // matched above.
            string serialNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.5.1.1.17.1", _printerDevice).ToString();
            // The blank test below examines ClearSerialNumber's output, so any text it removes can
            // send the serial to the vendor fallback.
            serialNumber = ClearSerialNumber(serialNumber);

            // A serial that is blank or made of spaces falls back to the vendor OID, whose value
            // carries two leading characters that are cut off.
            if (serialNumber.Replace(" ", string.Empty).Length == 0)
            {
                // The response is kept as an object because its runtime type decides how it
                // becomes text.
                object response = SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.3.0", _printerDevice);

                // A plain string is used as it is, and an OctetString goes through HexToString.
                // Any other type leaves serialNumber at its cleared, blank value, which still
                // passes through the cut and placeholder checks. For example, three spaces become
                // one space after Substring(2), and the x-and-space check then empties it.
                if (response is string)
                    serialNumber = response.ToString();
                else if (response is OctetString && response as OctetString != null)
                    serialNumber = HexToString(response);

                // A reply of two characters or fewer is kept whole rather than cut down to
                // nothing.
                if (serialNumber.Length > 2)
                    serialNumber = serialNumber.Substring(2);
            }

            // A serial made only of x characters (in either case) and spaces is treated as missing
            // and returned as empty.
            if (serialNumber.Trim().ToLower().Replace("x", string.Empty).Length == 0)
                serialNumber = string.Empty;

            // The result is either the cleaned printer-table value, the trimmed vendor value, or
            // empty. It is not trimmed on the way out, so surrounding spaces from the device
            // remain whenever the value is not all x characters and spaces.
            return serialNumber;
        }

        /// <summary>
        /// Overrides the base counter loader. It builds counters in a fixed order: a general
        /// mono/colour counter, four single-value counters, a summed total, then six per-category
        /// counters. Each counter is handed to AddCounter as soon as it is filled. The single-value
        /// counters set only Total, so Mono and Color keep whatever a new Counter starts with.
        /// </summary>
        public override void LoadCountersList()
        {
            DoMention(_printerDevice.Identify() + " using HP's counter loader.");
            // A fresh Counter is created for each entry, so assigning the next one to this
            // variable never alters a counter already passed to AddCounter.
            Counter counter;

            #region Contador geral mono/color para equipamentos HP

            // Total and Color for this counter come from two different OIDs, read one after the
            // other.
            counter = new Counter(CounterType.Recycled_sheets);
            counter.Total = SnmpHelper.GetResponseInt32(OidGeneral, _printerDevice);
            counter.Mono = counter.Total;
            // Color is a single vendor reading. Unlike the summed total further down, it is not
            // tested for zero before Mono is derived, but a reading of 0 leaves Mono equal to
            // Total anyway, since Total - 0 = Total.
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.2.7.0", _printerDevice);
            // This overwrites the copy of Total made just above, so Mono ends up as Total minus
            // the colour reading. With Total 1000 and Color 300, Mono becomes 700.
            counter.Mono = counter.Total - counter.Color;

            // The general counter is added with Mono already narrowed by Color.
            AddCounter(_printerDevice, counter);

            #endregion Contador geral mono/color para equipamentos HP

            // Each single-value counter reads one vendor OID into Total and is added straight
            // away.
            counter = new Counter(CounterType.Scanned);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.2.2.1.63.0", _printerDevice);
            AddCounter(_printerDevice, counter);

            counter = new Counter(CounterType.Envelopes);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.2.2.1.21.0", _printerDevice);
            AddCounter(_printerDevice, counter);

            counter = new Counter(CounterType.Copied_jobs);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.3.7.1.32.0", _printerDevice);
            AddCounter(_printerDevice, counter);

            counter = new Counter(CounterType.Printed);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.3.7.2.11.0", _printerDevice);
            AddCounter(_printerDevice, counter);

            counter = new Counter(CounterType.Total);
            // This OID literal starts with a space, unlike its siblings; the result depends on how
            // SnmpHelper treats that leading space.
            counter.Total = SnmpHelper.GetResponseInt32(" .1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.1.3.2.0", _printerDevice);
            // Five sub-indexes (2, 3, 10, 26 and 27) are summed into Total. Readings of 400, 300,
            // 50, 0 and 10 give 760.
            counter.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.1.3.3.0", _printerDevice);
            counter.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.1.3.10.0", _printerDevice);
            counter.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.1.3.26.0", _printerDevice);
            counter.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.1.3.27.0", _printerDevice);

            // Mono starts as the full sum and is narrowed below only when a colour figure was
            // read.
            counter.Mono = counter.Total;

            // The colour sum reads the same sub-indexes as the total except 27, so the two sums do
            // not cover the same set of categories.
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.3.1.3.2.0", _printerDevice);
            // Colour readings come from a parallel table under .16.3 instead of .16.1. Readings of
            // 100, 50, 0 and 0 give Color 150, and with Total 760, Mono becomes 610.
            counter.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.3.1.3.3.0", _printerDevice);
            counter.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.3.1.3.10.0", _printerDevice);
            counter.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.3.1.3.26.0", _printerDevice);

            // The mono share is only narrowed when some colour pages were read; with Color at zero
            // or below, Mono keeps the full total.
            if (counter.Color > 0)
                counter.Mono = counter.Total - counter.Color;

            // This counter is added after the narrowing, so AddCounter receives the final Mono.
            AddCounter(_printerDevice, counter);

            // The indexes passed here (2, 3, 1, 25, 26 and 27) are the same ones
            // GetCounterTypeFromOID maps to these counter types, so each index names the same
            // counter in both places.
            AddCategoryCounter(CounterType.BlackAndWhite, 2);
            AddCategoryCounter(CounterType.Copy_color, 3);
            AddCategoryCounter(CounterType.Copies, 1);
            AddCategoryCounter(CounterType.Fax, 25);
            AddCategoryCounter(CounterType.FaxPage, 26);
            AddCategoryCounter(CounterType.FaxPageColor, 27);
        }

        /// <summary>
        /// Builds one counter for a category index. Total comes from the per-category total table,
        /// Mono from three readings of the impression tables at that index, and Color is the
        /// remainder on colour devices. The index is concatenated into each OID, so index 25 yields
        /// OIDs ending in ".25.0".
        /// </summary>
        private void AddCategoryCounter(CounterType counterType, int categoryIndex)
        {
            Counter counter = new Counter(counterType);
            // Category totals come from the .4.1.8.5.1 branch, a different table from the
            // impression readings below.
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1." + categoryIndex + ".0", _printerDevice);
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.1.1." + categoryIndex + ".0", _printerDevice);
            // The duplex reading is doubled because each two-sided sheet counts as two mono
            // impressions, so 10 simplex, 5 duplex and 1 other page give Mono = 10 + 5*2 + 1 = 21.
            counter.Mono += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.1.3." + categoryIndex + ".0", _printerDevice) * 2;
            // The reading under sub-table 10 is added without scaling, unlike the doubled reading
            // above it.
            counter.Mono += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.1.10." + categoryIndex + ".0", _printerDevice);

            // Colour is what remains of the category total after the mono impressions; on a mono
            // device Color is left untouched, so Total - Mono is never stored there.
            if (_printerDevice.IsColor)
                counter.Color = counter.Total - counter.Mono;

            AddCounter(_printerDevice, counter);
        }

        /// <summary>
        /// Overrides the base supplies loader and runs fixed passes over SuppliesList. First the
        /// descriptions build the list; then come the colorant index and control ID, the colorant
        /// name, the four table values, unit scaling with part-number capacity overrides and
        /// status, and finally the per-supply serials. Every later pass finds its device row by the
        /// supply's position plus one, so reordering or removing list items between passes would
        /// pair supplies with the wrong rows.
        /// </summary>
        public override void LoadSuppliesList()
        {
            DoMention(_printerDevice.Identify() + " using HP's supplies loader.");
            #region Carrega a lista de descrição de suprimentos

            // Device rows start at 1, so the counter begins there rather than at 0.
            int i = 1;
            // Descriptions are read at index 1, 2, 3 and so on until a read throws or returns an
            // empty description. Every later table is then addressed by list position + 1, so this
            // list must keep the device's own order.
            while (true)
            {
                // A fresh Supply is made each round. It is added only after the empty check, so
                // the entry that ends the loop never reaches the list.
                Supply supply = new Supply();
                // The try covers only the read and the text conversion. The empty check and
                // AddSupply sit outside it.
                try
                {
                    // The description OID prefix is joined with the round number, so round 3 reads
                    // the prefix followed by "3".
                    var response = SnmpHelper.GetResponse(OidDescriptionInitial + i.ToString(), _printerDevice);

                    if (response is string)
                    {
                        supply.Description = response.ToString();
                        // Misread characters from the device's description encoding are mapped
                        // back to ç and ã.
                        supply.Description = supply.Description.Replace("?", "ç").Replace("‡", "ç").Replace("Æ", "ã");
                    }
                    else if (response is OctetString)
                    {
                        if (response as OctetString != null)
                            supply.Description = HexToString(response);

                        // When the response is neither a string nor a non-null OctetString,
                        // Description keeps whatever the new Supply started with, and this call
                        // and the Length check below depend on that value.
                        supply.Description = supply.Description.Replace("?", "ç").Replace("‡", "ç").Replace("Æ", "ã");
                    }
                }
                catch { break; }

                // A description that reads as empty ends the list at that row, even if later rows
                // would have answered.
                if (supply.Description.Length == 0)
                    break;

                // Within this method, supplies reach AddSupply only through this loop, and the
                // later passes read them back from SuppliesList.
                AddSupply(_printerDevice, supply);
                i++;
            }

            #endregion Carrega a lista de suprimentos de impressão

            #region Carrega os valores de "ColorantValue"

            // This is the prefix of the colorant-index table. Each supply reads it at its list
            // position plus one.
            string oidColorantIndex = ".1.3.6.1.2.1.43.11.1.1.3.1.";
            for (int j = 0; j < _printerDevice.SuppliesList.Count; j++)
            {
                Supply supply = _printerDevice.SuppliesList[j];
                // Supply j in the list is taken to be device index j + 1 in the supply tables.
                supply.ColorantIndex = SnmpHelper.GetResponseInt32(oidColorantIndex + Convert.ToString(j + 1), _printerDevice);
                // ClientControlID is stored as an OID string without the leading dot that the
                // other OIDs here use, and it is built from the same row number. Row 2 gives
                // "1.3.6.1.2.1.43.11.1.1.6.1.2".
                supply.ClientControlID = "1.3.6.1.2.1.43.11.1.1.6.1." + Convert.ToString(j + 1);
            }

            // Colorant names are read from this table by the supply's colorant index, not by its
            // list position.
            string oidColorantValue = ".1.3.6.1.2.1.43.12.1.1.4.1.";
            for (int j = 0; j < _printerDevice.SuppliesList.Count; j++)
            {
                Supply supply = _printerDevice.SuppliesList[j];
                // A colorant index of 0 means the device gave no colorant entry, so the colour is
                // guessed from English, Spanish and Portuguese words in the description.
                if (supply.ColorantIndex == 0)
                {
                    // The tests run in the order black, cyan, magenta, yellow, and the first hit
                    // wins, so a description naming both black and cyan is classed as black.
                    // Anything that matches none of them becomes "NoApply".
                    if (supply.Description.ToLower().IndexOf("black") > -1 ||
                        supply.Description.ToLower().Contains("negro") ||
                        supply.Description.ToLower().Contains("preto"))
                        supply.ColorantValue = "black";
                    else if (supply.Description.ToLower().IndexOf("cyan") > -1 ||
                        supply.Description.ToLower().Contains("ciano"))
                        supply.ColorantValue = "cyan";
                    else if (supply.Description.ToLower().IndexOf("magenta") > -1)
                        supply.ColorantValue = "magenta";
                    else if (supply.Description.ToLower().IndexOf("yellow") > -1 ||
                        supply.Description.ToLower().Contains("amarillo") ||
                        supply.Description.ToLower().Contains("amarelo"))
                        supply.ColorantValue = "yellow";
                    else
                        supply.ColorantValue = "NoApply";
                }
                else
                {
                    try
                    {
                        // Any failure while reading the colorant name falls back to "NoApply"
                        // instead of stopping the loop.
                        supply.ColorantValue = SnmpHelper.GetResponse(oidColorantValue + supply.ColorantIndex.ToString(), _printerDevice).ToString().Trim();
                        // The device's colorant name goes through the same ordered word tests as
                        // the description branch, plus one extra spelling accepted for magenta
                        // that the description branch does not accept.
                        if (supply.ColorantValue.ToLower().IndexOf("black") > -1 ||
                            supply.ColorantValue.ToLower().Contains("negro") ||
                            supply.ColorantValue.ToLower().Contains("preto"))
                            supply.ColorantValue = "black";
                        else if (supply.ColorantValue.ToLower().IndexOf("cyan") > -1 ||
                            supply.ColorantValue.ToLower().Contains("ciano"))
                            supply.ColorantValue = "cyan";
                        else if (supply.ColorantValue.ToLower().IndexOf("magenta") > -1 ||
                            supply.ColorantValue.ToLower().Contains("magneta"))
                            supply.ColorantValue = "magenta";
                        else if (supply.ColorantValue.ToLower().IndexOf("yellow") > -1 ||
                            supply.ColorantValue.ToLower().Contains("amarillo") ||
                            supply.ColorantValue.ToLower().Contains("amarelo"))
                            supply.ColorantValue = "yellow";  
                        else
                            supply.ColorantValue = "NoApply";
                    }
                    catch
                    {
                        // A failed read marks this supply "NoApply", and the loop moves on to the
                        // next supply.
                        supply.ColorantValue = "NoApply";
                    }
                }
            }

            #endregion Carrega os valores de "ColorantValue"

            #region Carrega as propriedade de MaxCapacity, Type, Level e Unit
            // Four reads per supply, each using its row number. The raw values stored here are
            // what the unit scaling below adjusts.
            for (int j = 0; j < _printerDevice.SuppliesList.Count; j++)
            {
                Supply supply = _printerDevice.SuppliesList[j];
                supply.MaxCapacity = SnmpHelper.GetResponseInt32(OID_CAPACITY + Convert.ToString(j + 1), _printerDevice);
                // The int is cast straight to SupplyType. A C# enum cast accepts any value,
                // including one with no named member.
                supply.Type = (SupplyType)SnmpHelper.GetResponseInt32(OID_TYPE + Convert.ToString(j + 1), _printerDevice);
                supply.Level = SnmpHelper.GetResponseInt32(OID_LEVEL + Convert.ToString(j + 1), _printerDevice);
                supply.Unit = SnmpHelper.GetResponseInt32(OID_UNIT + Convert.ToString(j + 1), _printerDevice);
            }
            #endregion Carrega as propriedade de MaxCapacity, Type, Level e Unit

            #region Calcula qual é o MaxCapacity e Level de acordo com o Unit

            // Scaling depends only on Unit. Supplies with any unit not handled below keep the raw
            // capacity and level read above.
            foreach (Supply supply in _printerDevice.SuppliesList)
            {
                // Unit is compared with raw integers. Only 13, 15, 18 and 19 change capacity or
                // level in this loop.
                if (supply.Unit == 13)
                {
                    try
                    {
                        // Unit 13 values are scaled by 2.5 and rounded by Convert.ToInt32, so a
                        // capacity of 40 becomes 100. On an overflow or conversion error the value
                        // is set to -2 instead.
                        double value = Convert.ToDouble(supply.MaxCapacity) * 2.5;
                        // Convert.ToInt32 on a double rounds halves to the even neighbour, so a
                        // capacity of 1 becomes 2.5 and then 2, while 3 becomes 7.5 and then 8.
                        supply.MaxCapacity = Convert.ToInt32(value);
                    }
                    catch (Exception)
                    {
                        // -2 marks a capacity that could not be converted.
                        supply.MaxCapacity = -2;
                    }

                    try
                    {
                        // Level is scaled in its own try, so a failure in one of the two values
                        // leaves the other one scaled.
                        double value = Convert.ToDouble(supply.Level) * 2.5;
                        supply.Level = Convert.ToInt32(value);
                    }
                    catch (Exception)
                    {
                        supply.Level = -2;
                    }
                }
                else if (supply.Unit == 15 && supply.MaxCapacity > 0)
                {
                    // This branch runs only when MaxCapacity is above zero. The multiplier is
                    // chosen from the description text, not from ColorantValue: 4 for black and 7
                    // for the three colours. A description naming none of them leaves both values
                    // unscaled.
                    if (supply.Description.ToLower().IndexOf("black") > -1)
                    {
                        // For example, a capacity of 50 becomes 200, and a level of 60 becomes 60
                        // * 200 / 100 = 120.
                        supply.MaxCapacity = supply.MaxCapacity * 4;
                        // Level is multiplied before it is divided so the integer division does
                        // not truncate to zero. The product can overflow int when capacity and
                        // level are both large.
                        supply.Level = ((supply.Level * supply.MaxCapacity) / 100);
                    }
                    else if (supply.Description.ToLower().IndexOf("cyan") > -1)
                    {
                        // For example, a capacity of 30 becomes 210, and a level of 50 becomes 50
                        // * 210 / 100 = 105.
                        supply.MaxCapacity = supply.MaxCapacity * 7;
                        supply.Level = ((supply.Level * supply.MaxCapacity) / 100);
                    }
                    else if (supply.Description.ToLower().IndexOf("yellow") > -1)
                    {
                        supply.MaxCapacity = supply.MaxCapacity * 7;
                        supply.Level = ((supply.Level * supply.MaxCapacity) / 100);
                    }
                    else if (supply.Description.ToLower().IndexOf("magenta") > -1)
                    {
                        supply.MaxCapacity = supply.MaxCapacity * 7;
                        supply.Level = ((supply.Level * supply.MaxCapacity) / 100);
                    }
                }
                else if (supply.Unit == 18)
                {
                    // Unit 18 values are divided by 2612.464 and rounded, so 26124 becomes 10
                    // (9.99975 rounds to 10).
                    double value = Convert.ToDouble(supply.MaxCapacity) / 2612.464;
                    supply.MaxCapacity = Convert.ToInt32(value);
                    // Level uses the same divisor, so 13062 becomes about 4.99988, which rounds to
                    // 5.
                    value = Convert.ToDouble(supply.Level) / 2612.464;
                    supply.Level = Convert.ToInt32(value);
                }
                else if (supply.Unit == 19)
                    supply.MaxCapacity = -2;

                // Part-number extraction runs for every supply, whatever its unit.
                try
                {
                    // The part number is taken to be the last word of the description. When there
                    // is no space, LastIndexOf returns -1, Substring(-1, ...) throws, and the
                    // catch leaves PartNumber empty.
                    int indexPN = supply.Description.LastIndexOf(" ");
                    // largPN counts the space too, so the substring starts with it and Trim
                    // removes it. For "Toner AB123C", the last space is at 5 and the length is 12,
                    // so largPN is 7, the substring is " AB123C", and Trim gives "AB123C".
                    int largPN = supply.Description.Length - indexPN;
                    // A description that ends in a space yields an empty word here, which fails
                    // the pattern and leaves PartNumber empty.
                    string temp_pn = supply.Description.Substring(indexPN, largPN).Trim();

                    // \S accepts letters, digits or punctuation. The word keeps its case as read,
                    // and it is lowered only in the switch below.
                    Regex rg = new Regex(@"\S\S\d\d\d\S");
                    // The word must be exactly six characters matching two non-blanks, three
                    // digits and a non-blank, for example "q7551x". Longer words containing such a
                    // run are rejected by the length check.
                    if (rg.IsMatch(temp_pn) && temp_pn.Length == 6)
                        supply.PartNumber = temp_pn;
                    else
                        supply.PartNumber = string.Empty;
                }
                catch
                {
                    // A description with no space lands here with an empty part number, and so
                    // does a null description, because LastIndexOf on null throws.
                    supply.PartNumber = string.Empty;
                }

                // The switch compares the lowered part number. Any six-character code that is not
                // listed keeps the capacity worked out earlier.
                if (supply.PartNumber.Length > 0)
                {
                    // A known part number overrides the capacity read or computed above; Level is
                    // not rescaled to match.
                    switch (supply.PartNumber.ToLower())
                    {
                        //PN = C 13.000 pages
                        case "q7551x":
                            // Each case sets a fixed page capacity, and codes that share a
                            // capacity are stacked as labels.
                            supply.MaxCapacity = 13000;
                            break;

                        //PN = B 12.000 pages
                        case "ce255x":
                        case "q1338a":
                        case "q6511x":
                            supply.MaxCapacity = 12000;
                            break;

                        //PN = B 10.000 pages
                        case "c4127x":
                        case "c8061x":
                            supply.MaxCapacity = 10000;
                            break;

                        //PN = C 7.000 pages
                        case "q7553x":
                            supply.MaxCapacity = 7000;
                            break;

                        //PN = B 6.000 pages
                        case "ce255a":
                        case "c8061a":
                        case "q2610a":
                        case "q5949x":
                        case "q6511a":
                            supply.MaxCapacity = 6000;
                            break;

                        //PN = B 6.500 pages
                        case "ce505x":
                        case "q7551a":
                            supply.MaxCapacity = 6500;
                            break;

                        //PN = C 5.000 pages
                        case "c4096a":
                            supply.MaxCapacity = 5000;
                            break;

                        //PN = B 4.000 pages
                        case "q2613x":
                            supply.MaxCapacity = 4000;
                            break;

                        //PN = M 3.500 pages
                        case "cc530a":
                        case "c7115x":
                            supply.MaxCapacity = 3500;
                            break;

                        //PN = C 3.000 pages
                        case "q7553a":
                            supply.MaxCapacity = 3000;
                            break;

                        //PN = C 2.800 pages
                        case "cc531a":
                        case "cc532a":
                        case "cc533a":
                            supply.MaxCapacity = 2800;
                            break;

                        //PN = C 2.500 pages
                        case "c3906a":
                        case "c4092a":
                        case "c7115a":
                        case "q2613a":
                        case "q2624a":
                        case "q5949a":
                            supply.MaxCapacity = 2500;
                            break;

                        //PN = C 2.300 pages
                        case "ce505a":
                            supply.MaxCapacity = 2300;
                            break;

                        //PN = C 2.000 pages
                        case "q2612a":
                            supply.MaxCapacity = 2000;
                            break;
                    }
                }


                #region logic to know if the toner level is 100 % or 0% for all printers and  plotters.
                // Status is worked out only after the capacity overrides, so it sees the final
                // MaxCapacity and Level.
                if (supply.Unit == 19)
                    supply.StatusRemain = supply.Level;
                else
                    supply.CalcStatusSupply();
                #endregion
            }

            #region Load serial number in each supplies

            // Supply serials are read one by one using the same list position + 1 index.
            for (int i1 = 0; i1 < _printerDevice.SuppliesList.Count; i1++)
                _printerDevice.SuppliesList[i1].SerialNumber = GetSerialNumberFromSupply(i1 + 1);

            #endregion Load serial number in each supplies

            #endregion Calcula qual é o MaxCapacity e Level de acordo com o Unit
        }

        /// <summary>
        /// Loads and trims the model string in steps. It reads OidModel with two fallbacks, finds
        /// where the manufacturer name ends, then cuts at the firmware separators or at the first
        /// space after the first digit. Each step writes straight into _printerDevice.Model, and
        /// the method returns as soon as a cut is made. Subclasses may override it, and
        /// LoadModelNamePlotters calls it when its own parsing throws.
        /// </summary>
        protected virtual void LoadModel()
        {
            // The reply is written to the device before any checks, so an exception further down
            // leaves the device holding the text as processed so far.
            _printerDevice.Model = SnmpHelper.GetResponse(OidModel, _printerDevice).ToString();
            // A model string of two characters or fewer is treated as absent. The fallback value's
            // first two characters are dropped, and if it is still empty a third OID is tried.
            if (_printerDevice.Model.Trim().Length <= 2)
            {
                // This fallback reply is the one whose first two characters are dropped.
                _printerDevice.Model = SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.2.0", _printerDevice).ToString();
                if (_printerDevice.Model.Length > 2)
                    _printerDevice.Model = _printerDevice.Model.Substring(2);

                // The third OID is read only when the cut fallback is null or empty. A fallback of
                // one or two characters is kept as it is.
                if (string.IsNullOrEmpty(_printerDevice.Model))
                    _printerDevice.Model = SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.1.1.18.0", _printerDevice).ToString();
            }
            // The manufacturer name and one following space are skipped, so "HP LaserJet 400"
            // gives a start offset of 3. This assumes at least one character follows the name,
            // otherwise Substring throws.
            int size = _printerDevice.Model.ToLower().IndexOf(_printerDevice.Manufacturer.ToLower());
            // The manufacturer is matched case-insensitively anywhere in the model, not only at
            // the start. With "Mfr Writer 12 Series" and manufacturer "Mfr", IndexOf gives 0, size
            // becomes 3, and then 4 after the space.
            if (size > -1)
            {
                size = size + _printerDevice.Manufacturer.Length;
                if (_printerDevice.Model.Substring(size, 1) == " ")
                    size++;
            }
            else
                size = 0;

            int indexVersion = 0;
            #region Caso tenha Versão e Firmware no OID do modelo
            // Both separators are searched in the full model string, including any manufacturer
            // prefix.
            int indexFW = _printerDevice.Model.IndexOf(",");
            int indexVer = _printerDevice.Model.IndexOf(";");
            // When both a comma and a semicolon are present, the model is cut at whichever comes
            // first, for example "HP LaserJet 4100,FW;V" gives "LaserJet 4100".
            if (indexFW > -1 && indexVer > -1)
            {
                if (indexFW < indexVer)
                    indexVersion = indexFW;
                else
                    indexVersion = indexVer;

                // With "Mfr Writer 12,FW;V", size is 4 and the comma at 13 comes first, giving
                // Substring(4, 9) = "Writer 12". With only one of the two separators present, this
                // block is skipped and the digit scan below handles the string.
                _printerDevice.Model = _printerDevice.Model.Substring(size, indexVersion - size);
                return;
            }
            #endregion Caso tenha Versão e Firmware no OID do modelo

            #region Busca o Modelo do equipamento
            // The model runs up to the first space after the first digit, so "HP LaserJet 4100
            // Series" gives "LaserJet 4100". With no digit at all, the whole tail after the
            // manufacturer is kept.
            for (int i = size; i < _printerDevice.Model.Length; i++)
            {
                // The scan starts at size, so digits inside the manufacturer name are never seen.
                // For "Mfr Writer 12 Series", it finds '1' at 11 and the next space at 13, giving
                // Substring(4, 9) = "Writer 12".
                if ("0123456789".IndexOf(_printerDevice.Model.Substring(i, 1)) > -1)
                {
                    indexVersion = _printerDevice.Model.IndexOf(" ", i);
                    if (indexVersion == -1)
                        _printerDevice.Model = _printerDevice.Model.Substring(size);
                    else
                        _printerDevice.Model = _printerDevice.Model.Substring(size, indexVersion - size);
                    // A semicolon left inside the kept text is removed. "Mfr Writer 12;A" has no
                    // space after the digit, so Substring(4) gives "Writer 12;A", which then
                    // becomes "Writer 12A".
                    if (_printerDevice.Model.Contains(";"))
                    {
                        _printerDevice.Model = _printerDevice.Model.Replace(";", string.Empty);
                    }
                    return;
                }
            }
            #endregion Busca o Modelo do equipamento

            // Reached only when no digit follows the manufacturer name.
            _printerDevice.Model = _printerDevice.Model.Substring(size);
        }

        /// <summary>
        /// Decodes a four-byte float reply into an int for subclasses. It returns 0 for a null
        /// array or for any failure, so a real zero reading and a failure look the same to the
        /// caller.
        /// </summary>
        protected int GetValueFromByteArray(string oid)
        {
            int value = 0;
            try
            {
                // The response is cast to byte[]. A reply of any other type throws
                // InvalidCastException, which the catch turns into a message to ShowErrorMessage
                // and a return value of 0.
                byte[] array = (byte[])SnmpHelper.GetResponseArray(oid, _printerDevice);
                if (array != null)
                {
                    // The bytes are reversed before decoding, which assumes the device sends them
                    // big-endian while BitConverter expects the machine's order. The float is then
                    // rounded to an int. Any failure is logged and 0 is returned.
                    Array.Reverse(array, 0, array.Length);
                    // BitConverter.ToSingle reads the first four bytes after the reversal. A
                    // six-byte reply [a b c d e f] is therefore decoded from f, e, d, c, and fewer
                    // than four bytes throws and yields 0. The float is converted through
                    // IConvertible, which rounds halves to even, so 2.5 gives 2.
                    value = Convert.ToInt32(BitConverter.ToSingle(array, 0), CultureInfo.InvariantCulture);
                }
            }
            catch (Exception e)
            {
                ShowErrorMessage("Failed to invert byte array", $"Exception: {e}");
            }
            return value;
        }
        /// <summary>
        /// Parses model names that carry a parenthesised suffix. "Mfr Z9 (ABC)" loses "(ABC)" and
        /// becomes "Mfr Z9 ", then loses its last character and becomes "Mfr Z9". The one character
        /// just before "(" is dropped whatever it is, and then every occurrence of the prefix
        /// literal with its trailing space is removed.
        /// </summary>
        protected void LoadModelNamePlotters()
        {
            try
            {
                string model = SnmpHelper.GetResponse(OidModel, _printerDevice).ToString();
                // When there is no "(", IndexOf returns -1 and Remove throws, so LoadModel is used
                // instead. Otherwise the text from "(" onward and one more trailing character are
                // removed.
                int index = model.IndexOf("(");
                model = model.Remove(index, (model.Length - index));
                model = model.Remove((model.Length - 1), 1);
                model = model.Replace("HP ", string.Empty);
                _printerDevice.Model = model;
            }
            catch
            {
                // Any exception, including one caused by a missing "(", hands the whole job to
                // LoadModel, which overwrites Model from scratch.
                LoadModel();
            }
        }

        /// <summary>
        /// Returns everything from the first occurrence of the prefix literal onward, minus that
        /// literal and the one character after it. The example above therefore yields "970 Tinta
        /// amarelo CN623AM (11236,6.17)", not just the code. With no prefix, IndexOf returns -1,
        /// Substring throws, the error goes to ShowErrorMessage, and an empty string is returned. A
        /// null description takes the same route.
        /// </summary>
        protected static string GetPartNumberFromDescription(string supplyDescription)
        {
            try
            {
                //Ex.: HP 970 Tinta amarelo CN623AM (11236,6.17)
                int posIni = supplyDescription.IndexOf("HP");
                int larg = supplyDescription.Length - posIni;
                string partNumberFromDescription = string.Empty;

                partNumberFromDescription = supplyDescription.Substring(posIni, larg);
                if (partNumberFromDescription.Contains("HP"))
                    partNumberFromDescription = partNumberFromDescription.Remove(0, 3);

                return partNumberFromDescription;
            }
            catch (Exception e)
            {
                ShowErrorMessage("Couldn't get part number from description: " + supplyDescription, e.ToString());
                return string.Empty;
            }
        }

        /// <summary>
        /// Maps the last index of a counter OID to a counter type. The entries for 1, 2, 3, 25, 26
        /// and 27 agree with the category counters that LoadCountersList builds.
        /// </summary>
        protected static CounterType GetCounterTypeFromOID(int lastIndexOID)
        {
            switch (lastIndexOID)
            {
                case 1:
                    return CounterType.Copies;
                case 2:
                    return CounterType.BlackAndWhite;
                case 3:
                    return CounterType.Copy_color;
                case 10:
                    return CounterType.Blank_Page_Saving;
                case 11:
                    return CounterType.Skipped_Blank_Pages_During_Copying;
                case 15:
                    return CounterType.Scans;
                case 17:
                    return CounterType.Plex;
                case 24:
                    return CounterType.Envelope;
                case 25:
                    return CounterType.Fax;
                case 26:
                    return CounterType.FaxPage;
                case 27:
                    return CounterType.FaxPageColor;
                case 34:
                    return CounterType.RecycledPages;
                case 44:
                    return CounterType.ScanPages;
                case 45:
                    return CounterType.Reports;
                case 46:
                    return CounterType.Job_copied;
                case 72:
                    return CounterType.EnvelopesBinPrinted;
                case 74:
                    return CounterType.Total_Print_Black_White;
                case 75:
                    return CounterType.Total_Print_Color;
                case 78:
                    return CounterType.Total_Imported_color;
                case 80:
                    return CounterType.DirectoryPages;
                case 81:
                    return CounterType.PrintFax;
                case 89:
                    return CounterType.Jam_page_copy;
                case 90:
                    return CounterType.StampPages;
                case 91:
                    return CounterType.Impressions;
                case 100:
                    return CounterType.EJ_Logs;
                case 101:
                    return CounterType.Monochrome_fax_blu_fax;
                case 118:
                    return CounterType.Consumed_Supply;
                case 122:
                    return CounterType.Consumed_Supply_Color;
                case 282:
                    return CounterType.Envelope_Bin_2;
                default:
                    // Any index not listed here maps to Total_Copied_by_ADF.
                    return CounterType.Total_Copied_by_ADF;
            }
        }

        /// <summary>
        /// Refines short model names after LoadModelName through a series of independent checks on
        /// printerDevice.Model. The checks run in order and each sees the Model as the earlier ones
        /// left it, so a rewrite can make a later check match too. Most rewrites re-read OidModel
        /// and strip the prefix literal, some keep the raw text, and the method ends by throwing
        /// when the model is still empty.
        /// </summary>
        private static void GetModelName(ref PrinterDevice printerDevice)
        {
            // These short base names are ambiguous, so the full model OID is read again and only
            // the manufacturer prefix is removed.
            if (printerDevice.Model.ToLower().Equals("laserjet 300") ||
                printerDevice.Model.ToLower().Equals("laserjet 400") ||
                printerDevice.Model.ToLower().Equals("laserjet 500"))
            {
                // Only the manufacturer and one following space are removed, so any trailing words
                // in the full reply stay for the factory switch to match.
                printerDevice.Model = SnmpHelper.GetResponse(OidModel, printerDevice).ToString();
                int size = printerDevice.Model.ToLower().IndexOf(printerDevice.Manufacturer.ToLower());
                if (size > -1)
                {
                    size += printerDevice.Manufacturer.Length;
                    if (printerDevice.Model.Substring(size, 1) == " ")
                        size++;
                }
                else
                    size = 0;
                printerDevice.Model = printerDevice.Model.Substring(size);
            }

            // Several branches keep the raw OID text with its "HP" prefix. The switch keys for
            // these models have no prefix, so they only match when the device reports the model
            // without it.
            if (printerDevice.Model.ToLower().Equals("officejet pro 8000"))
            {
                // The re-read happens on every match of the base name, but Model changes only when
                // one of the suffix codes appears in the reply.
                string oidModelName = SnmpHelper.GetResponse(OidModel, printerDevice).ToString();
                // Both suffix checks assign the same raw reply, so a reply containing both codes
                // ends up the same as one containing either.
                if (oidModelName.ToLower().Contains("a809"))
                    printerDevice.Model = oidModelName;
                if (oidModelName.ToLower().Contains("a811a"))
                    printerDevice.Model = oidModelName;
            }

            if (printerDevice.Model.ToLower().Equals("officejet pro 8100"))
            {
                string oidModelName = SnmpHelper.GetResponse(OidModel, printerDevice).ToString();
                if (oidModelName.ToLower().Contains("n811a"))
                    printerDevice.Model = oidModelName;
            }

            if (printerDevice.Model.ToLower().Equals("officejet pro 8500"))
            {
                string oidModelName = SnmpHelper.GetResponse(OidModel, printerDevice).ToString();
                if (oidModelName.ToLower().Contains("a909a"))
                    printerDevice.Model = oidModelName;
                if (oidModelName.ToLower().Contains("a910"))
                    printerDevice.Model = oidModelName;
            }

            if (printerDevice.Model.ToLower().Equals("officejet pro x576dw"))
            {
                string oidModelName = SnmpHelper.GetResponse(OidModel, printerDevice).ToString();
                // String.Replace is ordinal and case-sensitive, so every upper-case occurrence of
                // the literal is removed, not only a leading one. Trim then drops the space left
                // at the start.
                if (oidModelName.ToLower().Contains("mfp"))
                    printerDevice.Model = oidModelName.Replace("HP", string.Empty).Trim();
            }

            if (printerDevice.Model.ToLower().Equals("laserjet m4345"))
            {
                string oidModelName = SnmpHelper.GetResponse(OidModel, printerDevice).ToString();
                if (oidModelName.ToLower().Contains("mfp"))
                    printerDevice.Model = oidModelName.Replace("HP", string.Empty).Trim();
            }

            if (printerDevice.Model.ToLower().Equals("designjet t520"))
            {
                string oidModelName = SnmpHelper.GetResponse(OidModel, printerDevice).ToString();
                if (oidModelName.ToLower().Contains("t520"))
                    printerDevice.Model = oidModelName.Replace("HP", string.Empty).Trim();
            }

            if (printerDevice.Model.ToLower().Equals("officejet pro 8600"))
            {
                string oidModelName = SnmpHelper.GetResponse(OidModel, printerDevice).ToString();
                if (oidModelName.ToLower().Contains("n911g"))
                    printerDevice.Model = oidModelName;

                if (oidModelName.ToLower().Contains("n911a"))
                    printerDevice.Model = oidModelName;
            }
            
            // The re-read changes Model only when the reply has this suffix. Otherwise the short
            // base name stays, and it has its own key in the factory switch.
            if (printerDevice.Model.ToLower().Equals("laserjet 600"))
            {
                string oidModelName = SnmpHelper.GetResponse(OidModel, printerDevice).ToString();
                if (oidModelName.ToLower().Contains("m602"))
                    printerDevice.Model = oidModelName.Replace("HP", string.Empty).Trim();
            }
            if (printerDevice.Model.ToLower().Equals("laserjet m4555"))
            {
                string oidModelName = SnmpHelper.GetResponse(OidModel, printerDevice).ToString();
                if (oidModelName.ToLower().Contains("mfp"))
                    printerDevice.Model = oidModelName.Replace("HP", string.Empty).Trim();
            }
            if (printerDevice.Model.ToLower().Equals("laserjet m5035"))
            {
                string oidModelName = SnmpHelper.GetResponse(OidModel, printerDevice).ToString();
                if (oidModelName.ToLower().Contains("mfp"))
                    printerDevice.Model = oidModelName.Replace("HP", string.Empty).Trim();
            }

            // This base name is rewritten from the re-read unconditionally, with no check on what
            // the reply contains.
            if (printerDevice.Model.ToLower().Equals("laserjet 700"))
            {
                string oidModelName = SnmpHelper.GetResponse(OidModel, printerDevice).ToString();
                printerDevice.Model = oidModelName.Replace("HP", string.Empty).Trim();
            }
            if (printerDevice.Model.ToLower().Equals("officejet 7500"))
            {
                string oidModelName = SnmpHelper.GetResponse(OidModel, printerDevice).ToString();
                if (oidModelName.ToLower().Contains("e910"))
                    printerDevice.Model = oidModelName;
            }

            if (printerDevice.Model.ToLower().Equals("laserjet 9050"))
            {
                string oidModelName = SnmpHelper.GetResponse(OidModel, printerDevice).ToString();
                if (oidModelName.ToLower().Contains("9050"))
                    printerDevice.Model = oidModelName.Replace("HP", string.Empty).Trim();
            }

            if (printerDevice.Model.ToLower().Equals("laserjet 4345"))
            {
                string oidModelName = SnmpHelper.GetResponse(OidModel, printerDevice).ToString();
                if (oidModelName.ToLower().Contains("4345"))
                    printerDevice.Model = oidModelName.Replace("HP", string.Empty).Trim();
            }
            if (printerDevice.Model.ToLower().Equals("officejet pro x451dw"))
            {
                string oidModelName = SnmpHelper.GetResponse(OidModel, printerDevice).ToString();
                printerDevice.Model = oidModelName.Replace("HP", string.Empty).Trim();
            }
            if (printerDevice.Model.ToLower().Equals("laserjet professional m1212nf"))
            {
                string oidModelName = SnmpHelper.GetResponse(OidModel, printerDevice).ToString();
                printerDevice.Model = oidModelName.Replace("HP", string.Empty).Trim();
            }
            if (printerDevice.Model.ToLower().Equals("color laserjet cm4540"))
            {
                string oidModelName = SnmpHelper.GetResponse(OidModel, printerDevice).ToString();
                if (oidModelName.ToLower().Contains("mfp")) //"HP Color LaserJet CM4540 MFP"
                    printerDevice.Model = oidModelName.Replace("HP", string.Empty).Trim();
            }
            if (printerDevice.Model.ToLower().Equals("laserjet 200"))
            {
                string oidModelName = SnmpHelper.GetResponse(OidModel, printerDevice).ToString();
                if (oidModelName.ToLower().Contains("mfp")) //"HP LaserJet 200"
                    printerDevice.Model = oidModelName.Replace("HP", string.Empty).Trim();
            }

            if (printerDevice.Model.ToLower().Equals("color laserjet cm6040"))
            {
                string oidModelName = SnmpHelper.GetResponse(OidModel, printerDevice).ToString();
                printerDevice.Model = oidModelName.Replace("HP", string.Empty).Trim();
            }

            // This check uses Contains rather than Equals, so it also fires on a model already
            // longer than the base name and re-reads it each time.
            if (printerDevice.Model.ToLower().Contains("pagewide pro 452dw"))
            {
                string oidModelName = SnmpHelper.GetResponse(OidModel, printerDevice).ToString();
                printerDevice.Model = oidModelName.Replace("HP", string.Empty).Trim();
            }

            if (string.IsNullOrEmpty(printerDevice.Model))//Empty models
            {
                // Used only when the earlier steps left Model null or empty.
                string OidInfoDetail = ".1.3.6.1.4.1.11.2.3.9.1.1.7.0";
                // Characters 11 to 29 of the info detail string are used as the model. A reply
                // shorter than 30 characters makes Substring throw.
                printerDevice.Model = SnmpHelper.GetResponse(OidInfoDetail, printerDevice).ToString().Substring(11, 19);
            }

            // When the model reads as E87740, the hardware description is checked again for
            // E87750.
            if (printerDevice.Model.ToLower().Contains("color laserjet flow e87740")) //"HP Color LaserJet Flow MFP E87750 (NOA46A+939)\r\n(AJ21QAU.0402C)."
            {
                // This is the same hardware-description OID the USB path reads in GetHPInstance.
                // The model changes only if that description carries the other number.
                string oidModelName = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.5.1.1.16.1", printerDevice).ToString();
                if (oidModelName.ToLower().Contains("color laserjet flow e87750"))
                    printerDevice.Model = oidModelName.Replace("HP", string.Empty).Trim();
            }
            // Contains again, so any model containing this text is replaced by the whole hardware
            // description minus the prefix literal, with no check on the reply.
            if (printerDevice.Model.ToLower().Contains("laser 103"))
            {
                string oidModelName = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.5.1.1.16.1", printerDevice).ToString();
                printerDevice.Model = oidModelName.Replace("HP", "").Trim();
            }
            // A model that is still empty or a single space is an error the caller has to handle.
            if (string.IsNullOrEmpty(printerDevice.Model) || printerDevice.Model.Equals(" "))
                throw new EmptyModelException(printerDevice.Identify() + " has no found model.");
        }

        /// <summary>
        /// Reads one supply's serial by row number, which LoadSuppliesList passes as list position
        /// plus one.
        /// </summary>
        private string GetSerialNumberFromSupply(int supplyID)
        {
            try
            {
                string oidSupply = ".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.10.1.1.3." + supplyID.ToString() + ".0";//Exemplo: 843HF5D
                string supplySerialNumber = SnmpHelper.GetResponse(oidSupply, _printerDevice).ToString();//Retorno: 843HF5D

                // The first two characters of the response are dropped, and anything up to and
                // including the dash of a "CRUM-" prefix is removed too. A response shorter than
                // two characters throws, and the catch returns empty.
                supplySerialNumber = supplySerialNumber.Substring(2);
                // "ABCRUM-12345" becomes "CRUM-12345" after the first cut, then "12345" once
                // everything up to the first dash is dropped. The test for the prefix ignores
                // case, and IndexOf('-') finds the first dash anywhere in the string.
                if (supplySerialNumber.ToLower().Contains("crum-"))
                    supplySerialNumber = supplySerialNumber.Substring(supplySerialNumber.IndexOf('-') + 1);

                return supplySerialNumber;
            }
            catch
            {
                // Any exception in the read or the cuts, including a reply shorter than two
                // characters, gives the supply an empty serial.
                return string.Empty;
            }
        }

        #endregion
    }
}
