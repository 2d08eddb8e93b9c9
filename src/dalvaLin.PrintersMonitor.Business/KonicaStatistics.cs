/*
 * Picks a reader class for a device from its reported model name and supplies that family's
 * colour, fax, scan, serial and counter reads over SNMP. GetKonicaInstance loads the model name,
 * normalises a few reported names through GetModelName, then maps the lower-cased result to an
 * engine class, with KonicaDefaultEngine for any name not listed. The instance methods work on the
 * inherited printerDevice. GetIsFax and GetIsScan each call GetKonicaFeatures, which walks a
 * function-state table and searches its text. LoadCountersList reads printerDevice.IsColor, so the
 * colour check has to run before counters are loaded.
 */
using System;
using System.Collections.Generic;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KonicaModels;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KonicaModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers
{
    /// <summary>
    /// Base for Konica Minolta readers; it maps a normalised model name to an engine class and
    /// reads fax and scan support from a function-state table.
    /// </summary>
    public abstract class KonicaStatistics : Statistic
    {
        /// <summary>
        /// The device is passed by ref to both helpers, so they can change its Model and
        /// Manufacturer in place before the switch reads them. Every branch, default included,
        /// assigns a new instance, so the factory does not return null.
        /// </summary>
        internal static KonicaStatistics GetKonicaInstance(PrinterDevice printerDevice)
        {
            // GetModelName and the switch both read printerDevice.Model, so the name has to be
            // loaded before either of them runs.
            LoadModelName(ref printerDevice);
            // GetModelName rewrites some reported names, such as "IP Controller" or names
            // containing 36bw-4 or 45c-0i, so it has to run before the switch for those cases to
            // match.
            GetModelName(ref printerDevice);
            // The null start value is always replaced, because every case and the default assign
            // an engine before the return.
            KonicaStatistics? lexKonicaStatistics = null;

            // Labels are lower-case literals matched against the lower-cased model. A label that
            // differs from the reported text, including a misspelt one, never matches, and that
            // device falls to the default engine.
            switch (printerDevice.Model.ToLower())
            {
                // Each label is a full lower-case model string and must match the whole name.
                // "Minolta bizhub 421" lowers to "minolta bizhub 421" and reaches KonicaMono, but
                // "bizhub 421" matches nothing and gets the default engine.
                case "minolta bizhub 421":
                case "minolta bizhub 423":
                case "minolta bizhub 501":
                case "minolta bizhub 500":
                case "minolta 751":
                case "minolta 601":
                case "minolta 920":
                case "minolta 1050":
                case "minolta 361":
                case "minolta 421":
                case "minolta 501":
                case "minolta 360":
                case "minolta 420":
                case "minolta 500":
                case "minolta 223":
                case "minolta 423":
                case "minolta 363":
                case "minolta bizhub 363":
                case "minolta 222":
                case "minolta 362":
                case "minolta 200":
                case "minolta 350":
                case "minolta bizhub pro 1200p":
                case "minolta bizhub pro 1200":
                case "minolta bizhub pro 1051p":
                case "minolta bizhub pro 1051":
                case "minolta bizhub pro 950":
                    lexKonicaStatistics = new KonicaMono(printerDevice);
                    break;

                // The "generic " prefix is part of the compared text, so the bare engine code and
                // the prefixed form each need their own label to reach the same class.
                case "42bw-2":
                case "36bw-2":
                case "generic 42bw-2":
                case "generic 36bw-2":
                    lexKonicaStatistics = new Konica42BW(printerDevice);
                    break;

                case "20bw-1":
                case "generic 20bw-1":
                case "20bw":
                    lexKonicaStatistics = new Konica20BW(printerDevice);
                    break;

                // This colour group is the largest. It also holds the prefix-free "bizhub …" forms
                // further down, which share the KonicaColor reader.
                case "minolta bizhub c352":
                case "minolta bizhub c252":
                case "minolta bizhub c252p":
                case "minolta bizhub c450":
                case "minolta bizhub press c8000":
                case "minolta bizhub press ic-306":
                case "minolta bizhub press ic-413":
                case "minolta bizhub press c7000":
                case "minolta bizhub press ic-601":
                case "minolta bizhub pro c6500":
                case "minolta bizhub pro c6501":
                case "minolta bizhub pro c5500":
                case "minolta bizhub pro c5501":
                case "minolta bizhub pro c6501p":
                case "minolta bizhub pro c65hc":
                case "minolta bizhub c652":
                case "minolta bizhub c552":
                case "minolta bizhub c550":
                case "minolta bizhub c451":
                case "minolta bizhub c360":
                case "minolta bizhub c203":
                case "minolta bizhub c353":
                case "minolta bizhub c353p":
                case "minolta bizhub c351":
                case "minolta bizhub c200":
                case "minolta magicolor 4790mf":
                case "minolta magicolor 8650":
                case "minolta bizhub c35":
                case "minolta bizhub c364":
                case "minolta bizhub c20":
                case "minolta bizhub c250p":
                case "minolta bizhub c654":
                case "minolta bizhub c654e":
                case "minolta bizhub c754":
                case "minolta bizhub c554":
                case "minolta bizhub c554e":
                case "minolta bizhub c224":
                // Some names appear with and without a "minolta" or "bizhub" prefix because
                // devices differ in how they report the model.
                case "bizhub c224":
                case "bizhub c224e":
                case "minolta c224":
                case "minolta c224e":
                case "minolta bizhub c25":
                case "minolta bizhub 652":
                case "minolta bizhub 552":
                case "minolta bizhub 602":
                case "minolta bizhub 502":
                case "bizhub 652":
                case "bizhub 552":
                case "bizhub 602":
                case "bizhub 502":
                case "bizhub 215":
                case "bizhub 235":
                case "bizhub 195":
                case "minolta bizhub 42":
                case "minolta bizhub 36":
                case "minolta 240f":
                case "minolta d240f":
                case "minolta 4700p":
                case "minolta 4000p":
                case "minolta 3300p":
                    lexKonicaStatistics = new KonicaColor(printerDevice);
                    break;

                case "minolta bizhub press c7000p":
                    lexKonicaStatistics = new KonicaMinoltaBizHubPressC7000P(printerDevice);
                    break;

                case "minolta magicolor 5450":
                    lexKonicaStatistics = new MinoltaMagicolor5450(printerDevice);
                    break;

                // A reported engine code and a full model name can map to the same class. Here
                // "22c-6e" and "minolta bizhub c280" both reach BizhubC280.
                case "minolta bizhub c280":
                case "22c-6e":
                    lexKonicaStatistics = new BizhubC280(printerDevice);
                    break;

                case "minolta bizhub 181":
                case "minolta bizhub 163":
                    lexKonicaStatistics = new Konica3(printerDevice);
                    break;

                case "minolta bizhub 283":
                case "minolta 283":
                    lexKonicaStatistics = new Bizhub283(printerDevice);
                    break;

                case "minolta bizhub 20":
                case "bizhub 20":
                case "bizhub 20p":
                    lexKonicaStatistics = new Bizhub20(printerDevice);
                    break;

                // These labels are bare numbers. A device that reports only a number reaches
                // Konica7222 only when that number is listed here.
                case "7222":
                case "7235":
                case "7145":
                    lexKonicaStatistics = new Konica7222(printerDevice);
                    break;
                
                case "minolta bizhub c250":
                    lexKonicaStatistics = new KonicaMinoltaBizhubC250(printerDevice);
                    break;

                // "minolta bizhub c224e" is also listed above for KonicaColor. C# does not compile
                // a duplicate case label, so both labels cannot be present at once.
                case "minolta bizhub c224e":
                    lexKonicaStatistics = new MinoltaBizhubc224e(printerDevice);
                    break;

                case "generic 28bw-3":
                case "28bw-3":
                case "22bw-3":
                case "generic 22bw-3":
                    lexKonicaStatistics = new Konica28BW(printerDevice);
                    break;

                case "minolta bizhub 4050":
                case "bw mf405-1":
                    lexKonicaStatistics = new Bizhub4050(printerDevice);
                    break;

                case "minolta bizhub c3350":
                    lexKonicaStatistics = new BizhubC3350(printerDevice);
                    break;

                case "minolta bizhub 352":
                    lexKonicaStatistics = new BizhubC452(printerDevice);
                    break;
                
                case "minolta bizhub c364e":
                    lexKonicaStatistics = new BizhubC364e(printerDevice);
                    break;
                
                case "minolta bizhub 364e":
                    lexKonicaStatistics = new Bizhub364e(printerDevice);
                    break;

                case "minolta bizhub 284e":
                    lexKonicaStatistics = new Bizhub284e(printerDevice);
                    break;

                case "minolta bizhub 224e":
                    lexKonicaStatistics = new MinoltaBizhub224e(printerDevice);
                    break;
                
                case "minolta bizhub c284e":
                    lexKonicaStatistics = new BizhubC284e(printerDevice);
                    break;
                
                case "minolta 250":
                    lexKonicaStatistics = new Minolta250(printerDevice);
                    break;
                
                case "minolta 282":
                    lexKonicaStatistics = new Minolta282(printerDevice);
                    break;
                
                case "minolta bizhub c221":
                    lexKonicaStatistics = new BizhubC221(printerDevice);
                    break;

                case "minolta bizhub press 1250p":
                    lexKonicaStatistics = new MinoltaBizhubPress1250P(printerDevice);
                    break;

                case "minolta bizhub c454":
                case "minolta bizhub c454e":
                    lexKonicaStatistics = new MinoltaBizhubC454(printerDevice);
                    break;

                case "minolta bizhub 223":
                    lexKonicaStatistics = new MinoltaBizhub223(printerDevice);
                    break;

                case "minolta bizhub 3320":
                    lexKonicaStatistics = new MinoltaBizhub3320(printerDevice);
                    break;

                case "minolta bizhub c3850fs":
                    lexKonicaStatistics = new MinoltaBizhubC3850FS(printerDevice);
                    break;

                case "minolta bizhub c253":
                    lexKonicaStatistics = new MinoltabizhubC253(printerDevice);
                    break;

                case "minolta bizhub 4750":
                    lexKonicaStatistics = new KonicaMinoltaBizhub4750(printerDevice);
                    break;

                case "minolta bizhub press c1100":
                    lexKonicaStatistics = new KonicaMinoltabizhubPressC1100(printerDevice);
                    break;
                
                case "minolta bizhub 40p":
                    lexKonicaStatistics = new KonicaMinoltaBizhub40p(printerDevice);
                    break;

                case "minolta bizhub c220":
                    lexKonicaStatistics = new KonicaMinoltaBizhubc220(printerDevice);
                    break;

                case "minolta bizhub c3100p":
                    lexKonicaStatistics = new KonicaMinoltaBizhubC3100p(printerDevice);
                    break;

                case "minolta bizhub 211":
                case "minolta 211":
                    lexKonicaStatistics = new KonicaMinoltaBizhub211(printerDevice);
                    break;

                case "minolta bizhub c35p":
                    lexKonicaStatistics = new KonicaMinoltaBizhubC35P(printerDevice);
                    break;

                case "minolta bizhub c754e":
                // Listing these names explicitly gives the same engine as the default branch.
                // Moving one of them into another case changes its reader without affecting any
                // other model.
                case "minolta bizhub c458":
                case "minolta bizhub c258":
                case "minolta bizhub 287":
                case "minolta bizhub 361":
                    // These models are sent to the default engine on purpose, the same result as
                    // leaving them unlisted.
                    lexKonicaStatistics = new KonicaDefaultEngine(printerDevice);
                    break;

                case "minolta bizhub c287":
                    lexKonicaStatistics = new KonicaMinoltaBizhubC287(printerDevice);
                    break;

                case "minolta bizhub pro 951":
                    lexKonicaStatistics = new KonicaMinoltaBizhubPro951(printerDevice);
                    break;

                case "minolta bizhub pro c1060l":
                    lexKonicaStatistics = new KonicaMinoltaBizhubProC1060l(printerDevice);
                    break;

                case "28bw-4":
                    lexKonicaStatistics = new Konica28bw4(printerDevice);
                    break;

                case "minolta 215":
                    lexKonicaStatistics = new KonicaMinolta215(printerDevice);
                    break;

                case "minolta accurioprint c2060l":
                case "minolta accuriopress c2070p":
                    lexKonicaStatistics = new KonicaMinoltaAccurioPrintC2060L(printerDevice);
                    break;

                case "minolta bizhub 758":
                    lexKonicaStatistics = new KonicaMinoltaBizhub758(printerDevice);
                    break;

                case "minolta bizhub c227":
                    lexKonicaStatistics = new KonicaMinoltaBizhubC227(printerDevice);
                    break;

                case "minolta bizhub c558":
                    lexKonicaStatistics = new KonicaMinoltaBizhubC558(printerDevice);
                    break;

                case "minolta bizhub 654e":
                    lexKonicaStatistics = new KonicaMinoltaBizhub654e(printerDevice);
                    break;

                case "28c-6e":
                    lexKonicaStatistics = new Konica28c6e(printerDevice);
                    break;

                case "minolta accuriopress c6100":
                    lexKonicaStatistics = new KonicaMinoltaAccurioPressC6100(printerDevice);
                    break;

                case "minolta accuriopress c3080p":
                    lexKonicaStatistics = new KonicaMinoltaAccurioPressC3080P(printerDevice);
                    break;

                case "minolta bizhub press c1070p":
                    lexKonicaStatistics = new KonicaMinoltaBizhubPressC1070p(printerDevice);
                    break;

                case "minolta bizhub 5020i":
                    lexKonicaStatistics = new KonicaMinoltaBizhub5020i(printerDevice);
                    break;

                case "minolta bizhub c4050i":
                    lexKonicaStatistics = new KonicaMinoltaBizhubC4050i(printerDevice);
                    break;

                case "minolta bizhub c360i":
                    lexKonicaStatistics = new KonicaMinoltaBizhubC360i(printerDevice);
                    break;
                
                case "minolta bizhub 4000i":
                    lexKonicaStatistics = new KonicaMinoltaBizhub4000i(printerDevice);
                    break;

                case "minolta bizhub press c70hc":
                    lexKonicaStatistics = new KonicaMinoltaBizhubPressC70hc(printerDevice);
                    break;
                
                case "minolta bizhub press c6000":
                    lexKonicaStatistics = new KonicaMinoltaBizhubPressC6000(printerDevice);
                    break;
                
                case "minolta bizhub 5000i":
                    lexKonicaStatistics = new KonicaMinoltaBizhub5000i(printerDevice);
                break;
                
                case "minolta bizhub 300i":
                    lexKonicaStatistics = new KonicaBizhub300i(printerDevice);
                break;

                // This label matches only because GetModelName first rewrites any name containing
                // "36bw-4" to "Generic 36BW-4". A reported "bizhub 36BW-4 x" becomes that text,
                // lowers to "generic 36bw-4" and reaches KonicaBizhubGeneric36BW4.
                case "generic 36bw-4":
                    lexKonicaStatistics = new KonicaBizhubGeneric36BW4(printerDevice);
                break;
                
                // The same rewrite applies to names containing "45c-0i", which are normalised to
                // "Generic 45C-0i" before the switch runs.
                case "generic 45c-0i":
                    lexKonicaStatistics = new KonicaGeneric45C0i(printerDevice);
                break;
                
                case "minolta bizhub c308":
                    lexKonicaStatistics = new MinoltaBizhubC308(printerDevice);
                break;
                
                case "minolta bizhub c284":
                    lexKonicaStatistics = new MinoltaBizhubC284(printerDevice);
                    break;
                
                case "minolta bizhub c368":
                    lexKonicaStatistics = new MinoltaBizhubC368(printerDevice);
                    break;

                // Unknown names fall back to the default engine here, and so does "7255", the
                // value GetModelName gives to "IP Controller".
                default:
                    lexKonicaStatistics = new KonicaDefaultEngine(printerDevice);
                    break;
            }

            return lexKonicaStatistics;
        }



        public override void GetIsColor()
        {
            // A positive reading at the second marker counter row is taken as proof of colour;
            // otherwise the base check decides.
            if (SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.10.2.1.6.1.2", printerDevice) > 0)
            {
                // Returning here skips base.GetIsColor, so the base check only decides when this
                // reading is zero or negative.
                printerDevice.IsColor = true;
                return;
            }

            base.GetIsColor();
        }

        public override void GetIsFax()
        {

            // Each call walks the whole function-state table again, so a caller that asks for both
            // fax and scan performs two full SNMP walks.
            printerDevice.IsFax = GetKonicaFeatures("fax");
        }

        public override void GetIsScan()
        {

            // Scan support is true when any table entry mentions "scan" or "adf", as decided in
            // GetKonicaFeatures.
            printerDevice.IsScan = GetKonicaFeatures("scan");
        }

        public override string GetSerialNumber()
        {
            var lexSerial = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.5.1.1.17.1", printerDevice).ToString();
            // The cleaned printer-MIB serial is preferred; the Konica-specific OID is read only
            // when the cleaned value is null or empty.
            lexSerial = ClearSerialNumber(lexSerial!);

            // IsNullOrEmpty catches only null and "", so a cleaned serial that is all whitespace
            // is kept and the vendor OID is not queried.
            if (string.IsNullOrEmpty(lexSerial))
            {
                // The fallback value is returned as read and does not go through
                // ClearSerialNumber.
                lexSerial = SnmpHelper.GetResponse(".1.3.6.1.4.1.901.1.1.6.5.0", printerDevice).ToString();
            }

            return lexSerial!;
        }


        /// <summary>
        /// Mono is filled from Total only on non-colour devices, so GetIsColor has to run before
        /// this method for the split to be correct.
        /// </summary>
        public override void LoadCountersList()
        {
            DoMention($"{printerDevice.Identify()} using Konica's counter loader.");
            // The general total comes from the inherited OidGeneral. Unlike the Infoprint loader,
            // there is no unit rescaling and no positive-total check, so a zero total is still
            // passed to AddCounter.
            var lexCounter = new Counter(CounterType.General);
            lexCounter.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
            if (!printerDevice.IsColor)
            {
                // On a mono device the whole total is copied to Mono, so a total of 5400 gives
                // Mono 5400. On a colour device Mono is left at the value the Counter constructor
                // sets.
                lexCounter.Mono = lexCounter.Total;
            }

            AddCounter(printerDevice, lexCounter);

            // The print, copy and scan totals come from rows .2, .3 and .5 of one vendor column.
            // Each total is read into a new Counter, so no counter object is shared between types.
            var lexCounterPb = new Counter(CounterType.Print);
            lexCounterPb.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2590.1.1.1.5.7.2.1.2.0", printerDevice);
            if (!printerDevice.IsColor)
            {
                lexCounterPb.Mono = lexCounterPb.Total;
            }

            AddCounter(printerDevice, lexCounterPb);

            var lexCounterC = new Counter(CounterType.Copies);
            // The copy counter follows the same mono rule as the print counter, so it also relies
            // on IsColor having been set earlier.
            lexCounterC.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2590.1.1.1.5.7.2.1.3.0", printerDevice);
            if (!printerDevice.IsColor)
            {
                lexCounterC.Mono = lexCounterC.Total;
            }

            AddCounter(printerDevice, lexCounterC);

            // The scan counter never gets a mono value, whatever the colour mode.
            var lexCounterDigitalization = new Counter(CounterType.Digitalization);
            lexCounterDigitalization.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2590.1.1.1.5.7.2.1.5.0", printerDevice);
            AddCounter(printerDevice, lexCounterDigitalization);
        }



        public override void LoadSuppliesList()
        {
            // Supplies use the shared base reader unchanged, unlike the Katun reader, which walks
            // the supplies table itself.
            base.LoadSuppliesList();
        }

        /// <summary>
        /// Walks the function-state column with GetNext, collects each entry's text by its index,
        /// then looks for the requested feature in that text.
        /// </summary>
        private bool GetKonicaFeatures(string flag)
        {
            DoMention($"{printerDevice.Identify()} using Konica's flag {flag} loader.");
            // The walk starts from the column OID itself, so the first GetNext returns that
            // column's first row. Every later step is compared against this prefix.
            const string lexBaseFunctionState = "1.3.6.1.4.1.18334.1.1.1.5.5.1.1.2";
            string lexOidNext = lexBaseFunctionState;
            // lexValue lives outside the loop, so a value read for one entry stays in place until
            // the next successful read replaces it.
            var lexValue = string.Empty;
            var lexSequentialNumber = 0;

            // Keying by row index stores each index once. The feature check below looks only at
            // the stored text, so the order of entries does not matter.
            var lexFeatures = new Dictionary<int, string>();

            while (true)
            {
                try
                {
                    // The value returned by GetNext is discarded. Only the advanced OID written
                    // back through the ref parameter is used, and the value is fetched again by
                    // the Get below.
                    SnmpHelper.GetNextResponse(ref lexOidNext, printerDevice);
                    // The walk ends once GetNext leaves the base column; any exception while
                    // stepping or parsing the index also ends it.
                    if (!lexOidNext.Contains(lexBaseFunctionState))
                    {
                        break;
                    }
                    // This takes the text after the last dot as the index, for example 7 from
                    // ...5.5.1.1.2.7.
                    lexSequentialNumber = Convert.ToInt32(lexOidNext.Replace(lexOidNext.Substring(0, lexOidNext.LastIndexOf(".")), string.Empty).Remove(0, 1));
                }
                catch
                {
                    // A failed step or an index that cannot be parsed ends the walk, and the
                    // entries collected so far are still checked below.
                    break;
                }

                try
                {
                    // With index 0 no read is made, so the value left over from the previous entry
                    // is stored under key 0.
                    if (lexSequentialNumber != 0)
                    {
                        // A separate Get reads the row at the walked OID with a leading dot added.
                        // Its text becomes the entry stored for this index.
                        lexValue = SnmpHelper.GetResponse("." + lexOidNext, printerDevice).ToString();
                    }
                }
                catch
                {
                    // A failed read clears the OID so the entry is skipped. The next GetNext then
                    // starts from a null OID, and an exception there ends the loop.
                    lexOidNext = null;
                }

                try
                {
                    // A null OID marks a failed read, so the entry is not stored and the loop
                    // moves on to the next GetNext.
                    if (lexOidNext != null)
                    {
                        // Dictionary.Add throws on a repeated index, and that exception ends the
                        // walk.
                        lexFeatures.Add(lexSequentialNumber, lexValue!);
                    }
                }
                catch
                {
                    break;
                }
            }

            // Each entry is tested on its own. With {1:"Copy", 2:"Scan to E-mail", 3:"Fax"}, scan
            // returns true at entry 2 and fax returns true at entry 3. A single "Fax/Scan" entry
            // returns true for scan but false for fax.
            foreach (var lexKeyValue in lexFeatures)
            {
                // An entry mentioning scan or ADF counts only toward scan and is never checked for
                // fax, so a combined scan and fax entry does not report fax.
                if (lexKeyValue.Value.ToLower().IndexOf("scan") > -1 ||
                    lexKeyValue.Value.ToLower().IndexOf("adf") > -1)
                {
                    // The flag is compared case-sensitively against the two literals that GetIsFax
                    // and GetIsScan pass. Any other flag value makes the method return false.
                    if (flag == "scan")
                        return true;
                    continue;
                }

                if (lexKeyValue.Value.ToLower().IndexOf("fax") > -1 && flag == "fax")
                {
                    return true;
                }
            }

            // If the table is empty, if the first GetNext already leaves the column, or if no
            // entry matches, the result is false.
            return false;
        }

        /// <summary>
        /// The three checks run in sequence on the current Model. The first needs an exact match on
        /// the whole name, while the other two are substring tests, so later checks see any rewrite
        /// made by earlier ones.
        /// </summary>
        private static void GetModelName(ref PrinterDevice printerDevice)
        {

            // "IP Controller" is read as model 7255, and no case in the switch above matches that
            // value.
            if (printerDevice.Model.ToLower().Equals("ip controller"))
            {
                // "7255" contains neither "36bw-4" nor "45c-0i", so the two checks below leave it
                // unchanged.
                printerDevice.Model = "7255";
            }

            // A substring test lets reported names with extra text be normalised. "Generic 36BW-4
            // Series" still becomes exactly "Generic 36BW-4".
            if (printerDevice.Model.ToLower().Contains("36bw-4"))
            {
                printerDevice.Model = "Generic 36BW-4";
                // Only the two generic rewrites also set Manufacturer. The "IP Controller" rewrite
                // keeps whatever manufacturer was already stored.
                printerDevice.Manufacturer = "Konica Minolta";
            }

            if (printerDevice.Model.ToLower().Contains("45c-0i"))
            {
                printerDevice.Model = "Generic 45C-0i";
                printerDevice.Manufacturer = "Konica Minolta";
            }
        }
    }
}
