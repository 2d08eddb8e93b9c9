/*
 * Looks up the monitored device's model string and builds the per-model statistics object that
 * reads counters, identity data and supply levels from that device over SNMP. GetBrotherInstance
 * first fills in the model, then picks a concrete subclass by exact model string, and falls back
 * to a default engine when nothing matches. The shared methods work on the inherited
 * printerDevice. They query fixed private OIDs, strip or reformat hex answers, and pass the
 * results to AddCounter or to a maintenance parser. LoadCountersList fills a set of fixed counters
 * first, then probes a table row by row to find out how many rows it has before it reads them.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels.Engines;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels.Enums;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels.Parsers;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers
{

    /// <summary>
    /// Abstract base for the per-model classes chosen by the factory below. Subclasses reuse the
    /// counter, serial, firmware and capability logic here, and can build supply lists from the
    /// private block through ParseBrotherPrivateMibInformation.
    /// </summary>
    public abstract class BrotherStatistics : Statistic
    {

        /// <summary>
        /// Factory that maps the device's model string to one concrete subclass. The device is
        /// passed on to that subclass's constructor, so the returned object and the caller share
        /// the same PrinterDevice instance.
        /// </summary>
        internal static BrotherStatistics GetBrotherInstance(dalvaLin.Monitor.Business.PrinterDevice printerDevice)
        {
            // Must run before the switch, because the model string is only known once it has been
            // loaded. It is passed by ref, so the loader may replace the device reference that the
            // rest of this method passes to the constructors. The ToUpper call below needs Model
            // to be non-null after this call.
            LoadModelName(ref printerDevice);

            // Starts as null, but every case label and the default branch assign it, so the method
            // never returns null.
            BrotherStatistics Brotherms = null;
            // Matching is exact and case-insensitive only through ToUpper, because every label is
            // written in upper case. Surrounding spaces or any extra text in the model string make
            // the device fall through to the default engine.
            switch (printerDevice.Model.ToUpper())
            {
                // This first group sends many distinct models to one shared class. Slashed labels
                // and their compact spellings are listed side by side because a device may report
                // either form, and each form needs its own label to match.
                case "DCP-7055":
                case "DCP-7057/E":
                case "DCP-7057E":
                case "DCP-7060D":
                case "DCP-7070DW":
                case "DCP-8070D":
                case "DCP-9010CN":
                case "DCP-9055CDN":
                case "HL-3045CN":
                case "HL-3070CW":
                case "HL-3075CW":
                case "HL-2070N":
                case "HL-2130/R":
                case "HL-2130":
                case "HL-2130R":
                case "HL-2132/E/R":
                case "HL-2132ER":
                case "HL-2132":
                case "HL-2132E":
                case "HL-2132R":
                case "HL-2135W":
                case "HL-2220":
                case "HL-2230":
                case "HL-2240/D/R/DR":
                case "HL-2240D":
                case "HL-2240R":
                case "HL-2240DR":
                case "HL-2242D":
                case "HL-2250DN/R":
                case "HL-2250DNR":
                case "HL-2250DR":
                case "HL-2275DW":
                case "HL-5280DW":
                case "HL-4570CDW/T":
                case "HL-4570CDWT":
                case "HL-4570CDT":
                case "HL-5340D/L":
                case "HL-5340D":
                case "HL-5340L":
                case "HL-5340DL":
                case "HL-5370DW/T":
                case "HL-5370DWT":
                case "HL-5370DT":
                case "HL-5380DN":
                case "MFC-7360/N":
                case "MFC-7362N":
                case "MFC-7460DN":
                case "MFC-7470D":
                case "MFC-7860DN/DW":
                case "MFC-7860DN":
                case "MFC-7860DW":
                case "MFC-9465CDN":
                case "MFC-9560CDW":
                case "MFC-9120CN":
                case "MFC-9125CN":
                case "MFC-9325CW":
                case "MFC-8370DN":
                case "MFC-8380DN":
                case "MFC-8680DN":
                case "MFC-8690DW":
                case "MFC-7840W":
                    // Every label in the group above ends up here. Adding a model to this list
                    // gives it exactly the behaviour of that shared class.
                    Brotherms = new BrotherModels.HL5340D(printerDevice);
                    break;

                case "MFC-8880DN":
                    Brotherms = new BrotherModels.MFC_8880DN(printerDevice);
                    break;

                case "MFC-8890DW":
                    Brotherms = new BrotherModels.MFC8890DW(printerDevice);
                    break;

                case "HL-3040CN":
                    Brotherms = new BrotherModels.HL3040CN(printerDevice);
                    break;

                case "MFC-9320CW":
                    Brotherms = new BrotherModels.MFC9320(printerDevice);
                    break;

                // The slashed label and its short form here go to HL5350, while the plain label
                // just below goes to a separate class. One suffix in the reported string therefore
                // changes which class handles the device.
                case "HL-5350DN/LT":
                case "HL-5350LT":
                    Brotherms = new BrotherModels.HL5350(printerDevice);
                    break;

                case "HL-5350DN":
                    Brotherms = new BrotherModels.HL5350DN(printerDevice);
                    break;

                case "HL-4040CDN":
                case "HL-4040CN":
                case "HL-4050CDN":
                    Brotherms = new BrotherModels.HL4040CN(printerDevice);
                    break;

                case "MFC-9460CDN":
                    Brotherms = new BrotherModels.MFC_9460cdn(printerDevice);
                    break;

                case "MFC-J6510DW":
                    Brotherms = new BrotherModels.MFC_J6510DW(printerDevice);
                    break;

                case "MFC-J6710DW":
                    Brotherms = new BrotherModels.MFCJ6710DW(printerDevice);
                    break;

                // Three model strings from different families share one class here. A change to
                // that class affects all three.
                case "DCP-8157DN":
                case "MFC-7440N":
                case "HL-2270DW":
                    Brotherms = new BrotherModels.DCP8157DN(printerDevice);
                    break;

                case "DCP-J140W":
                    Brotherms = new BrotherModels.DCPJ140W(printerDevice);
                    break;

                case "HL-4150CDN":
                    Brotherms = new BrotherModels.HL4150CDN(printerDevice);
                    break;

                case "DCP-8080DN":
                case "HL-4140CN":
                    Brotherms = new BrotherModels.HL4140CN(printerDevice);
                    break;

                case "MFC-8912DW":
                    Brotherms = new BrotherModels.MFC8912DW(printerDevice);
                    break;

                case "MFC-8860DN":
                    Brotherms = new BrotherModels.MFC_8860DN(printerDevice);
                    break;

                case "DCP-8065DN":
                    Brotherms = new BrotherModels.DCP8065DN(printerDevice);
                    break;

                case "HL-6180DW":
                    Brotherms = new BrotherModels.HL6180DW(printerDevice);
                    break;

                case "MFC-J6920DW":
                    Brotherms = new BrotherModels.MFCJ6920DW(printerDevice);
                    break;

                case "HL-5250DN":
                    Brotherms = new BrotherModels.HL5250DN(printerDevice);
                    break;

                case "DCP-9040CN":
                    Brotherms = new BrotherModels.DCP9040CN(printerDevice);
                    break;

                case "MFC-9330CDW":
                    Brotherms = new BrotherModels.MFC9330CDW(printerDevice);
                    break;

                case "DCP-9045CDN":
                    Brotherms = new BrotherModels.DCP9045CDN(printerDevice);
                    break;

                case "MFC-J4310DW":
                    Brotherms = new BrotherModels.MFCJ4310DW(printerDevice);
                    break;

                case "HL-4070CDW":
                    Brotherms = new BrotherModels.HL4070CDW(printerDevice);
                    break;

                case "DCP-8085DN":
                case "MFC-8480DN":
                    Brotherms = new BrotherModels.DCP8085DN(printerDevice);
                    break;

                // This bare label is different from the slashed and "DWT"/"DT" spellings in the
                // first group. Those spellings go to HL5340D, and only this exact string reaches
                // HL5370dw.
                case "HL-5370DW":
                    Brotherms = new BrotherModels.HL5370dw(printerDevice);
                    break;

                case "MFC-8660DN":
                    Brotherms = new BrotherModels.MFC8660DN(printerDevice);
                    break;

                case "MFC-J6720DW":
                    Brotherms = new BrotherModels.MFCJ6720DW(printerDevice);
                    break;

                case "HL-L9200CDW":
                    Brotherms = new BrotherModels.HLL9200CDW(printerDevice);
                    break;

                case "DCP-9020CDN":
                    Brotherms = new BrotherModels.DCP9020CDN(printerDevice);
                    break;

                case "HL-S7000DN":
                    Brotherms = new BrotherModels.HLS7000DN(printerDevice);
                    break;

                case "MFC-L9550CDW":
                    Brotherms = new BrotherModels.MFCL9550CDW(printerDevice);
                    break;

                // Both labels share the MFC8950DW class. The capability checks further down name
                // only the first of them, so the second model does not get the copier and fax
                // flags from those checks.
                case "MFC-8950DW":
                case "MFC-8952DW":
                    Brotherms = new BrotherModels.MFC8950DW(printerDevice);
                    break;

                case "MFC-J430W":
                    Brotherms = new BrotherModels.MFCJ430W(printerDevice);
                    break;

                case "MFC-9010CN":
                    Brotherms = new BrotherModels.MFC9010CN(printerDevice);
                    break;

                case "MFC-8510DN":
                    Brotherms = new BrotherModels.MFC8510DN(printerDevice);
                    break;

                case "HL-5450DN":
                    Brotherms = new BrotherModels.HL5450DN(printerDevice);
                    break;

                case "HL-L8350CDW":
                    Brotherms = new BrotherModels.HLL8350CDW(printerDevice);
                    break;

                case "MFC-J6520DW":
                    Brotherms = new BrotherModels.MFCJ6520DW(printerDevice);
                    break;

                case "DCP-T700W":
                    Brotherms = new BrotherModels.DCPT700W(printerDevice);
                    break;

                case "DCP-J105":
                    Brotherms = new BrotherModels.DCPJ105(printerDevice);
                    break;

                case "DCP-7065DN":
                    Brotherms = new BrotherModels.DCP7065DN(printerDevice);
                    break;

                case "HL-L6400DW":
                    Brotherms = new BrotherModels.HLL6400DW(printerDevice);
                    break;

                case "MFC-L6900DW":
                    Brotherms = new BrotherModels.MFCL6900DW(printerDevice);
                    break;


                case "DCP-8110DN":
                    Brotherms = new BrotherModels.DCP8110DN(printerDevice);
                    break;

                case "DCP-8250DN":
                    Brotherms = new BrotherModels.DCP8250DN(printerDevice);
                    break;

                // Again the bare label has its own class, while the "/T" and "T" variants in the
                // first group use the shared class.
                case "HL-4570CDW":
                    Brotherms = new BrotherModels.HL4570CDW(printerDevice);
                    break;

                case "MFC-9970CDW":
                    Brotherms = new BrotherModels.MFC9970CDW(printerDevice);
                    break;

                case "MFC-L6800DW":
                    Brotherms = new BrotherModels.MFCL6800DW(printerDevice);
                    break;

                case "MFC-L8850CDW":
                    Brotherms = new BrotherModels.MFCL8850CDW(printerDevice);
                    break;

                // Three models from different series share HLL6300DW, so changes to that class
                // apply to all of them.
                case "HL-L6300DW":
                case "HL-L5100DN":
                case "HL-L5200DW":
                    Brotherms = new BrotherModels.HLL6300DW(printerDevice);
                    break;

                case "DCP-L6600DW":
                case "MFC-L5750DW":
                case "DCP-L5500DN":
                case "MFC-L5700DN":
                    Brotherms = new BrotherModels.DCPL6600DW(printerDevice);
                    break;

                case "HL-L8250CDN":
                case "HL-L9300CDW":
                    Brotherms = new BrotherModels.HLL8250CDN(printerDevice);
                    break;

                case "MFC-8520DN":
                case "HL-5470DW":
                case "HL-L2360D":
                    Brotherms = new BrotherModels.MFC8520DN(printerDevice);
                    break;

                case "MFC-L5902DW":
                case "MFC-L6902DW":
                case "MFC-L6702DW":
                    Brotherms = new BrotherModels.MFCL5902DW(printerDevice);
                    break;

                case "HL-L6250DN":
                    Brotherms = new BrotherModels.HLL6250DN(printerDevice);
                    break;

                case "DCP-9270CDN":
                    Brotherms = new BrotherModels.DCP9270CDN(printerDevice);
                    break;

                case "HL-L6202DW":
                    Brotherms = new BrotherModels.HLL6202DW(printerDevice);
                    break;

                case "DCP-L5502DN":
                    Brotherms = new BrotherModels.DCPL5502DN(printerDevice);
                    break;

                case "HL-L5102DW":
                    Brotherms = new BrotherModels.HLL5102DW(printerDevice);
                    break;

                case "MFC-J6935DW":
                case "MFC-J6930DW":
                case "MFC-J6530DW":
                    Brotherms = new BrotherModels.MFCJ6935DW(printerDevice);
                    break;

                case "HL-L6402DW":
                    Brotherms = new BrotherModels.HLL6402DW(printerDevice);
                    break;

                case "HL-L8360CDW":
                case "HL-L9310CDW":
                    Brotherms = new BrotherModels.HLL8360CDW(printerDevice);
                    break;

                case "MFC-L9570CDW":
                    Brotherms = new BrotherModels.MFCL9570CDW(printerDevice);
                    break;

                case "MFC-L8900CDW":
                    Brotherms = new BrotherModels.MFCL8900CDW(printerDevice);
                    break;


                case "MFC-J5930DW":
                    Brotherms = new BrotherModels.MFCJ5930DW(printerDevice);
                    break;

                case "ADS-3600W":
                    Brotherms = new BrotherModels.ADS3600W(printerDevice);
                    break;

                case "MFC-L2720DW":
                    Brotherms = new BrotherModels.MFCL2720DW(printerDevice);
                    break;

                case "ADS-2800W":
                    Brotherms = new BrotherModels.ADS2800W(printerDevice);
                    break;

                case "MFC-8712DW":
                    Brotherms = new BrotherModels.MFC8712DW(printerDevice);
                    break;

                case "DCP-L2540DW":
                    Brotherms = new BrotherModels.DCPL2540DW(printerDevice);
                    break;

                case "HL-L5202DW":
                    Brotherms = new BrotherModels.HLL5202DW(printerDevice);
                    break;

                case "MFC-L8610CDW":
                    Brotherms = new BrotherModels.MFCL8610CDW(printerDevice);
                    break;

                case "MFC-L8600CDW":
                    Brotherms = new BrotherModels.MFCL8600CDW(printerDevice);
                    break;

                case "MFC-J6945DW":
                    Brotherms = new BrotherModels.MFCJ6945DW(printerDevice);
                    break;

                case "DCP-L5602DN":
                    Brotherms = new BrotherModels.DCPL5602DN(printerDevice);
                    break;

                case "MFC-8512DN":
                    Brotherms = new BrotherModels.MFC8512DN(printerDevice);
                    break;

                case "DCP-8112DN":
                    Brotherms = new BrotherModels.DCP8112DN(printerDevice);
                    break;

                case "DCP-8152DN":
                    Brotherms = new BrotherModels.DCP8152DN(printerDevice);
                    break;

                case "MFC-L8690CDW":
                    Brotherms = new BrotherModels.MFCL8690CDW(printerDevice);
                    break;

                case "DCP-T820DW":
                    Brotherms = new BrotherModels.DCPT820DW(printerDevice);
                    break;

                case "MFC-T4500DW":
                    Brotherms = new BrotherModels.MFCT4500DW(printerDevice);
                    break;

                case "DCP-L5652DN":
                    Brotherms = new BrotherModels.DCPL5652DN(printerDevice);
                    break;

                case "DCP-1610NW":
                    Brotherms = new BrotherModels.DCP1610NW(printerDevice);
                    break;

                case "MFC-L2700DW":
                    Brotherms = new BrotherModels.MFCL2700DW(printerDevice);
                    break;

                case "DCP-L5650DN":
                    Brotherms = new BrotherModels.DCPL5650DN(printerDevice);
                    break;

                case "MFC-L6912DW":
                    Brotherms = new BrotherModels.MFCL6912DW(printerDevice);
                    break;

                case "DCP-L5660DN":
                    Brotherms = new BrotherModels.DCPL5660DN(printerDevice);
                    break;

                case "TD-4550DNWB":
                    Brotherms = new BrotherModels.TD4550DNWB(printerDevice);
                    break;

                case "DCP-L5512DN":
                    Brotherms = new BrotherModels.DCPL5512DN(printerDevice);
                    break;

                case "HL-L5212DN":
                    Brotherms = new BrotherModels.HLL5212DN(printerDevice);
                    break;

                case "MFC-L5912DW":
                    Brotherms = new BrotherModels.MFCL5912DW(printerDevice);
                    break;

                case "HL-L5212DW":
                    Brotherms = new BrotherModels.HLL5212DW(printerDevice);
                    break;

                case "DCP-L5662DN":
                    Brotherms = new BrotherModels.DCPL5662DN(printerDevice);
                    break;

                case "MFC-J6955DW":
                    Brotherms = new BrotherModels.MFCJ6955DW(printerDevice);
                    break;

                case "MFC-9340CDW":
                    Brotherms = new BrotherModels.MFC9340CDW(printerDevice);
                    break;

                case "MFC-L6910DN":
                    Brotherms = new BrotherModels.MFCL6910DN(printerDevice);
                    break;

                case "MFC-L9630CDN":
                    Brotherms = new BrotherModels.MFCL9630CDN(printerDevice);
                    break;

                case "HL-L6410DN":
                    Brotherms = new BrotherModels.HLL6410DN(printerDevice);
                    break;

                case "HL-L9470CDN":
                    Brotherms = new BrotherModels.HLL9470CDN(printerDevice);
                    break;

                case "HL-3150CDW":
                    Brotherms = new BrotherModels.HL3150CDW(printerDevice);
                    break;

                // Any model not listed, including an empty string, gets the generic engine rather
                // than an error. Support for unknown models therefore depends on what that engine
                // can read.
                default:
                    Brotherms = new BrotherModels.Engines.BrotherDefaultModel(printerDevice);
                    break;
            }

            // Never null, because the switch assigns in every branch, the default included.
            return Brotherms;
        }

        /// <summary>
        /// Turns the copier flag on only for three exact lower-case model strings. It never sets
        /// the flag to false, so a value already set elsewhere is kept for every other model.
        /// </summary>
        public override void GetIsCopier()
        {
            // Lower-casing here and comparing against lower-case literals makes the test
            // case-insensitive. The factory above uses upper case for the same purpose.
            var model = printerDevice.Model.ToLower();
            if (model == "mfc-9460cdn" ||
                model == "mfc-7840w" ||
                model == "mfc-8950dw")
            {
                printerDevice.IsCopier = true;
            }
        }

        /// <summary>
        /// Uses the same three-model list as GetIsCopier and also only ever sets the flag to true.
        /// If the list changes in one method, the other needs the same change to keep the copier
        /// and fax flags in step.
        /// </summary>
        public override void GetIsFax()
        {
            var model = printerDevice.Model.ToLower();
            if (model == "mfc-9460cdn" ||
                model == "mfc-7840w" ||
                model == "mfc-8950dw")
            {
                printerDevice.IsFax = true;
            }
        }

        /// <summary>
        /// A substring test rather than an exact match. Any model whose lower-cased text contains
        /// "mfc" anywhere is marked as able to scan, and the flag is never cleared.
        /// </summary>
        public override void GetIsScan()
        {
            var model = printerDevice.Model.ToLower();
            if (model.Contains("mfc"))
                printerDevice.IsScan = true;
        }

        /// <summary>
        /// Reads the firmware string from one fixed private OID and returns the text form of the
        /// SNMP answer unchanged, with no trimming or parsing.
        /// </summary>
        public override string GetFirmwareVersion()
        {
            // Records which loader handled the device, so the log shows that this vendor path ran
            // instead of a generic one.
            DoMention(printerDevice.Identify() + " using Brother's firmware loader.");

            var oid = ".1.3.6.1.4.1.2435.2.4.3.1240.6.5.0";

            return SnmpHelper.GetResponse(oid, printerDevice).ToString();
        }

        /// <summary>
        /// Reads the serial number from a fixed private OID and returns it only after
        /// ClearSerialNumber has processed the raw text.
        /// </summary>
        public override string GetSerialNumber()
        {
            DoMention(printerDevice.Identify() + " using Brother's serial loader.");

            var oid = ".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.1.0";

            string serial = SnmpHelper.GetResponse(oid, printerDevice).ToString();

            // The raw SNMP text is not returned directly. Every serial from this class goes
            // through ClearSerialNumber first.
            serial = ClearSerialNumber(serial);

            return serial;
        }

        /// <summary>
        /// Builds every counter for the device in three stages. First a total page counter, split
        /// into mono and color from a hex block. Then fixed job counters for scans, duplex scans,
        /// copies and prints. Finally a table of coded rows, where each recognised code adds one
        /// more counter. Each counter is handed to AddCounter as soon as it is filled.
        /// </summary>
        public override void LoadCountersList()
        {
            DoMention(printerDevice.Identify() + " using Brother's counter loader.");

            Counter devCounter = new Counter(CounterType.Total);
            // The total comes from OidGeneral, which each subclass may define. Mono is first set
            // to the total so that a device without color data reports every page as mono.
            devCounter.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
            devCounter.Mono = devCounter.Total;

            // This private object holds a hex-encoded block, and items tagged as color or mono
            // totals are looked up in it.
            var hexadecimalString = SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.10.0", printerDevice).ToString();

            // Removes the first two characters when the text contains "0x". This assumes the
            // prefix sits at the start of the string.
            if (hexadecimalString.Contains("0x")) hexadecimalString = hexadecimalString.Remove(0, 2);

            if (!string.IsNullOrEmpty(hexadecimalString))
            {
                // Splits the block into tagged items with a space separator and the argument 7. A
                // null result becomes an empty collection, so the loop below simply does nothing.
                var splitted = BrotherHexInfo.Split(hexadecimalString, ' ', 7) ?? [];

                foreach (var item in splitted)
                {
                    // Whichever total the block provides, the other side is derived from Total.
                    // For example, Total 1000 and a TotalColor item of 300 give Color 300 and Mono
                    // 700. If both tags are present, the one that comes later in the sequence
                    // decides both values.
                    if (item.Id == BrotherHexId.TotalColor)
                    {
                        devCounter.Color = item.Value;
                        devCounter.Mono = devCounter.Total - devCounter.Color;
                    }
                    else if (item.Id == BrotherHexId.TotalMono)
                    {
                        devCounter.Mono = item.Value;
                        devCounter.Color = devCounter.Total - devCounter.Mono;
                    }
                }
            }

            // Added even when the hex block was empty, in which case Mono equals Total and Color
            // keeps the value the Counter constructor gave it.
            AddCounter(printerDevice, devCounter);

            // Scan jobs follow a pattern that repeats for copies and prints. Total and Color are
            // read from sibling OIDs, and Mono becomes Total minus Color only when Color is
            // positive.
            Counter devCounterTotalScan = new Counter(CounterType.TotalScanJobs);
            devCounterTotalScan.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.2", printerDevice);
            devCounterTotalScan.Mono = devCounterTotalScan.Total;
            devCounterTotalScan.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.4", printerDevice);
            // With Total 50 and Color 20, Mono becomes 30. With Color 0, Mono stays at the total
            // of 50.
            if (devCounterTotalScan.Color > 0)
                devCounterTotalScan.Mono = devCounterTotalScan.Total - devCounterTotalScan.Color;
            AddCounter(printerDevice, devCounterTotalScan);

            // The duplex scan count is the sum of three adjacent table entries, with sub-indices 1
            // to 3. No mono or color split is set on it.
            Counter scanJobsDuplex = new Counter(CounterType.TotalScanJobsDuplex);
            scanJobsDuplex.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.54.2.2.1.3.1", printerDevice);
            scanJobsDuplex.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.54.2.2.1.3.2", printerDevice);
            scanJobsDuplex.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.54.2.2.1.3.3", printerDevice);
            AddCounter(printerDevice, scanJobsDuplex);

            // Copy jobs use the same Total, Color and Mono pattern as the scan jobs above, from
            // their own pair of OIDs.
            Counter copyJobs = new Counter(CounterType.CopyJobs);
            copyJobs.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.3", printerDevice);
            copyJobs.Mono = copyJobs.Total;
            copyJobs.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.6", printerDevice);
            if (copyJobs.Color > 0)
                copyJobs.Mono = copyJobs.Total - copyJobs.Color;
            AddCounter(printerDevice, copyJobs);

            Counter printTotalMemory = new Counter(CounterType.TotalPrintJobs);
            // The primary print-jobs OID comes first. A result of zero or less makes the code try
            // a second table before it goes on.
            printTotalMemory.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.1", printerDevice);

            if (printTotalMemory.Total <= 0)
                printTotalMemory.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.31.1.3.1", printerDevice);

            // Mono is preset only on mono devices. On a color device Mono is set only if the Color
            // read below comes back positive.
            if (!printerDevice.IsColor)
                printTotalMemory.Mono = printTotalMemory.Total;

            printTotalMemory.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.5", printerDevice);
            // Example on a color device: Total 400 and Color 150 give Mono 250.
            if (printTotalMemory.Color > 0)
                printTotalMemory.Mono = printTotalMemory.Total - printTotalMemory.Color;
            AddCounter(printerDevice, printTotalMemory);

            // Probes the table of row codes to find its size. The do-while increments before each
            // query, so the first index asked for is 1. The loop stops at the first index whose
            // answer is empty. If rows 1 to 5 answer and row 6 is empty, lastvalue ends at 6.
            int lastvalue = 0, rowCode = 0;
            do
            {
                lastvalue++;

            } while (!string.IsNullOrEmpty(SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.2." + lastvalue.ToString(), printerDevice).ToString()));


            // Walks indices 1 to lastvalue minus 1, which are exactly the rows that answered
            // during the probe. Each code is read a second time here.
            for (int i = 1; i < lastvalue; i++)
            {
                // A row whose code does not parse as an integer is skipped without adding a
                // counter.
                if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.2." + i.ToString(), printerDevice).ToString(), out rowCode))
                {
                    // The code in column 2 picks the counter type, and the value is read from
                    // column 3 at the same index. Several codes map to the same type, so a device
                    // that reports more than one of them adds several counters of that type.
                    switch (rowCode)
                    {
                        case 999://UsoCopiadora
                            // Each case builds a fresh counter from this row only. Mono is copied
                            // from Total on mono devices, and Color is never set in this table
                            // stage.
                            Counter counterManagerCP = new Counter(CounterType.CopierUsage);
                            counterManagerCP.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i.ToString(), printerDevice);

                            if (!printerDevice.IsColor)
                                counterManagerCP.Mono = counterManagerCP.Total;

                            AddCounter(printerDevice, counterManagerCP);

                            break;
                        case 26://Imprimir Memoria total Psb
                        case 893://Imprimir psb mono
                        case 894://Imprimir psb Color
                            // Three different codes all produce a TotalPagesMono counter, each
                            // added separately.
                            Counter counterManager1 = new Counter(CounterType.TotalPagesMono);
                            counterManager1.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i.ToString(), printerDevice);

                            if (!printerDevice.IsColor)
                                counterManager1.Mono = counterManager1.Total;

                            AddCounter(printerDevice, counterManager1);
                            break;
                        case 898://TotalPaginasImpressasEmModoDeEconomiaDeToner
                            Counter counterManager2 = new Counter(CounterType.PagesPrintedInTonerSaveMode);
                            counterManager2.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i.ToString(), printerDevice);

                            if (!printerDevice.IsColor)
                                counterManager2.Mono = counterManager2.Total;

                            AddCounter(printerDevice, counterManager2);
                            break;
                        case 27://Copiads
                            Counter counterManager3 = new Counter(CounterType.CopyJobsMono);
                            counterManager3.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i.ToString(), printerDevice);

                            if (!printerDevice.IsColor)
                                counterManager3.Mono = counterManager3.Total;

                            AddCounter(printerDevice, counterManager3);
                            break;
                        case 25://Cópia pag 4 em 1
                        case 910://Cópia pag 2 em 1
                            // Both copy-layout codes produce a CopyPages counter, so a device
                            // reporting both adds two counters of that type.
                            Counter counterManager4 = new Counter(CounterType.CopyPages);
                            counterManager4.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i.ToString(), printerDevice);

                            if (!printerDevice.IsColor)
                                counterManager4.Mono = counterManager4.Total;

                            AddCounter(printerDevice, counterManager4);
                            break;
                        case 46://FaxJobs
                            Counter counterManager5 = new Counter(CounterType.FaxJobs);
                            counterManager5.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i.ToString(), printerDevice);

                            if (!printerDevice.IsColor)
                                counterManager5.Mono = counterManager5.Total;

                            AddCounter(printerDevice, counterManager5);
                            break;
                        case 45://Fax Pages Sent
                        case 100://Impressões de fax recebido/Fax Pages Print
                        case 899://Impressões de fax recebido/Fax Pages Print
                            // Sent faxes and received fax prints share the FaxPages type here,
                            // with one counter per matching row.
                            Counter counterManager6 = new Counter(CounterType.FaxPages);
                            counterManager6.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i.ToString(), printerDevice);

                            if (!printerDevice.IsColor)
                                counterManager6.Mono = counterManager6.Total;

                            AddCounter(printerDevice, counterManager6);
                            break;
                        case 890://Scan Pages
                            Counter counterManager7 = new Counter(CounterType.TotalScans);
                            // Uses += on a counter created just above, so the result is the
                            // constructor's starting Total plus this row's value.
                            counterManager7.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i.ToString(), printerDevice);

                            if (!printerDevice.IsColor)
                                counterManager7.Mono = counterManager7.Total;

                            AddCounter(printerDevice, counterManager7);
                            break;
                        case 891://Email Server Transmit/Scan pages Via Email
                            Counter counterManager8 = new Counter(CounterType.TotalEmail);
                            // Same += pattern as the scan pages case, applied to the email row.
                            counterManager8.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i.ToString(), printerDevice);

                            if (!printerDevice.IsColor)
                                counterManager8.Mono = counterManager8.Total;

                            AddCounter(printerDevice, counterManager8);
                            break;
                        case 2://Scan to FTP
                        case 892://Scan pages Via Ftp
                            // Both the FTP codes here lead to a TotalFTP counter.
                            Counter counterManager9 = new Counter(CounterType.TotalFTP);
                            counterManager9.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i.ToString(), printerDevice);

                            if (!printerDevice.IsColor)
                                counterManager9.Mono = counterManager9.Total;

                            AddCounter(printerDevice, counterManager9);
                            break;
                        case 1://Scan to File

                        case 895://Scan pages Via file
                            // Both file codes lead to a TotalFile counter.
                            Counter counterManager10 = new Counter(CounterType.TotalFile);
                            counterManager10.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i.ToString(), printerDevice);

                            if (!printerDevice.IsColor)
                                counterManager10.Mono = counterManager10.Total;

                            AddCounter(printerDevice, counterManager10);
                            break;
                        case 3: //Scan to Fax
                        case 909://Scan pages Via fax
                            // Both fax-destination codes feed the TotalArq type.
                            Counter counterManager11 = new Counter(CounterType.TotalArq);
                            counterManager11.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i.ToString(), printerDevice);

                            if (!printerDevice.IsColor)
                                counterManager11.Mono = counterManager11.Total;

                            AddCounter(printerDevice, counterManager11);
                            break;
                        case 903://Scan to Image
                            // Code 903 alone feeds the TotalOpe type.
                            Counter counterManager12 = new Counter(CounterType.TotalOpe);
                            counterManager12.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i.ToString(), printerDevice);

                            if (!printerDevice.IsColor)
                                counterManager12.Mono = counterManager12.Total;

                            AddCounter(printerDevice, counterManager12);
                            break;


                        // Any other code is ignored, so unknown rows add no counter.
                        default:
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Only delegates to the base implementation. The private-block parsing below runs only
        /// where a subclass calls it.
        /// </summary>
        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
        }

        /// <summary>
        /// Reads the private maintenance block, turns it into a list of bytes, and lets
        /// PrivateMibInfoMaintenance build supplies from it. Any failure along the way yields an
        /// empty list instead of an exception.
        /// </summary>
        protected IEnumerable<Supply> ParseBrotherPrivateMibInformation()
        {
            // The answer is first taken as text. Its form decides whether the raw bytes are
            // fetched again below.
            var hexString = SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.8.0", printerDevice).ToString();

            try
            {
                // Drops the first two characters when the text contains "0x", so that only hex
                // digits and separators remain.
                if (hexString.Contains("0x")) hexString = hexString.Remove(0, 2);

                string[] separatedHex = null;

                //Verifica se o retorno não contém ff ou uma serial number - Ex.: Ff-FF-FF-01-02-04-20-20-20.
                if (!hexString.ToLower().Contains(" ff") && !hexString.ToLower().Contains("-ff"))
                {
                    // Reaches here when the text has no " ff" or "-ff". The same OID is then read
                    // as a byte array and formatted by BitConverter.ToString, which produces
                    // upper-case pairs joined by hyphens, such as "01-04-20".
                    hexString = System.BitConverter.ToString(
                                    SnmpHelper.GetResponseArray(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.8.0", printerDevice) as
                                    byte[]).Trim();

                    // Replaces 20 bytes that follow the 01-04, 01-03 and 01-02 markers with 00.
                    // The longest pattern runs first: if "01-04-20" were replaced first,
                    // "01-04-20-20-20" would become "01-04-00-20-20", and the longer patterns
                    // could no longer match.
                    hexString = hexString.Replace("01-04-20-20-20", "01-04-00-00-00").Replace("01-04-20-20", "01-04-00-00").Replace("01-04-20", "01-04-00");
                    hexString = hexString.Replace("01-03-20-20", "01-03-00-00").Replace("01-03-20", "01-03-00");
                    hexString = hexString.Replace("01-02-20", "01-02-00");
                }

                // Hyphen is the usual separator after BitConverter. If splitting on it gives a
                // single piece, the text is assumed to be space-separated, as the raw "0x" form
                // can be.
                separatedHex = hexString.Trim().Split('-');
                if (separatedHex.Length == 1)
                    separatedHex = hexString.Trim().Split(' ');

                // Each token is parsed as one hex byte. An empty or non-hex token throws a
                // FormatException, which is caught below.
                var info = new List<byte>();
                foreach (var i in separatedHex)
                    info.Add(byte.Parse(i, NumberStyles.HexNumber));

                // The parser works only on the byte list, and the supplies are taken from its
                // SuppliesList after DoParser has run.
                var printerStatsMaintenance = new PrivateMibInfoMaintenance(info);
                printerStatsMaintenance.DoParser();

                return printerStatsMaintenance.SuppliesList;
            }
            catch
            {
                // Any exception, whether from parsing, splitting or the SNMP calls inside the try,
                // ends in an empty supplies list. The caller cannot tell a device with no supplies
                // from a failed read.
                return new List<Supply>(0);
            }
        }
    }
}
