/*
 * Picks the Epson model class that will read a printer. GetEpsonInstance first fills in the model
 * name and lowercases it. It then matches the whole name against a fixed table of names and builds
 * the matching class on the same PrinterDevice. A name missing from the table gets the default
 * model, so the caller always receives an instance. The nested SupplyMax gives the derived models
 * the capacity value for supplies whose level is already a percentage.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels.Engines;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers
{
    /// <summary>
    /// Base of the Epson models. Counters and supplies are read with the printer MIB reading of
    /// Statistic; the models and the Epson engines add the Epson private tables.
    /// </summary>
    public abstract class EpsonStatistics : Statistic
    {
        /// <summary>
        /// Capacity given to supplies whose level is already a remaining percentage: the same -2
        /// that Statistic.LoadSuppliesList gives percent supplies.
        /// </summary>
        protected enum SupplyMax
        {
            /// <summary>
            /// As an enum member, this value needs a cast to int wherever a supply capacity is set
            /// from it.
            /// </summary>
            SupplyRemain = -2
        }

        /// <summary>
        /// Chooses the model class from the model name that LoadModelName leaves in
        /// printerDevice.Model, for example "EPSON WF-C5790 Series" gives "wf-c5790" and
        /// "EPSON L3150 Series" gives "l3150". Models without a class of their own are read by
        /// EpsonDefaultModel.
        /// </summary>
        internal static EpsonStatistics GetEpsonInstance(PrinterDevice printerDevice)
        {
            // Must run before the switch, which reads only the Model this call leaves on
            // printerDevice.
            LoadModelName(ref printerDevice);
            // Every branch below, including default, assigns result, so the method never returns
            // this null.
            EpsonStatistics result = null;

            // The match is exact and covers the whole lowercased name. "L3150" becomes "l3150" and
            // hits its case, but "L3150 Series" becomes "l3150 series", matches nothing and falls
            // to EpsonDefaultModel. Labels must therefore be written in lowercase. C# rejects two
            // case labels with the same text, so each name maps to one class.
            switch (printerDevice.Model.ToLower())
            {
                // Names whose text begins with "al-" are separate keys from the "m" and "et-m"
                // names further down. "al-m300" and "m3180" never reach each other's case, because
                // matching is never by prefix.
                case "al-c4200":
                    result = new EpsonALC4200(printerDevice);
                    break;
                case "al-m200dn":
                    result = new EpsonALM200DN(printerDevice);
                    break;
                case "al-m300":
                    result = new EpsonALM300(printerDevice);
                    break;
                case "al-m400":
                    result = new EpsonALM400(printerDevice);
                    break;
                case "al-m4000":
                    result = new EpsonALM4000(printerDevice);
                    break;
                case "al-m500":
                    result = new EpsonALM500(printerDevice);
                    break;
                case "am-c6000":
                    result = new EpsonAMC6000(printerDevice);
                    break;
                // Two spellings of the same model share one class. Each spelling needs its own
                // label, since only exact names match.
                case "aculaser c3900":
                case "al-c3900":
                    result = new EpsonAcuLaserC3900(printerDevice);
                    break;
                // The suffixes are part of the key, so each suffixed name gets its own class. A
                // name without its suffix would go to the default model.
                case "cw-c6000pu":
                    result = new EpsonCWC6000Pu(printerDevice);
                    break;
                case "cw-c6500ae":
                    result = new EpsonCWC6500Ae(printerDevice);
                    break;
                case "cw-c6500pe":
                    result = new EpsonCWC6500Pe(printerDevice);
                    break;
                case "et-3850":
                    result = new EpsonET3850(printerDevice);
                    break;
                case "et-4750":
                    result = new EpsonET4750(printerDevice);
                    break;
                case "et-5880":
                    result = new EpsonET5880(printerDevice);
                    break;
                case "et-m1170":
                    result = new EpsonETM1170(printerDevice);
                    break;
                case "et-m1180":
                    result = new EpsonETM1180(printerDevice);
                    break;
                // Digits are compared as text, so "et-m16680" and "et-m1180" are unrelated keys
                // despite their shared start.
                case "et-m16680":
                    result = new EpsonETM16680(printerDevice);
                    break;
                case "et-m3180":
                    result = new EpsonETM3180(printerDevice);
                    break;
                // Names that do not follow the letter-dash pattern of the others, such as this one
                // and "aculaser c3900" with its space, still match only when written exactly like
                // the label.
                case "epl-n3000":
                    result = new EpsonEplN3000(printerDevice);
                    break;
                // In the "l" names the digits alone tell the models apart. Adding a model here
                // means adding one case and one class.
                case "l14150":
                    result = new EpsonL14150(printerDevice);
                    break;
                case "l1455":
                    result = new EpsonL1455(printerDevice);
                    break;
                case "l15150":
                    result = new EpsonL15150(printerDevice);
                    break;
                case "l15160":
                    result = new EpsonL15160(printerDevice);
                    break;
                case "l3150":
                    result = new EpsonL3150(printerDevice);
                    break;
                case "l3250":
                    result = new EpsonL3250(printerDevice);
                    break;
                case "l355":
                    result = new EpsonL355(printerDevice);
                    break;
                case "l365":
                    result = new EpsonL365(printerDevice);
                    break;
                case "l375":
                    result = new EpsonL375(printerDevice);
                    break;
                case "l395":
                    result = new EpsonL395(printerDevice);
                    break;
                case "l396":
                    result = new EpsonL396(printerDevice);
                    break;
                case "l4160":
                    result = new EpsonL4160(printerDevice);
                    break;
                case "l555":
                    result = new EpsonL555(printerDevice);
                    break;
                // The key holds only "l565", although the class name ends in Series. A Model of
                // "l565 series" would therefore not reach this case.
                case "l565":
                    result = new EpsonL565Series(printerDevice);
                    break;
                case "l575":
                    result = new EpsonL575(printerDevice);
                    break;
                case "l605":
                    result = new EpsonL605(printerDevice);
                    break;
                case "l6160":
                    result = new EpsonL6160(printerDevice);
                    break;
                case "l6170":
                    result = new EpsonL6170(printerDevice);
                    break;
                case "l6191":
                    result = new EpsonL6191(printerDevice);
                    break;
                case "l6270":
                    result = new EpsonL6270(printerDevice);
                    break;
                case "l6490":
                    result = new EpsonL6490(printerDevice);
                    break;
                case "l655":
                    result = new EpsonL655(printerDevice);
                    break;
                case "l8180":
                    result = new EpsonL8180(printerDevice);
                    break;
                // These short "m" keys match only names that are exactly "m" plus digits. Names
                // such as "wf-m5298" have their own cases below.
                case "m100":
                    result = new EpsonM100(printerDevice);
                    break;
                case "m1180":
                    result = new EpsonM1180(printerDevice);
                    break;
                case "m2120":
                    result = new EpsonM2120(printerDevice);
                    break;
                case "m2170":
                    result = new EpsonM2170(printerDevice);
                    break;
                case "m3170":
                    result = new EpsonM3170(printerDevice);
                    break;
                case "m3180":
                    result = new EpsonM3180(printerDevice);
                    break;
                // The "sc-" names each map to a class of their own. A new size in this range needs
                // a new case, or it is read by the default model.
                case "sc-s40600":
                    result = new EpsonSCS40600(printerDevice);
                    break;
                case "sc-t3100":
                    result = new EpsonSCT3100(printerDevice);
                    break;
                case "sc-t5100":
                    result = new EpsonSCT5100(printerDevice);
                    break;
                case "sc-t5200":
                    result = new EpsonSCT5200(printerDevice);
                    break;
                case "sc-t5405":
                    result = new EpsonSCT5405(printerDevice);
                    break;
                case "tm-c3500":
                    result = new EpsonTMC3500(printerDevice);
                    break;
                case "tm-t20x":
                    result = new EpsonTMT20X(printerDevice);
                    break;
                case "wf-5190":
                    result = new EpsonWF5190(printerDevice);
                    break;
                // Both spellings, with and without the "c", build the same class.
                case "wf-c579r":
                case "wf-579r":
                    result = new EpsonWF579R(printerDevice);
                    break;
                case "wf-6090":
                    result = new EpsonWF6090(printerDevice);
                    break;
                case "wf-6590":
                    result = new EpsonWF6590(printerDevice);
                    break;
                // The wide-format "wf-c2..." and "wf-c1..." names sit beside the "wf-c5..." ones.
                // Each is still a separate exact key, and label order has no effect on which case
                // matches.
                case "wf-c17590":
                    result = new EpsonWFC17590(printerDevice);
                    break;
                case "wf-c20590":
                    result = new EpsonWFC20590(printerDevice);
                    break;
                case "wf-c20600":
                    result = new EpsonWFC20600(printerDevice);
                    break;
                case "wf-c20750":
                    result = new EpsonWFC20750(printerDevice);
                    break;
                case "wf-c21000":
                    result = new EpsonWFC21000(printerDevice);
                    break;
                case "wf-c5290":
                    result = new EpsonWFC5290(printerDevice);
                    break;
                case "wf-c5390":
                    result = new EpsonWFC5390(printerDevice);
                    break;
                case "wf-c5710":
                    result = new EpsonWFC5710(printerDevice);
                    break;
                case "wf-c5790":
                    result = new EpsonWFC5790(printerDevice);
                    break;
                case "wf-c5810":
                    result = new EpsonWFC5810(printerDevice);
                    break;
                case "wf-c5890":
                    result = new EpsonWFC5890(printerDevice);
                    break;
                case "wf-c869r":
                    result = new EpsonWFC869R(printerDevice);
                    break;
                case "wf-c878r":
                    result = new EpsonWFC878R(printerDevice);
                    break;
                case "wf-c879r":
                    result = new EpsonWFC879R(printerDevice);
                    break;
                // The "wf-m" keys are separate from the "wf-c" keys. A name differing only in that
                // letter goes to a different class.
                case "wf-m21000":
                    result = new EpsonWFM21000(printerDevice);
                    break;
                case "wf-m5298":
                    result = new EpsonWFM5298(printerDevice);
                    break;
                case "wf-m5399":
                    result = new EpsonWFM5399(printerDevice);
                    break;
                case "wf-m5799":
                    result = new EpsonWFM5799(printerDevice);
                    break;
                case "wf-m5899":
                    result = new EpsonWFM5899(printerDevice);
                    break;
                // The "wf-r" names are another separate group of exact keys.
                case "wf-r5190":
                    result = new EpsonWFR5190(printerDevice);
                    break;
                case "wf-r5690":
                    result = new EpsonWFR5690(printerDevice);
                    break;
                case "wf-r8590":
                    result = new EpsonWFR8590(printerDevice);
                    break;
                case "wp-4092":
                    result = new EpsonWP4092(printerDevice);
                    break;
                // Reached by any name not listed above, including a misspelling or an extra word.
                // Such printers are read with the shared Epson reading and the defaults of
                // EpsonDefaultModel.
                default:
                    result = new EpsonDefaultModel(printerDevice);
                    break;
            }

            // Returned through the base type, so callers use only what EpsonStatistics and
            // Statistic expose, whichever model was chosen.
            return result;
        }
    }
}
