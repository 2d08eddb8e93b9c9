/*
 * Turns SNMP answers from one printer into a model-specific handler, device flags, identity
 * strings, page counters and supply records. GetKyoceraInstance first lets LoadModelName rewrite
 * printerDevice.Model from private OIDs, then picks a subclass by the lowercased name, with
 * KyoceraDefaultModel as the catch-all. The overrides then read and write the same printerDevice:
 * GetIsColor sets IsColor, which LoadCountersList reads when it splits the main page count into
 * mono and colour. LoadCountersList adds counters in a fixed order: printing, three copy groups,
 * scans, colour levels, then one of two per-function layouts chosen by whether function 11 answers
 * with a number. LoadSuppliesList walks the supply table until it ends, then makes three passes
 * that match list positions to 1-based table indexes.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KyoceraModels;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KyoceraModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using JalvaTec.Core.Net.Protocols.SNMP.SnmpV3;
using System;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers
{
    /// <summary>
    /// Abstract base for the model handlers built by GetKyoceraInstance. The subclasses receive the
    /// device in their constructors, and the overrides below work on printerDevice. The per-model
    /// differences live in the subclasses. This class holds the defaults they share, and it also
    /// adds two helpers, GetSpecificScans and GetSpecificColorLevel, which LoadCountersList calls
    /// in the middle of its sequence.
    /// </summary>
    public abstract class KyoceraStatistics : Statistic
    {       
        #region Fields 

        /// <summary>
        /// These three prefixes end with a dot so that a supply index can be appended directly.
        /// LoadSuppliesList appends count + 1, so list position 0 reads OID_CAPACITY + "1" and
        /// position 2 reads OID_CAPACITY + "3". The result goes into MaxCapacity, and -2 or -999
        /// replace it in the special cases handled there.
        /// </summary>
        private const string OID_CAPACITY = ".1.3.6.1.2.1.43.11.1.1.8.1.";
        /// <summary>
        /// Read into supply.Level. A failed read stores -999, and for unit 19 the value is copied
        /// unchanged into StatusRemain.
        /// </summary>
        private const string OID_LEVEL = ".1.3.6.1.2.1.43.11.1.1.9.1.";
        /// <summary>
        /// Read into supply.Unit. It shares a try block with the capacity read, so its failure also
        /// sets the capacity marker.
        /// </summary>
        private const string OID_UNIT = ".1.3.6.1.2.1.43.11.1.1.7.1.";

        /// <summary>
        /// The per-function tables use a function number as the last component, appended after the
        /// trailing dot. The same number selects the total, mono and colour value of one function,
        /// so each per-function counter reads all three prefixes with one suffix. Valid numbers run
        /// from 1 to 12 in one layout and from 1 to 9 in the other.
        /// </summary>
        private const string OID_TOTAL_PER_FUNCTION = ".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.";
        /// <summary>
        /// Besides the per-function counters, functions 1 to 9 of this table are also summed into
        /// Mono of the main printing counter.
        /// </summary>
        private const string OID_MONO_PER_FUNCTION = ".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.";
        /// <summary>
        /// Read only by the per-function counters, never by the main printing counter, whose Color
        /// is derived from Total minus Mono instead.
        /// </summary>
        private const string OID_COLOR_PER_FUNCTION = ".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.";

        #endregion

        #region Methods   

        /// <summary>
        /// Model names are matched in lowercase after LoadModelName has possibly replaced
        /// printerDevice.Model. Several names map to one handler, and any unlisted model falls to
        /// KyoceraDefaultModel, so the result is never null. The labels "fs-c2126mfp" and
        /// "fs-c2126mfp+" appear only once, so a name must not be added to two cases.
        /// </summary>
        internal static KyoceraStatistics GetKyoceraInstance(PrinterDevice printerDevice)
        {
            // Runs before the switch so the name matched below is the one LoadModelName settled
            // on. Because printerDevice is passed by ref, the caller also sees any new Model
            // written here.
            LoadModelName(ref printerDevice);
            // Every case, including default, assigns result, so the null here is never returned.
            KyoceraStatistics result = null;

            // This throws if LoadModelName leaves Model null. An empty model reaches the default
            // case.
            switch (printerDevice.Model.ToLower())
            {
                // Each label is compared against the whole lowercased model, with no trimming and
                // no substring search. For example, "KM-2560" matches, but "KM-2560 " with a
                // trailing space or "KM-2560 KX" falls through to the default case.
                case "km-2560":
                    result = new KyoceraKM2560(printerDevice);
                    break;

                // Twelve names share one handler. Moving a name to its own handler means removing
                // it from this list, because the labels must stay unique.
                case "km-3060":
                case "fs-1300d":
                case "fs-6030mfp":
                case "taskalfa 205c":
                case "fs-c8020mfp":
                case "km-6030":
                case "km-8030":
                case "km-3050":
                case "km-4050":
                case "km-5050":
                case "fs-6530mfp":
                case "km-3035":
                    // The same constructor is used for all twelve names, so anything that must
                    // differ between these models has to be decided inside that handler from
                    // printerDevice.
                    result = new KyoceraKM3060(printerDevice);
                    break;

                case "taskalfa 255":
                    result = new KyoceraTaskAlfa255(printerDevice);
                    break;

                case "taskalfa 420i":
                    result = new KyoceraTaskAlfa420i(printerDevice);
                    break;

                case "taskalfa 520i":
                    result = new KyoceraTaskAlfa520i(printerDevice);
                    break;

                // Six names go to one handler, mixing "km-c" names with two "taskalfa" names.
                case "km-c3225":
                case "km-c2525e":
                case "taskalfa 400ci":
                case "taskalfa 300i":
                case "km-c4035e":
                case "km-c3225e":
                    result = new KyoceraKMC3225(printerDevice);
                    break;

                case "taskalfa 300ci":
                    result = new KyoceraTaskalfa300ci(printerDevice);
                    break;

                case "taskalfa 250ci":
                    result = new KyoceraTaskAlfa250ci(printerDevice);
                    break;

                // The three names differ only in the middle digits, and all reach one handler.
                case "fs-c5015n":
                case "fs-c5025n":
                case "fs-c5020n":
                    result = new KyoceraFSC5015N(printerDevice);
                    break;

                case "km-2810":
                    result = new KyoceraKM2810(printerDevice);
                    break;

                case "km-2820":
                    result = new KyoceraKM2820(printerDevice);
                    break;

                case "km-1820":
                    result = new KyoceraKM1820(printerDevice);
                    break;

                // Six names go to one handler, including "fs-3040mfp+" and "fs-3140mfp". The label
                // "fs-3140mfp+" further down goes to KyoceraFS3140MFP instead, so a trailing plus
                // can select a different handler than the plain name.
                case "2gp-40":
                case "2gn-30":
                case "fs-3040mfp":
                case "fs-3040mfp+":
                case "fs-3140mfp":
                case "fs-1135mfp":
                    result = new KyoceraFS3040MFP(printerDevice);
                    break;

                case "fs-1035mfp":
                    result = new KyoceraFS1035MFP(printerDevice);
                    break;

                case "fs-1118mfp":
                    result = new KyoceraFS1118MFP(printerDevice);
                    break;

                case "fs-c1020mfp":
                    result = new KyoceraFSC1020MFP(printerDevice);
                    break;

                // Sixteen names share KyoceraFS2126MFP. Together with the two labels near the end
                // of the switch, eighteen names reach this handler.
                case "fs-c2026mfp":
                case "fs-c2026mfp+":
                case "taskalfa 620":
                case "taskalfa 820":
                case "taskalfa 5550ci":
                case "taskalfa 4550ci":
                case "taskalfa 3550ci":
                case "taskalfa 7550ci":
                case "taskalfa 6550ci":
                case "fs-c2526mfp":
                case "fs-c2626mfp":
                case "fs-1920":
                case "fs-3830n":
                case "fs-3820n":
                case "taskalfa 3050ci":
                case "taskalfa 2550ci":
                    // When a name is added to this group, it must be checked against the two
                    // separate labels further down, which create the same handler.
                    result = new KyoceraFS2126MFP(printerDevice);
                    break;

                case "fs-4000dn":
                    result = new KyoceraFS4000DN(printerDevice);
                    break;

                // Two names, one handler.
                case "km-1650":
                case "km-2550":
                    result = new KM1650(printerDevice);
                    break;

                case "taskalfa 181":
                case "taskalfa 221":
                    result = new KyoceraTaskAlfa181(printerDevice);
                    break;

                case "fs-2000d":
                    result = new Kyocera2000D(printerDevice);
                    break;

                case "taskalfa 3500i":
                    result = new KyoceraTaskAlfa3500(printerDevice);
                    break;

                case "taskalfa 5500i":
                case "taskalfa 4500i":
                case "taskalfa 8000i":
                case "taskalfa 6500i":
                    result = new KyoceraTaskAlfa4500i(printerDevice);
                    break;

                case "fs-3540mfp":
                    result = new KyoceraFS3540(printerDevice);
                    break;

                case "fs-3640mfp":
                    result = new KyoceraFS3640(printerDevice);
                    break;

                // Seven names share this handler.
                case "fs-4020dn":
                case "fs-2020d":
                case "fs-1350dn":
                case "fs-3920dn":
                case "fs-6970dn":
                case "fs-4200dn":
                case "fs-2100dn":
                    result = new KyoceraFS4020DN(printerDevice);
                    break;

                case "fs-9130dn":
                    result = new Kyocera9130DN(printerDevice);
                    break;

                // Two names reach Kyocera3900DN. "fs-9130dn" just above has its own handler.
                case "fs-9530dn":
                case "fs-3900dn":
                    result = new Kyocera3900DN(printerDevice);
                    break;

                case "fs-c5030n":
                    result = new KyoceraFS5030N(printerDevice);
                    break;

                case "ecosys m3540idn":
                    result = new KyoceraEcosysM3540idn(printerDevice);
                    break;

                case "fs-c5250dn":
                    result = new KyoceraFSC5250DN(printerDevice);
                    break;

                case "cs 4002i":
                    result = new KyoceraCS4002i(printerDevice);
                    break;

                case "fs-c5350dn":
                    result = new KyoceraFSC5350DN(printerDevice);
                    break;

                case "fs-c5400dn":
                    result = new KyoceraFSC5400DN(printerDevice);
                    break;

                // The blank line between the two labels does not break the fall-through, so both
                // names create KyoceraFSC5150DN.
                case "fs-c5150dn":
                case "fs-c5300dn":

                    result = new KyoceraFSC5150DN(printerDevice);
                    break;

                case "fs-c8525mfp":
                    result = new KyoceraFSC8525MFP(printerDevice);
                    break;

                case "fs-c8025mfp":
                    result = new KyoceraFSC8025MFP(printerDevice);
                    break;

                case "ecosys m6526cdn":
                    result = new KyoceraM6526CDN(printerDevice);
                    break;

                case "km-3530":
                    result = new KyoceraKM3530(printerDevice);
                    break;

                case "taskalfa 2551ci":
                    result = new KyoceraTaskAlfa2551ci(printerDevice);
                    break;

                case "fs-6025mfp":
                    result = new KyoceraFS6025MFP(printerDevice);
                    break;

                case "fs-1320d":
                    result = new KyoceraFS1320D(printerDevice);
                    break;

                case "fs-6525mfp":
                    result = new KyoceraFS6525MFP(printerDevice);
                    break;

                // These two names share a handler with the larger group above but are listed
                // separately. In a switch each label can appear only once.
                case "fs-c2126mfp":
                case "fs-c2126mfp+":
                    result = new KyoceraFS2126MFP(printerDevice);
                    break;

                case "fs-1128mfp":
                    result = new KyoceraFS1128MFP(printerDevice);
                    break;

                case "fs-1370dn":
                case "fs-4100dn":
                    result = new KyoceraFS1370DN(printerDevice);
                    break;

                // This is the only label for "fs-3140mfp+". The plain "fs-3140mfp" is in the
                // KyoceraFS3040MFP group.
                case "fs-3140mfp+":
                    result = new KyoceraFS3140MFP(printerDevice);
                    break;

                case "ecosys p7035cdn":
                    result = new KyoceraEcosysP7035CDN(printerDevice);
                    break;

                case "km-c3232":
                case "km-c3232e":
                    result = new KyoceraKMC3232(printerDevice);
                    break;

                // The label contains a space and an underscore, so the device name must match this
                // exact text once lowercased.
                case "cd 1330_dc 2330":
                    result = new KyoceraCD1330_DC2330(printerDevice);
                    break;

                case "taskalfa 265ci":
                    result = new KyoceraTaskAlfa265ci(printerDevice);
                    break;

                case "taskalfa 3510i":
                    result = new KyoceraTaskalfa3510i(printerDevice);
                    break;

                case "taskalfa 5551ci":
                    result = new KyoceraTaskAlfa5551ci(printerDevice);
                    break;

                case "fs-c5100dn":
                    result = new KyoceraFS5100DN(printerDevice);
                    break;

                case "taskalfa 266ci":
                    result = new KyoceraTaskAlfa266ci(printerDevice);
                    break;

                case "ecosys p2135dn":
                    result = new KyoceraEcosysP2135dn(printerDevice);
                    break;

                case "ecosys p6026cdn":
                case "ecosys p6130cdn":
                case "ecosys p6030cdn":
                    result = new KyoceraEcosysP6026cdn(printerDevice);
                    break;

                case "taskalfa 4501i":
                    result = new KyoceraTaskAlfa4501i(printerDevice);
                    break;

                case "fs-c8520mfp":
                    result = new KyoceraFSC8520MFP(printerDevice);
                    break;

                case "ecosys m6026cidn":
                    result = new KyoceraEcosysM6026cidn(printerDevice);
                    break;

                case "ecosys m6526cidn":
                    result = new KyoceraEcosysM6526cidn(printerDevice);
                    break;

                case "taskalfa 255c":
                    result = new KyoceraTaskAlfa255C(printerDevice);
                    break;

                case "fs-c5200dn":
                    result = new KyoceraFSC5200DN(printerDevice);
                    break;

                case "taskalfa 500ci":
                    result = new KyoceraTaskAlfa500ci(printerDevice);
                    break;

                case "taskalfa 5501i":
                    result = new KyoceraTaskAlfa5501i(printerDevice);
                    break;

                case "fs-c8500dn":
                    result = new KyoceraFSc8500dn(printerDevice);
                    break;

                case "taskalfa 4551ci":
                    result = new KyoceraTaskAlfa4551ci(printerDevice);
                    break;

                case "ecosys m3550idn":
                    result = new KyoceraEcosysM3550idn(printerDevice);
                    break;

                case "ecosys p6035cdn":
                    result = new KyoceraEcosysP6035cdn(printerDevice);
                    break;

                case "ecosys p6021cdn":
                    result = new KyoceraEcosysP6021cdn(printerDevice);
                    break;

                case "taskalfa 3501i":
                    result = new KyoceraTaskAlfa3501i(printerDevice);
                    break;

                case "ecosys p7040cdn":
                    result = new KyoceraEcosysP7040cdn(printerDevice);
                    break;

                case "km-2050":
                    result = new KyoceraKM2050(printerDevice);
                    break;

                case "taskalfa 305":
                    result = new KyoceraTASKalfa305(printerDevice);
                    break;
                case "ecosys m2640idw":
                    result = new KyoceraEcosysM2640idw(printerDevice);
                    break;
                case "ecosys p3060dn":
                    result = new KyoceraEcosysP3060dn(printerDevice);
                    break;
                case "fs-4300dn":
                    result = new KyoceraFS4300dn(printerDevice);
                    break;

                case "ecosys p3055dn":
                    result = new KyoceraEcoSysP3055dn(printerDevice);
                    break;

                case "ecosys m6035cidn":
                    result = new KyoceraEcoSysM6035cidn(printerDevice);
                    break;

                case "ecosys m3660idn":
                    result = new KyoceraEcosysM3660idn(printerDevice);
                    break;

                case "taskalfa 4012i":
                    result = new KyoceraTaskAlfa4012i(printerDevice);
                    break;

                case "ecosys m6230cidn":
                    result = new KyoceraEcosysM6230cidn(printerDevice);
                    break;

                // Names starting "d-copia" use a different prefix from the rest of the list, so
                // LoadModelName must leave them in this form for the label to match.
                case "d-copia 4200mf":
                    result = new KyoceraOlivetti4200mf(printerDevice);
                    break;

                case "d-copia 284mf":
                    result = new KyoceraOlivetti284mf(printerDevice);
                    break;

                case "ecosys p7240cdn":
                    result = new KyoceraEcosysP7240cdn(printerDevice);
                    break;

                case "ecosys p2040dw":
                    result = new KyoceraEcosysP2040dw(printerDevice);
                    break;

                case "ecosys m3655idn":
                    result = new KyoceraEcosysM3655idn(printerDevice);
                    break;

                case "ecosys m3145idn":
                    result = new KyoceraEcosysM3145idn(printerDevice);
                    break;

                case "ecosys p3045dn":
                    result = new KyoceraEcosysP3045dn(printerDevice);
                    break;

                case "ecosys m6635cidn":
                    result = new KyoceraEcosysM6635cidn(printerDevice);
                    break;

                case "ecosys m4125idn":
                    result = new KyoceraEcosysM4125idn(printerDevice);
                    break;

                case "ecosys m5526cdw":
                    result = new KyoceraEcosysM5526cdw(printerDevice);
                    break;

                case "cs 3252ci":
                    result = new KyoceraCS3252ci(printerDevice);
                    break;

                case "ecosys p6235cdn":
                    result = new KyoceraEcosysP6235cdn(printerDevice);
                    break;

                case "ecosys p5021cdn":
                    result = new KyoceraEcosysP5021cdn(printerDevice);
                    break;

                case "taskalfa 3010i":
                    result = new KyoceraTaskAlfa3010i(printerDevice);
                    break;

                case "taskalfa 6053ci":
                    result = new KyoceraTaskAlfa6053ci(printerDevice);
                    break;

                case "taskalfa 4053ci":
                    result = new KyoceraTaskAlfa4053ci(printerDevice);
                    break;

                case "taskalfa 3212i":
                    result = new KyoceraTaskAlfa3212i(printerDevice);
                    break;

                case "taskalfa 5003i":
                    result = new KyoceraTaskAlfa5003i(printerDevice);
                    break;

                case "taskalfa 6003i":
                    result = new KyoceraTaskAlfa6003i(printerDevice);
                    break;

                case "ecosys m3145dn":
                    result = new KyoceraEcosysM3145dn(printerDevice);
                    break;

                case "ecosys m5521cdn":
                    result = new KyoceraEcosysM5521cdn(printerDevice);
                    break;

                case "ecosys m2540dn":
                    result = new KyoceraEcosysM2540dn(printerDevice);
                    break;

                case "ecosys p3155dn":
                    result = new KyoceraEcosysP3155dn(printerDevice);
                    break;

                case "taskalfa 5053ci":
                    result = new KyoceraTaskAlfa5053ci(printerDevice);
                    break;

                case "taskalfa 4052ci":
                    result = new KyoceraTaskAlfa4052ci(printerDevice);
                    break;

                case "ecosys m3560idn":
                    result = new KyoceraEcosysM3560idn(printerDevice);
                    break;

                case "taskalfa 6002i":
                    result = new KyoceraTaskAlfa6002i(printerDevice);
                    break;

                case "taskalfa 6052ci":
                    result = new KyoceraTaskAlfa6052ci(printerDevice);
                    break;

                // The label ends in "ci", but the handler name does not. The label is what decides
                // the match.
                case "taskalfa 408ci":
                    result = new KyoceraTaskAlfa408(printerDevice);
                    break;

                case "taskalfa 4002i":
                    result = new KyoceraTaskAlfa4002i(printerDevice);
                    break;

                case "ecosys p6230cdn":
                    result = new KyoceraEcosysP6230cdn(printerDevice);
                    break;

                case "taskalfa 5004i":
                    result = new KyoceraTaskAlfa5004i(printerDevice);
                    break;

                case "taskalfa 7052ci":
                    result = new KyoceraTaskAlfa7052ci(printerDevice);
                    break;
                case "ecosys m2535dn":
                    result = new KyoceraEcosysM2535dn(printerDevice);
                    break;
                case "ecosys m3040idn":
                    result = new KyoceraEcosysM3040idn(printerDevice);
                    break;
                case "ecosys m2035dn":
                    result = new KyoceraEcosysM2035dn(printerDevice);
                    break;
                case "ecosys m2040dn":
                    result = new KyoceraEcosysM2040dn(printerDevice);
                    break;
                case "ecosys pa5500x":
                    result = new KyoceraEcosysPA5500x(printerDevice);
                    break;
                case "ecosys p4060dn":
                    result = new KyoceraEcosysP4060dn(printerDevice);
                    break;
                case "ecosys ma5500ifx":
                    result = new KyoceraEcosysMA5500ifx(printerDevice);
                    break;
                case "taskalfa 3554ci":
                    result = new KyoceraTaskAlfa3554ci(printerDevice);
                    break;

                case "taskalfa mz3200i":
                    result = new KyoceraTaskAlfaMZ3200i(printerDevice);
                    break;

                case "ecosys pa3500cx":
                    result = new KyoceraEcosysPA3500cx(printerDevice);
                    break;

                case "ecosys p3145dn":
                    result = new KyoceraEcosysP3145dn(printerDevice);
                    break;

                case "taskalfa 2554ci":
                    result = new KyoceraTaskAlfa2554ci(printerDevice);
                    break;

                case "cs 2552ci":
                    result = new KyoceraCS2552ci(printerDevice);
                    break;

                case "taskalfa 2552ci":
                    result = new KyoceraTaskAlfa2552ci(printerDevice);
                    break;

                case "taskalfa 2553ci":
                    result = new KyoceraTaskAlfa2553ci(printerDevice);
                    break;
                case "taskalfa 308ci":
                    result = new KyoceraTaskAlfa308ci(printerDevice);
                    break;

                case "ecosys m6235cidn":
                    result = new KyoceraEcosysM6235cidn(printerDevice);
                    break;

                case "taskalfa 3552ci":
                    result = new KyoceraTaskAlfa3552ci(printerDevice);
                    break;

                case "taskalfa 3051ci":
                    result = new KyoceraTaskAlfa3051ci(printerDevice);
                    break;

                case "taskalfa 356ci":
                    result = new KyoceraTaskAlfa356ci(printerDevice);
                    break;

                case "taskalfa 406ci":
                    result = new KyoceraTaskAlfa406ci(printerDevice);
                    break;

                case "ecosys ma4000cix":
                    result = new KyoceraEcosysMA4000cix(printerDevice);
                    break;

                case "taskalfa 306ci":
                    result = new KyoceraTASKalfa306ci(printerDevice);
                    break;

                case "ecosys ma3500cix":
                    result = new KyoceraEcosysMA3500cix(printerDevice);
                    break;

                case "ecosys ma4500ix":
                    result = new KyoceraEcosysMA4500ix(printerDevice);
                    break;

                // Any name not listed, an empty model included, gets KyoceraDefaultModel, so an
                // unrecognised device still gets all the base-class behaviour.
                default:
                    result = new KyoceraDefaultModel(printerDevice);
                    break;
            }

            // The returned handler wraps the same printerDevice whose Model may have been
            // rewritten by LoadModelName.
            return result;
        }

        public override void GetIsColor()
        {
            // The colour flag depends on the marker count in the printer MIB. A count above 1
            // means colour, and 1, 0 or a failed read give mono. LoadCountersList uses this flag,
            // so it needs to be set before counters are loaded.
            if (SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.10.2.1.6.1.1", printerDevice) > 1)
            {
                // The numeric test at the if above fixes which models count as colour. For
                // example, a count of 4 sets true and a count of 1 sets false.
                printerDevice.IsColor = true;
            }
            else
            {
                printerDevice.IsColor = false;
            }
        }

        public override void GetIsScan()
        {
            // Only the listed models are set to true. All other models leave IsScan unchanged
            // rather than setting it to false.
            string model = printerDevice.Model.ToLower();

            // The model is lowercased but not trimmed, and both labels must match the whole
            // string. Any other name leaves IsScan as it was.
            switch (model)
            {
                case "fs-3540mfp":
                case "taskalfa 520i":
                    // Both models listed here are also the only models for which GetIsFax sets
                    // IsFax.
                    printerDevice.IsScan = true;
                    break;
            }
        }

        public override void GetIsFax()
        {
            // As with scanning, only the listed models set IsFax, and the rest leave it unchanged.
            string model = printerDevice.Model.ToLower();

            // The labels and matching rules are the same as in GetIsScan. A model added to one
            // switch is not added to the other.
            switch (model)
            {
                case "fs-3540mfp":
                case "taskalfa 520i":
                    // Only true is ever written, so a device already flagged for fax keeps the
                    // flag even if its model is not listed.
                    printerDevice.IsFax = true;
                    break;
            }
        }

        /// <summary>
        /// Reads a single private OID for every model handled by this base class, with no model
        /// branch.
        /// </summary>
        public override string GetFirmwareVersion()
        {
            DoMention(printerDevice.Identify() + " using Kyocera's firmware loader.");
            // The response is returned in its ToString form with no ClearSerialNumber or other
            // cleanup, unlike the serial number.
            return SnmpHelper.GetResponse("1.3.6.1.4.1.1347.43.5.4.1.5.1.1", printerDevice).ToString();
        }

        public override string GetSerialNumber()
        {
            DoMention(printerDevice.Identify() + " using Kyocera's serial loader.");
            string serial;

            // This model gets its serial from a different private OID and does not use the
            // fallback chain below.
            if (printerDevice.Model.ToLower().IndexOf("fs-c1020mfp") > -1)
            {
                // The model test above is a substring search on the lowercased name, so any name
                // containing "fs-c1020mfp", with text before or after it, takes this branch.
                serial = SnmpHelper.GetResponse(".1.3.6.1.4.1.367.3.2.1.2.1.4.0", printerDevice).ToString();

                // The cleaned value is returned even when it is empty. This branch never falls
                // back to the other OIDs.
                serial = ClearSerialNumber(serial);

                return serial;
            }

            // The standard printer MIB serial is tried first. The private OID is read only when
            // the cleaned result is empty.
            serial = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.5.1.1.17.1", printerDevice).ToString();
            serial = ClearSerialNumber(serial);

            // Only a cleaned length of zero triggers the private OID. Any non-empty result from
            // the standard OID is returned as it is.
            if (serial.Length == 0)
            {
                serial = SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.43.5.1.1.28.1", printerDevice).ToString();
                // The second value is cleaned the same way and returned even if it is also empty,
                // so an empty string is a possible result.
                serial = ClearSerialNumber(serial);
            }

            return serial;
        }

        public override void LoadCountersList()
        {
            DoMention(printerDevice.Identify() + " using Kyocera's counter loader.");
            // The braces after each new Counter only group its statements. AddCounter runs after
            // the block with the filled counter, so the counters reach the device in the order
            // they are created here.
            Counter total = new Counter(CounterType.Impressao);
            {
                // Total is the general page counter. The colour flag must already be set here,
                // because it decides whether Mono is seeded with Total.
                total.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);

                if (!printerDevice.IsColor)
                {
                    // Mono is seeded only on mono devices. The else branch at the end of this
                    // block can still reset it.
                    total.Mono = total.Total;
                }
                
                // Each per-function mono counter from functions 1 to 9 is added on top of Mono. On
                // a mono device, Mono has just been seeded with Total, so the sum lands on top of
                // it. On a colour device Mono starts from its default. For example, a colour
                // device with Total 1000 and per-function mono counts adding up to 700 ends with
                // Mono 700.
                for (int i = 1; i <= 9; i++)
                {
                    total.Mono += SnmpHelper.GetResponseInt32(OID_MONO_PER_FUNCTION + i.ToString(), printerDevice);
                }
                
                // Kyocera reports Color in the main printing counter those printings made in grayscale too
                if (total.Total > total.Mono)
                {
                    // Colour is the part of Total not claimed by the per-function mono counts. For
                    // example, Total 1000 and Mono 300 give Color 700.
                    total.Color = total.Total - total.Mono;
                }
                // Others devices that are color and only print in B&W mode would have 100% of the printing computed on the Mono - total counter
                else
                {
                    // This branch runs when Mono equals or exceeds Total. On a mono device Mono is
                    // Total plus the per-function sum, so Total 1000 with a sum of 700 gives Mono
                    // 1700, and the reset here brings it back to 1000 with Color left at its
                    // default. Mono therefore never ends above Total.
                    total.Mono = total.Total;
                }
            } AddCounter(printerDevice, total);

            Counter totalLargeFormat = new Counter(CounterType.CopiasTotaisFormatoGrande);
            {
                // For each copy counter group, suffix .1 is mono, and suffixes .2 and .3 are added
                // together as colour. Total is the sum of the three.
                totalLargeFormat.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.2.1", printerDevice);
                totalLargeFormat.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.2.3", printerDevice);
                totalLargeFormat.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.2.2", printerDevice);
                // Total is derived, not read. For example, suffix .1 giving 400, .2 giving 50 and
                // .3 giving 30 results in Color 80 and Total 480.
                totalLargeFormat.Total = totalLargeFormat.Mono + totalLargeFormat.Color;
            } AddCounter(printerDevice, totalLargeFormat);

            // Same layout as the large-format group, but one column earlier in the table: the
            // large-format OIDs have 2 before the final suffix, these have 1, and the combined
            // group has 3.
            Counter copiesMedium = new Counter(CounterType.CopiasMediasPequenas);
            {
                copiesMedium.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.1.1", printerDevice);
                copiesMedium.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.1.3", printerDevice);
                copiesMedium.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.1.2", printerDevice);
                copiesMedium.Total = copiesMedium.Mono + copiesMedium.Color;
            } AddCounter(printerDevice, copiesMedium);

            Counter copiesTotal = new Counter(CounterType.CopiasTotalAmbosTamanho);
            {
                // Mono, Color and Total are read and summed the same way as the two groups above.
                // Only this group has Mono overwritten afterwards.
                copiesTotal.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.3.1", printerDevice);
                copiesTotal.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.3.3", printerDevice);
                copiesTotal.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.3.2", printerDevice);
                copiesTotal.Total = copiesTotal.Mono + copiesTotal.Color;
            }

            // This overwrites the Mono sum read above with Total (mono plus both colour OIDs). For
            // example, Mono 400 and Color 100 end as Mono 500 and Total 500.
            copiesTotal.Mono = copiesTotal.Total; // For Kyocera counters, mono counter means B&W all printing counter and monochromatic
            // Added only after the overwrite, so the stored counter has Mono equal to Total while
            // Color still holds the colour sum.
            AddCounter(printerDevice, copiesTotal);

            // Scan and colour-level counters are added between the copy counters and the
            // per-function counters, so they appear in that position in the device's counter list.
            GetSpecificScans();
            // Both helpers run for every model, colour or mono. The colour-level counters come
            // right after the scan counters in the list.
            GetSpecificColorLevel();
            #region START: Models Printing per Function

            // Only the TryParse success is used. The parsed number itself is never read.
            int outputValue;

            // Whether function 11 answers with a number decides the table layout. If it does,
            // functions 1 to 12 are read with fax printing and copying first. If not, functions 1
            // to 9 are read with a different index for each counter type. Swapping the branches
            // would file counts under the wrong types.
            if (int.TryParse(SnmpHelper.GetResponse(OID_TOTAL_PER_FUNCTION + "11", printerDevice).ToString(),
                out outputValue))
            {
                // In this layout each counter first copies Total into Mono and then replaces Mono
                // with the per-function mono read, so Mono ends as the mono OID value. Total is
                // the device's own figure, not Mono + Color. For example, total 500, mono 420 and
                // colour 80 are stored as read.
                Counter printingFax = new Counter(CounterType.PrintingFax);
                {
                    // Function 1 is fax printing in this layout. In the nine-function layout,
                    // function 1 is PrintingFile.
                    printingFax.Total = SnmpHelper.GetResponseInt32(OID_TOTAL_PER_FUNCTION + "1", printerDevice);
                    printingFax.Mono = printingFax.Total;
                    printingFax.Mono = SnmpHelper.GetResponseInt32(OID_MONO_PER_FUNCTION + "1", printerDevice);
                    printingFax.Color = SnmpHelper.GetResponseInt32(OID_COLOR_PER_FUNCTION + "1", printerDevice);
                }
                AddCounter(printerDevice, printingFax);

                Counter copyingFax = new Counter(CounterType.CopyingFax);
                {
                    // Function 2 is fax copying here. The nine-function layout has no CopyingFax
                    // counter at all.
                    copyingFax.Total = SnmpHelper.GetResponseInt32(OID_TOTAL_PER_FUNCTION + "2", printerDevice);
                    copyingFax.Mono = copyingFax.Total;
                    copyingFax.Mono = SnmpHelper.GetResponseInt32(OID_MONO_PER_FUNCTION + "2", printerDevice);
                    copyingFax.Color = SnmpHelper.GetResponseInt32(OID_COLOR_PER_FUNCTION + "2", printerDevice);
                }
                AddCounter(printerDevice, copyingFax);

                Counter printingFile = new Counter(CounterType.PrintingFile);
                {
                    // Function 3 is PrintingFile here, two places later than in the nine-function
                    // layout.
                    printingFile.Total = SnmpHelper.GetResponseInt32(OID_TOTAL_PER_FUNCTION + "3", printerDevice);
                    printingFile.Mono = printingFile.Total;
                    printingFile.Mono = SnmpHelper.GetResponseInt32(OID_MONO_PER_FUNCTION + "3", printerDevice);
                    printingFile.Color = SnmpHelper.GetResponseInt32(OID_COLOR_PER_FUNCTION + "3", printerDevice);
                }
                AddCounter(printerDevice, printingFile);

                Counter copyingFile = new Counter(CounterType.CopyingFile);
                {
                    // Function 4 is CopyingFile here, and function 2 in the other layout.
                    copyingFile.Total = SnmpHelper.GetResponseInt32(OID_TOTAL_PER_FUNCTION + "4", printerDevice);
                    copyingFile.Mono = copyingFile.Total;
                    copyingFile.Mono = SnmpHelper.GetResponseInt32(OID_MONO_PER_FUNCTION + "4", printerDevice);
                    copyingFile.Color = SnmpHelper.GetResponseInt32(OID_COLOR_PER_FUNCTION + "4", printerDevice);
                }
                AddCounter(printerDevice, copyingFile);

                Counter receivedFax = new Counter(CounterType.FaxReceived);
                {
                    // Function 5 feeds FaxReceived here. The other layout reads it from function
                    // 3.
                    receivedFax.Total = SnmpHelper.GetResponseInt32(OID_TOTAL_PER_FUNCTION + "5", printerDevice);
                    receivedFax.Mono = receivedFax.Total;
                    receivedFax.Mono = SnmpHelper.GetResponseInt32(OID_MONO_PER_FUNCTION + "5", printerDevice);
                    receivedFax.Color = SnmpHelper.GetResponseInt32(OID_COLOR_PER_FUNCTION + "5", printerDevice);
                }
                AddCounter(printerDevice, receivedFax);

                Counter sendFax = new Counter(CounterType.SendedFax);
                {
                    // Function 6 feeds SendedFax here, and function 4 in the other layout.
                    sendFax.Total = SnmpHelper.GetResponseInt32(OID_TOTAL_PER_FUNCTION + "6", printerDevice);
                    sendFax.Mono = sendFax.Total;
                    sendFax.Mono = SnmpHelper.GetResponseInt32(OID_MONO_PER_FUNCTION + "6", printerDevice);
                    sendFax.Color = SnmpHelper.GetResponseInt32(OID_COLOR_PER_FUNCTION + "6", printerDevice);
                }
                AddCounter(printerDevice, sendFax);

                // PrintingBoxStoredFile exists only in this layout, on function 7.
                Counter printingBoxStoredFile = new Counter(CounterType.PrintingBoxStoredFile);
                {
                    printingBoxStoredFile.Total = SnmpHelper.GetResponseInt32(OID_TOTAL_PER_FUNCTION + "7", printerDevice);
                    printingBoxStoredFile.Mono = printingBoxStoredFile.Total;
                    printingBoxStoredFile.Mono = SnmpHelper.GetResponseInt32(OID_MONO_PER_FUNCTION + "7", printerDevice);
                    printingBoxStoredFile.Color = SnmpHelper.GetResponseInt32(OID_COLOR_PER_FUNCTION + "7", printerDevice);
                }
                AddCounter(printerDevice, printingBoxStoredFile);

                Counter sendExternalFax = new Counter(CounterType.SendExternalFax);
                {
                    // Function 8 here, and function 5 in the nine-function layout.
                    sendExternalFax.Total = SnmpHelper.GetResponseInt32(OID_TOTAL_PER_FUNCTION + "8", printerDevice);
                    sendExternalFax.Mono = sendExternalFax.Total;
                    sendExternalFax.Mono = SnmpHelper.GetResponseInt32(OID_MONO_PER_FUNCTION + "8", printerDevice);
                    sendExternalFax.Color = SnmpHelper.GetResponseInt32(OID_COLOR_PER_FUNCTION + "8", printerDevice);
                }
                AddCounter(printerDevice, sendExternalFax);

                Counter receivedExternalFax = new Counter(CounterType.ReceivedExternalFax);
                {
                    // Function 9 here, and function 6 in the other layout.
                    receivedExternalFax.Total = SnmpHelper.GetResponseInt32(OID_TOTAL_PER_FUNCTION + "9", printerDevice);
                    receivedExternalFax.Mono = receivedExternalFax.Total;
                    receivedExternalFax.Mono = SnmpHelper.GetResponseInt32(OID_MONO_PER_FUNCTION + "9", printerDevice);
                    receivedExternalFax.Color = SnmpHelper.GetResponseInt32(OID_COLOR_PER_FUNCTION + "9", printerDevice);
                }
                AddCounter(printerDevice, receivedExternalFax);

                Counter receivedFaxFaxBox = new Counter(CounterType.ReceivedFaxFaxBox);
                {
                    // Function 10 here, and function 7 in the other layout. Function 10 is read
                    // only in this branch.
                    receivedFaxFaxBox.Total = SnmpHelper.GetResponseInt32(OID_TOTAL_PER_FUNCTION + "10", printerDevice);
                    receivedFaxFaxBox.Mono = receivedFaxFaxBox.Total;
                    receivedFaxFaxBox.Mono = SnmpHelper.GetResponseInt32(OID_MONO_PER_FUNCTION + "10", printerDevice);
                    receivedFaxFaxBox.Color = SnmpHelper.GetResponseInt32(OID_COLOR_PER_FUNCTION + "10", printerDevice);
                }
                AddCounter(printerDevice, receivedFaxFaxBox);

                Counter retentionReceivedExternalFax = new Counter(CounterType.RetencaoFaxRecebidoExterno);
                {
                    // In the 12-function layout this counter is the sum of functions 11 and 12,
                    // for Total, Mono and Color alike.
                    retentionReceivedExternalFax.Total =
                        SnmpHelper.GetResponseInt32(OID_TOTAL_PER_FUNCTION + "11", printerDevice);
                    // Total is the sum of both functions. For example, 20 at function 11 and 5 at
                    // function 12 give 25.
                    retentionReceivedExternalFax.Total +=
                        SnmpHelper.GetResponseInt32(OID_TOTAL_PER_FUNCTION + "12", printerDevice);
                    retentionReceivedExternalFax.Mono = retentionReceivedExternalFax.Total;
                    retentionReceivedExternalFax.Mono =
                        SnmpHelper.GetResponseInt32(OID_MONO_PER_FUNCTION + "11", printerDevice);
                    retentionReceivedExternalFax.Color =
                        SnmpHelper.GetResponseInt32(OID_COLOR_PER_FUNCTION + "11", printerDevice);
                    // Function 12's mono and colour values are added after function 11's reads, so
                    // mono 30 at function 11 and 12 at function 12 give Mono 42. Mono is again
                    // replaced rather than taken from Total.
                    retentionReceivedExternalFax.Mono +=
                        SnmpHelper.GetResponseInt32(OID_MONO_PER_FUNCTION + "12", printerDevice);
                    retentionReceivedExternalFax.Color +=
                        SnmpHelper.GetResponseInt32(OID_COLOR_PER_FUNCTION + "12", printerDevice);
                }
                AddCounter(printerDevice, retentionReceivedExternalFax);
            }
            else
            {
                // Nine-function layout: eight counters instead of eleven, with no fax printing,
                // fax copying or box-stored printing. Total, Mono and Color are each read
                // directly, with no copy into Mono.
                Counter printingFile = new Counter(CounterType.PrintingFile);
                {
                    printingFile.Total = SnmpHelper.GetResponseInt32(OID_TOTAL_PER_FUNCTION + "1", printerDevice);
                    printingFile.Mono = SnmpHelper.GetResponseInt32(OID_MONO_PER_FUNCTION + "1", printerDevice);
                    printingFile.Color = SnmpHelper.GetResponseInt32(OID_COLOR_PER_FUNCTION + "1", printerDevice);
                }
                AddCounter(printerDevice, printingFile);

                Counter copyingFile = new Counter(CounterType.CopyingFile);
                {
                    copyingFile.Total = SnmpHelper.GetResponseInt32(OID_TOTAL_PER_FUNCTION + "2", printerDevice);
                    copyingFile.Mono = SnmpHelper.GetResponseInt32(OID_MONO_PER_FUNCTION + "2", printerDevice);
                    copyingFile.Color = SnmpHelper.GetResponseInt32(OID_COLOR_PER_FUNCTION + "2", printerDevice);
                }
                AddCounter(printerDevice, copyingFile);

                Counter receivedFax = new Counter(CounterType.FaxReceived);
                {
                    receivedFax.Total = SnmpHelper.GetResponseInt32(OID_TOTAL_PER_FUNCTION + "3", printerDevice);
                    receivedFax.Mono = SnmpHelper.GetResponseInt32(OID_MONO_PER_FUNCTION + "3", printerDevice);
                    receivedFax.Color = SnmpHelper.GetResponseInt32(OID_COLOR_PER_FUNCTION + "3", printerDevice);
                }
                AddCounter(printerDevice, receivedFax);

                Counter sendedFax = new Counter(CounterType.SendedFax);
                {
                    sendedFax.Total = SnmpHelper.GetResponseInt32(OID_TOTAL_PER_FUNCTION + "4", printerDevice);
                    sendedFax.Mono = SnmpHelper.GetResponseInt32(OID_MONO_PER_FUNCTION + "4", printerDevice);
                    sendedFax.Color = SnmpHelper.GetResponseInt32(OID_COLOR_PER_FUNCTION + "4", printerDevice);
                }
                AddCounter(printerDevice, sendedFax);

                Counter sendExternalFax = new Counter(CounterType.SendExternalFax);
                {
                    sendExternalFax.Total = SnmpHelper.GetResponseInt32(OID_TOTAL_PER_FUNCTION + "5", printerDevice);
                    sendExternalFax.Mono = SnmpHelper.GetResponseInt32(OID_MONO_PER_FUNCTION + "5", printerDevice);
                    sendExternalFax.Color = SnmpHelper.GetResponseInt32(OID_COLOR_PER_FUNCTION + "5", printerDevice);
                }
                AddCounter(printerDevice, sendExternalFax);

                Counter receivedExternalFax = new Counter(CounterType.ReceivedExternalFax);
                {
                    receivedExternalFax.Total = SnmpHelper.GetResponseInt32(OID_TOTAL_PER_FUNCTION + "6", printerDevice);
                    receivedExternalFax.Mono = SnmpHelper.GetResponseInt32(OID_MONO_PER_FUNCTION + "6", printerDevice);
                    receivedExternalFax.Color = SnmpHelper.GetResponseInt32(OID_COLOR_PER_FUNCTION + "6", printerDevice);
                }
                AddCounter(printerDevice, receivedExternalFax);

                Counter receivedFaxFaxBox = new Counter(CounterType.ReceivedFaxFaxBox);
                {
                    receivedFaxFaxBox.Total = SnmpHelper.GetResponseInt32(OID_TOTAL_PER_FUNCTION + "7", printerDevice);
                    receivedFaxFaxBox.Mono = SnmpHelper.GetResponseInt32(OID_MONO_PER_FUNCTION + "7", printerDevice);
                    receivedFaxFaxBox.Color = SnmpHelper.GetResponseInt32(OID_COLOR_PER_FUNCTION + "7", printerDevice);
                }
                AddCounter(printerDevice, receivedFaxFaxBox);

                Counter retentionReceivedFaxExternal = new Counter(CounterType.RetencaoFaxRecebidoExterno);
                {
                    // In the 9-function layout the same counter type sums functions 8 and 9
                    // instead.
                    retentionReceivedFaxExternal.Total =
                        SnmpHelper.GetResponseInt32(OID_TOTAL_PER_FUNCTION + "8", printerDevice);
                    retentionReceivedFaxExternal.Total +=
                        SnmpHelper.GetResponseInt32(OID_TOTAL_PER_FUNCTION + "9", printerDevice);
                    retentionReceivedFaxExternal.Mono =
                        SnmpHelper.GetResponseInt32(OID_MONO_PER_FUNCTION + "8", printerDevice);
                    retentionReceivedFaxExternal.Mono +=
                        SnmpHelper.GetResponseInt32(OID_MONO_PER_FUNCTION + "9", printerDevice);
                    retentionReceivedFaxExternal.Color =
                        SnmpHelper.GetResponseInt32(OID_COLOR_PER_FUNCTION + "8", printerDevice);
                    retentionReceivedFaxExternal.Color +=
                        SnmpHelper.GetResponseInt32(OID_COLOR_PER_FUNCTION + "9", printerDevice);
                }
                // The last counter added in either branch. Both branches end with the same counter
                // type, so it always closes the list.
                AddCounter(printerDevice, retentionReceivedFaxExternal);
            }

            #endregion
        }

        public override void LoadSuppliesList()
        {
            if (printerDevice.Model.ToLower() == "fs-c1020mfp")
            {
                new KyoceraFSC1020MFP(printerDevice); 
            }

            // Shared by the first loop, for the type fallback, and by the third loop, which reads
            // the type again for every supply.
            const string supply_type_oid = ".1.3.6.1.2.1.43.11.1.1.5.1.";
            // The loop has no upper bound. It stops at the first index whose description read
            // throws, or whose description is empty and whose type is not positive. Indexes start
            // at 1, as in the printer MIB tables.
            for (int count = 1;; count++)
            {
                // A new Supply is created for each index and added only if it gets a description,
                // either read or taken from its type.
                Supply supply = new Supply();

                #region Loading description
                // Any exception in this block, including one raised by the replacements, ends the
                // table walk at this index.
                try
                {
                    object response = SnmpHelper.GetResponse(OidDescriptionInitial + count, printerDevice);
                    // A response of any other kind leaves Description as new Supply() set it, and
                    // the length check below then decides whether the type fallback runs.
                    if (response is string)
                    {                        
                        supply.Description = response.ToString();
                        // These replacements turn characters that arrive mangled in supply names
                        // back into ç and ã. The same three replacements are applied to both
                        // response kinds.
                        supply.Description = supply.Description.Replace("?", "ç").Replace("‡", "ç").Replace("Æ", "ã");
                    }
                    else if (response is OctetString)
                    {
                        if (response as OctetString != null)
                        {
                            // The OctetString response is converted with HexToString rather than
                            // ToString. The same replacements as in the string branch follow.
                            supply.Description = HexToString(response);
                        }
                        supply.Description = supply.Description.Replace("?", "ç").Replace("‡", "ç").Replace("Æ", "ã");
                    }
                }
                catch
                {
                    // break rather than continue: one failed description read stops the walk, so
                    // no supply after that index is read.
                    break;
                }
                #endregion

                // When there is no description, the numeric supply type is read instead and its
                // enum name becomes the description. A type of 0 or less is taken as the end of
                // the table.
                if (supply.Description.Length == 0)
                {
                    int type = SnmpHelper.GetResponseInt32(supply_type_oid + count, printerDevice);
                    if (type > 0)
                    {
                        supply.Type = (SupplyType)type;
                        // The enum name becomes the description. For a number with no matching
                        // SupplyType member, C# enum ToString gives the number's digits instead.
                        supply.Description = supply.Type.ToString();
                    }
                    else
                    {
                        break;
                    }
                }

                // Supplies are appended in table order, which is what the count + 1 lookups in the
                // later passes depend on.
                AddSupply(printerDevice, supply);
            }

            #region ColorantIndex
            // Position 0 of the list reads suffix 1, position 1 reads suffix 2, and so on.
            string colorantIndex_oid = ".1.3.6.1.2.1.43.11.1.1.3.1.";
            // The later loops read index count + 1 for SuppliesList[count]. They rely on the list
            // holding exactly the supplies added above, in index order, starting at position 0.
            for (int count = 0; count < printerDevice.SuppliesList.Count; count++)
            {
                Supply supply = printerDevice.SuppliesList[count];
                try
                {
                    supply.ColorantIndex = SnmpHelper.GetResponseInt32(colorantIndex_oid + Convert.ToString(count + 1), printerDevice);

                    // ClientControlID is set only when the colorant index read succeeds. If that
                    // read throws, this line is skipped and the index is forced to 0.
                    supply.ClientControlID = "1.3.6.1.2.1.43.11.1.1.6.1." + Convert.ToString(count + 1);
                }
                catch
                {
                    // Forcing 0 sends this supply to the description-based colour guess in the
                    // next pass.
                    supply.ColorantIndex = 0;
                }
            }

            #endregion

            #region ColorantValue

            // Colorant names are looked up by ColorantIndex, not by list position, so two supplies
            // sharing one colorant index get the same name.
            string colorant_oid = ".1.3.6.1.2.1.43.12.1.1.4.1.";

            for (int count = 0; count < printerDevice.SuppliesList.Count; count++)
            {
                Supply supply = printerDevice.SuppliesList[count];
                try
                {
                    // A colorant index of 0 means there is no colorant row, so the colour is
                    // guessed from the description. The checks run in order: black, cyan, magenta,
                    // yellow, then waste. So a name containing both "black" and "waste" counts as
                    // black. Any name that matches none of them also defaults to black.
                    if (supply.ColorantIndex == 0)
                    {
                        if (supply.Description.ToLower().IndexOf("black") > -1)
                        {
                            supply.ColorantValue = "black";
                        }
                        else if (supply.Description.ToLower().IndexOf("cyan") > -1)
                        {
                            supply.ColorantValue = "cyan";
                        }
                        else if (supply.Description.ToLower().IndexOf("magenta") > -1)
                        {
                            supply.ColorantValue = "magenta";
                        }
                        else if (supply.Description.ToLower().IndexOf("yellow") > -1)
                        {
                            supply.ColorantValue = "yellow";
                        }
                        else if (supply.Description.ToLower().IndexOf("waste") > -1)
                        {
                            // "NoApply" marks a supply with no colour. The same value is written
                            // when the whole lookup for a supply fails.
                            supply.ColorantValue = "NoApply";
                        }
                        else
                        {
                            supply.ColorantValue = "black";
                        }
                    }
                    else
                    {
                        try
                        {
                            // For example, ColorantIndex 3 reads colorant_oid + "3".
                            string oid = colorant_oid + supply.ColorantIndex.ToString();

                            supply.ColorantValue = SnmpHelper.GetResponse(oid, printerDevice).ToString();
                            // An empty colorant name at index 1 is treated as black. An empty name
                            // at any other index is left empty.
                            if (supply.ColorantValue == string.Empty && supply.ColorantIndex == 1)
                            {
                                supply.ColorantValue = "black";
                            }                            
                        }
                        catch(Exception exception)
                        {
                            // When only the colorant lookup fails, ColorantValue keeps its
                            // previous value. Only the outer catch sets it to "NoApply".
                            ShowErrorMessage($"Couldn't capture {supply.Description} colorant value from oid {colorant_oid}.{supply.ColorantIndex}.", exception.ToString());
                        }
                    }
                }
                catch (Exception exception)
                {
                    ShowErrorMessage("Couldn't capture " + supply.Description + " colorant value.", exception.ToString());
                    supply.ColorantValue = "NoApply";
                }
            }
            #endregion



            #region Loading capacity, unit, type and others from tracking object

            for (int count = 0; count < printerDevice.SuppliesList.Count; count++)
            {
                Supply supply = printerDevice.SuppliesList[count];

                try
                {
                    // Capacity and unit share one try. If the capacity read succeeds and the unit
                    // read then throws, MaxCapacity is still set to -999 and Unit keeps its
                    // earlier value.
                    supply.MaxCapacity = SnmpHelper.GetResponseInt32(OID_CAPACITY + Convert.ToString(count + 1),
                        printerDevice);

                    supply.Unit = SnmpHelper.GetResponseInt32(OID_UNIT + Convert.ToString(count + 1),
                        printerDevice);

                    // Unit 19 means the level is already a percentage. MaxCapacity is set to -2 to
                    // mark this, and StatusRemain is later copied straight from Level instead of
                    // being computed.
                    if (supply.Unit == 19) // percent unit
                    {
                        supply.MaxCapacity = -2;
                    }
                }
                catch
                {
                    // -999 marks a capacity or unit that could not be read. It is kept apart from
                    // the -2 percentage marker.
                    supply.MaxCapacity = -999;
                }

                try
                {
                    // The type is read again for every supply. This replaces any type set by the
                    // description fallback in the first loop, and a failed read sets unknown.
                    supply.Type = (SupplyType)SnmpHelper.GetResponseInt32(supply_type_oid + Convert.ToString(count + 1),
                        printerDevice);
                }
                catch
                {
                    supply.Type = SupplyType.unknown;
                }

                try
                {
                    supply.Level =
                        SnmpHelper.GetResponseInt32(OID_LEVEL + Convert.ToString(count + 1),
                            printerDevice);
                }
                catch
                {
                    // -999 marks a level that could not be read. For non-percentage units it is
                    // still passed to CalcStatusSupply.
                    supply.Level = -999;
                }

                // If the unit read failed, Unit is whatever it held before, so that value decides
                // which path runs here.
                if (supply.Unit != 19)
                {
                    supply.CalcStatusSupply();
                }
                else
                {
                    // For percentage units the level is stored directly. For example, Unit 19 and
                    // Level 45 give StatusRemain 45, with MaxCapacity already set to -2.
                    supply.StatusRemain = supply.Level;
                }

                // For models whose name contains "series printer", the raw level is used as the
                // remaining share, whatever the unit. This replaces any value CalcStatusSupply
                // produced.
                if (printerDevice.Model.ToLower().IndexOf("series printer") > -1)
                {
                    supply.StatusRemain = supply.Level;
                }
            }
            #endregion
        }

        #region Methods - Kyocera Specific
        /// <summary>
        /// Adds three scan counters that fill only Total. The box and total scan counters read
        /// different columns of one table, and the external scan counter reads a separate table.
        /// </summary>
        protected void GetSpecificScans()
        {
            Counter sendExternalScan = new Counter(CounterType.SendExternalScan);
            {
                // A single read: the external scan count is not summed with anything.
                sendExternalScan.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.3.1.1.2",
                    printerDevice);
            }
            AddCounter(printerDevice, sendExternalScan);

            Counter sendBoxScan = new Counter(CounterType.SendBoxScan);
            {
                sendBoxScan.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.4.1.1.3",
                    printerDevice);
            }
            AddCounter(printerDevice, sendBoxScan);

            Counter sendTotalScan = new Counter(CounterType.SendScan);
            {
                sendTotalScan.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.4.1.1.4", printerDevice);
                sendTotalScan.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.4.1.1.1",
                    printerDevice);
            }
            // SendScan is the sum of two columns. For example, 120 and 30 give a Total of 150.
            AddCounter(printerDevice, sendTotalScan);         
        }

        /// <summary>
        /// Called from LoadCountersList for every model, whatever IsColor says. The six counters
        /// are added in the order written here.
        /// </summary>
        protected void GetSpecificColorLevel()
        {
            // Each colour-level counter holds a single value in Total, and Mono and Color are not
            // set. The OID suffixes .1.1/.2.1/.3.1 and .1.2/.2.2/.3.2 give the six levels.
            Counter massiveBlackLevel = new Counter(CounterType.ColorLevelMassiveBlack)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.4.1.1.1.1.1", printerDevice)
            };
            // Added straight after its read. The other five counters follow in the same pattern.
            AddCounter(printerDevice, massiveBlackLevel);

            Counter grayscaleLevel = new Counter(CounterType.ColorLevelGrayscale)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.4.1.1.2.1.1", printerDevice)
            };
            AddCounter(printerDevice, grayscaleLevel);

            Counter itemColorLevel = new Counter(CounterType.ColorLevelItemColor)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.4.1.1.3.1.1", printerDevice)
            };
            AddCounter(printerDevice, itemColorLevel);

            Counter autoColorLevelDetect = new Counter(CounterType.ColorLevelAutomaticTest)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.4.1.1.1.1.2", printerDevice)
            };
            AddCounter(printerDevice, autoColorLevelDetect);

            Counter fullColorLevelDetect = new Counter(CounterType.ColorLevelFullColor)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.4.1.1.2.1.2", printerDevice)
            };
            AddCounter(printerDevice, fullColorLevelDetect);

            Counter twocolorLevel = new Counter(CounterType.ColorLevelTwoColor)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.4.1.1.3.1.2", printerDevice)
            };
            // This is the last counter added before LoadCountersList moves on to the per-function
            // counters.
            AddCounter(printerDevice, twocolorLevel);            
        }

        #endregion

        /// <summary>
        /// The ref parameter lets the caller see the updated device. Only Model is changed here.
        /// </summary>
        private static void LoadModelName(ref PrinterDevice printerDevice)
        {
            // The block is skipped only when the trimmed, lowercased model contains all five
            // substrings at once. Any other model, an empty one included, is read again from SNMP.
            // A null Model throws here, before any read.
            if (!printerDevice.Model.ToLower().Trim().Contains("km") ||
                !printerDevice.Model.ToLower().Trim().Contains("task") ||
                !printerDevice.Model.ToLower().Trim().Contains("fs") ||
                !printerDevice.Model.ToLower().Trim().Contains("2gp-40") ||
                !printerDevice.Model.ToLower().Trim().Contains("2gn-30"))
            {
                // This first private OID is used when its text contains one of the family markers,
                // and the second one is used otherwise.
                string oid1 = ".1.3.6.1.4.1.1347.42.5.1.1.2.1";
                string extracted1 = SnmpHelper.GetResponse(oid1, printerDevice).ToString();

                // These substring checks run on the raw value as returned, so only "km-c3232e" is
                // matched without regard to case. If nothing matches, the second private OID is
                // used, even when it is empty.
                if (extracted1.Contains("km") || extracted1.Contains("task") || extracted1.Contains("fs")
                    || extracted1.Contains("2gp-40") || extracted1.Contains("2gn-30")
                    || extracted1.ToLower().Contains("km-c3232e"))
                {
                    // Stored untrimmed and in the case it arrived in. GetKyoceraInstance
                    // lowercases it before matching but does not trim it.
                    printerDevice.Model = extracted1;
                }
                else
                {
                    oid1 = ".1.3.6.1.4.1.1347.42.5.1.1.1.1";
                    extracted1 = SnmpHelper.GetResponse(oid1, printerDevice).ToString();

                    // Stored even when empty, which is what lets the two fallbacks below run.
                    printerDevice.Model = extracted1;
                }


                // These fallbacks apply only while the model is still empty. Each one tries the
                // next OID in turn.
                if (printerDevice.Model == string.Empty)
                {
                    // This third OID is used only when both earlier reads left the model empty.
                    printerDevice.Model = SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.43.5.1.1.36.1", printerDevice).ToString();
                }

                if (printerDevice.Model == string.Empty)
                {
                    // The last fallback is the only one that strips the manufacturer name. Values
                    // from the private OIDs are kept as returned.
                    printerDevice.Model = SnmpHelper.GetResponse(OidModel, printerDevice).ToString();
                    // The manufacturer name is stripped from the generic model string. For
                    // example, manufacturer "Acme" and model "Acme FS-1" give "FS-1". The replace
                    // runs on the upper-cased text, so the result is upper case.
                    if (printerDevice.Model.ToLower().Contains(printerDevice.Manufacturer.ToLower()))
                    {
                        printerDevice.Model = printerDevice.Model.ToUpper().Replace(printerDevice.Manufacturer.ToUpper(), string.Empty).Trim();
                    }
                }
            }
        }

        #endregion
    }
}
