/*
 * Chooses counter sources for a printer from its model name and merges what they report into one
 * counter list. GetHPRule maps the model to "FS" or "XML", which picks the first pair of engines.
 * Later stages run only when a wanted counter type is still missing, except
 * HPFourthAccentCountersRule, which runs every time. Every engine writes into
 * printerDevice.CountersList, so that list serves as shared scratch space and is cleared after
 * each merge into the local list. At the end, sheet counters are dropped when subunit or duplex
 * counters exist, and the rest are written back to printerDevice.CountersList.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Enums;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Helpers;
using System;
using System.Collections.Generic;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines
{
    /// <summary>
    /// Engine that combines several other engines rather than reading counters itself; only
    /// LoadCountersList differs from HPStatistics.
    /// </summary>
    public class HPDefaultModel : HPStatistics
    {
        /// <summary>
        /// The printerDevice field set here is the one every engine created in LoadCountersList is
        /// given, so they all share its CountersList.
        /// </summary>
        public HPDefaultModel(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug("Engine: HP 2 requested from printer => " + this.printerDevice.Model + " with ip => " + this.printerDevice.IpAddressResolved);
        }
        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
        }

        /// <summary>
        /// Builds the device counter list in stages; each source writes into printerDevice.CountersList, its
        /// new counter types are merged into the local list, and printerDevice.CountersList is cleared before
        /// the next source. Types already collected are kept, so earlier sources take precedence.
        /// </summary>
        public override void LoadCountersList()
        {
            // Accumulator for every stage; the first counter of a type to arrive is the one kept.
            List<Counter> counters = new List<Counter>();
            PrinterDevice.CountersList = new List<Counter>();
            // Examples: "LaserJet Enterprise M607" gives "FS" and "OfficeJet Pro 9010" gives
            // "XML".
            string rule = GetHPRule(printerDevice.Model);
            switch (rule)
            {
                case "FS":
                    // Both engines write into the same list before a single merge, and there is no
                    // try here, so an exception from either one leaves LoadCountersList.
                    new HPFutureSmartDefault(printerDevice).LoadCountersList();
                    new HPScan(printerDevice).LoadCountersList();
                    AddCountertsToMainListIfNotContains(counters);
                    printerDevice.CountersList.Clear();
                    break;
                case "XML":

                    // The XML engine loads its document in its constructor, so a failed fetch
                    // throws here and is swallowed, and the merge is skipped.
                    try
                    {
                        new HPDefaultXMLModel(printerDevice).LoadCountersList();
                        new HPScanXml(printerDevice).LoadCountersList();
                        AddCountertsToMainListIfNotContains(counters);
                    }
                    catch
                    {

                    }

                    // The list is cleared even after a failure, so anything a failed engine had
                    // already written is dropped.
                    printerDevice.CountersList.Clear();
                    break;
            }

            // An "FS" device with no A4-equivalent counter gets a second try through the XML
            // engines.
            if (rule.Equals("FS") && !HasCounter(CounterType.Hp_A4_Equivalent, counters))
            {
                try
                {
                    new HPDefaultXMLModel(printerDevice).LoadCountersList();
                    new HPScanXml(printerDevice).LoadCountersList();
                    AddCountertsToMainListIfNotContains(counters);
                }
                catch
                {

                }
                printerDevice.CountersList.Clear();
            }

            // Reached under either rule when no source has supplied an A4-equivalent counter yet.
            if (!HasCounter(CounterType.Hp_A4_Equivalent, counters))
            {
                new HPNewA4Units(printerDevice).LoadCountersList();
                AddCountertsToMainListIfNotContains(counters);
                printerDevice.CountersList.Clear();
                // Tallying the paper list is the last resort, used only when neither duplex nor
                // subunit counts were found.
                if (!HasCounter(CounterType.Duplex_Sheets, counters) && !HasCounter(CounterType.Hp_Subunit, counters))
                {
                    HpPapersList hpPaperList = new HpPapersList();
                    List<HpPaper> papers = hpPaperList.GetPaperList(printerDevice);
                    GetCounters(papers);

                    AddCountertsToMainListIfNotContains(counters);
                    printerDevice.CountersList.Clear();
                }
            }

            // Runs for every device; its counters can only add types that are still missing.
            new HPFourthAccentCountersRule(printerDevice).LoadCountersList();
            AddCountertsToMainListIfNotContains(counters);
            printerDevice.CountersList.Clear();

            // Snapshot to iterate over, so items can be removed from counters without breaking the
            // enumeration.
            List<Counter> countersList = new List<Counter>(counters);

            // Subunit counts replace all sheet counters, duplex included.
            if (HasCounter(CounterType.Hp_Subunit, counters))
            {
                foreach (Counter item in countersList)
                {
                    if (item.Type == CounterType.Duplex_Sheets || item.Type == CounterType.Sheets_Mono || item.Type == CounterType.Sheets_Color || item.Type == CounterType.Sheets_Total)
                    {
                        counters.Remove(item);
                    }
                }
            }

            // Example: {Hp_Subunit, Duplex_Sheets, Sheets_Total} loses Duplex_Sheets and
            // Sheets_Total in the block above, so this check is false and is skipped. With
            // {Duplex_Sheets, Sheets_Mono} only Sheets_Mono is removed.
            if (HasCounter(CounterType.Duplex_Sheets, counters))
            {
                foreach (Counter item in countersList)
                {
                    if (item.Type == CounterType.Sheets_Mono || item.Type == CounterType.Sheets_Color || item.Type == CounterType.Sheets_Total)
                    {
                        counters.Remove(item);
                    }
                }
            }

            // printerDevice.CountersList was cleared after the last stage, so it ends up holding
            // only the filtered counters.
            foreach (Counter item in counters)
            {
                printerDevice.CountersList.Add(item);
            }
        }

        /// <summary>
        /// Linear scan by type only; returns false on an empty list.
        /// </summary>
        private bool HasCounter(CounterType counterType, List<Counter> mainList)
        {
            foreach (Counter item in mainList)
            {
                if (item.Type == counterType)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Adds one counter for each Papers value, even when no entry matches, in which case its
        /// fields are left untouched. Each Papers name is parsed as a CounterType, so a name with
        /// no CounterType match throws. A Value that is not a number adds 0. Example: for one paper
        /// type, entries with Color "Color" and value "10" and "mono" and value "5" give Color 10,
        /// Mono 5 and Total 15.
        /// </summary>
        private void GetCounters(List<HpPaper> papers)
        {

            foreach (Enum paper in Enum.GetValues(typeof(Papers)))
            {
                List<HpPaper> selectedPapers = papers.FindAll(x => x.PaperType == paper.ToString());
                Counter counter = new Counter((CounterType)Enum.Parse(typeof(CounterType), paper.ToString()));
                foreach (var item in selectedPapers)
                {
                    int.TryParse(item.Value, out int value);
                    if (!item.MediaType.ToLower().Equals("dimplex"))
                    {
                        if (item.Color.ToLower().Equals("color"))
                        {
                            counter.Color += value;
                        }
                        else
                        {
                            counter.Mono += value;
                        }
                        counter.Total += value; ;
                    }
                }
                Statistic.AddCounter(printerDevice, counter);
            }
        }
        /// <summary>
        /// Because mainList grows inside the loop, a repeated type within the same source also
        /// keeps only its first counter.
        /// </summary>
        private void AddCountertsToMainListIfNotContains(List<Counter> mainList)
        {
            foreach (Counter counter in printerDevice.CountersList)
            {
                if (!HasCounter(counter.Type, mainList))
                {
                    mainList.Add(counter);
                }
            }
        }

        #region "HP RULE"
        /// <summary>
        /// Order matters: "enterprise" and "managed" are tested before "pro", so "Enterprise Pro"
        /// gives "FS". "pro" also matches inside longer words. Any model that matches nothing gives
        /// "FS".
        /// </summary>
        private string GetHPRule(string model)
        { 
        
            if (model.ToLower().Contains("enterprise") || model.ToLower().Contains("managed"))
            {
                return "FS";
            }

            if (model.ToLower().Contains("professional") || model.ToLower().Contains("pro"))
            {
                return "XML";
            }

            if (HasLastLetter('e', model))
            {
                return "FS";
            }

            if (HasLastLetter('p', model))
            {
                return "XML";
            }
            return "FS";
        }

        /// <summary>
        /// True only when the last occurrence of the letter, after family words are stripped, is
        /// followed by a letter or digit: "ab e2" gives true, and "ab 2e" gives false.
        /// </summary>
        private bool HasLastLetter(char letter, string model)
        {
            // The stripped model is lowercase, so the letters passed in must be lowercase to
            // match.
            model = RemoveCommonWords(model);

            int index = model.ToLower().LastIndexOf(letter);

            if (index > -1)
            {
                try
                {
                    // When the letter is the last character, model[index + 1] throws
                    // IndexOutOfRangeException, and the catch turns that into false.
                    if (char.IsLetterOrDigit(model[index + 1]))
                    {
                        return true;
                    }
                }
                catch
                {
                    return false;
                }
            }

            return false;

        }

        /// <summary>
        /// Always returns lowercase text with the words removed as substrings, wherever they occur.
        /// Example: "Color LaserJet Pro MFP M479fdw" becomes "color  pro  m479fdw".
        /// </summary>
        private string RemoveCommonWords(string model)
        {
            model = model.ToLower().Replace("mfp", string.Empty);
            model = model.ToLower().Replace("laserjet", string.Empty);
            model = model.ToLower().Replace("inkjet", string.Empty);
            model = model.ToLower().Replace("designjet", string.Empty);
            model = model.ToLower().Replace("designjet", string.Empty);
            model = model.ToLower().Replace("deskjet", string.Empty);
            model = model.ToLower().Replace("officejet", string.Empty);
            model = model.ToLower().Replace("pagewide", string.Empty);
            model = model.ToLower().Replace("photosmart", string.Empty);
            return model;
        }
        #endregion
    }
}
