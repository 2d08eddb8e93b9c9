/*
 * Reads this model's counters from one Canon counter table that the constructor walks once and
 * caches as OID-to-text pairs, so building counters needs no further table requests. Fixed
 * counters are added first, then one per member of CanonDeaultEngineExtraCounters, whose names
 * encode their table index. Drum units from the base supply reader are relabeled as toner
 * cartridges.
 */
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels.Enums;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System;
using System.Collections.Generic;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels
{
    public class LBP252 : CanonStatistics
    {
        /// <summary>
        /// Filled once by the constructor; keys are the OIDs returned by the walk, values their raw
        /// response text.
        /// </summary>
        Dictionary<string, string> _counterList;
        /// <summary>
        /// printer must be assigned before LoadOidList runs, because the walk reads the field
        /// rather than its parameter.
        /// </summary>
        public LBP252(Monitor.Business.PrinterDevice printerDevice) { printer = printerDevice; _counterList = LoadOidList(printer); FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {printer.Manufacturer}, {printer.Model}, {printer.IpAddressResolved}"); }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
            // Any supply the base reader typed DRUM_UNIT is reported as TONER_CARTRIDGE instead;
            // other types are untouched.
            foreach (dalvaLin.Monitor.Business.Supplies.Supply supply in printer.SuppliesList)
                if (supply.Type == dalvaLin.Monitor.Business.Supplies.SupplyType.DRUM_UNIT)
                    supply.Type = dalvaLin.Monitor.Business.Supplies.SupplyType.TONER_CARTRIDGE;
        }

        private Dictionary<string, string> LoadOidList(Monitor.Business.PrinterDevice printerDevice)
        {
            Dictionary<string, string> lst = new Dictionary<string, string>();
            string nextOid = ".1.3.6.1.4.1.1602.1.11.2.1.1.3";
            // nextOid is passed by reference and the loop condition reads it after each call, so
            // the walk depends on GetNextResponse updating it to the OID it returned.
            object response = SnmpHelper.GetNextResponse(ref nextOid, printer);
            // The walk ends when the returned OID no longer contains the column prefix or a
            // response is null; an empty table yields an empty dictionary.
            while (nextOid.Contains("1.3.6.1.4.1.1602.1.11.2.1.1.3"))
            {
                if (response == null) { break; }
                // Duplicate OIDs are skipped, which also keeps Add from throwing if the agent
                // repeats one.
                if (!lst.ContainsKey(nextOid)) { lst.Add(nextOid, response.ToString()); }
                response = SnmpHelper.GetNextResponse(ref nextOid, printer);
            }
            return lst;
        }

        public override void LoadCountersList()
        {
            Counter counter = new Counter(CounterType.C_TOTAL_PAPERS) { Total = SnmpHelper.GetResponseInt32(OidGeneral, printer) };
            Statistic.AddCounter(printer, counter);

            // Pages: Total is index 1, Mono is index 3, and Color is index 5 plus index 123.
            Counter pageCounter = new Counter(CounterType.C_TOTAL_PAGES) { Total = GetCounterFromList(1) };
            pageCounter.Mono = GetCounterFromList(3);
            pageCounter.Color = GetCounterFromList(5);
            pageCounter.Color += GetCounterFromList(123);
            Statistic.AddCounter(printer, pageCounter);

            // Fax Total is index 103, while its Mono and Color are indexes 2 and 4, so the parts
            // are not summed into the total.
            Counter faxCounter = new Counter(CounterType.C_FAX) { Total = GetCounterFromList(103) };
            faxCounter.Mono = GetCounterFromList(2);
            faxCounter.Color = GetCounterFromList(4);
            Statistic.AddCounter(printer, faxCounter);

            Counter copyCounter = new Counter(CounterType.C_COPY) { Total = GetCounterFromList(6) };
            Statistic.AddCounter(printer, copyCounter);

            Counter iPrintCounter = new Counter(CounterType.C_IPRINT) { Total = GetCounterFromList(7) };
            Statistic.AddCounter(printer, iPrintCounter);

            Counter scanCounter = new Counter(CounterType.C_SCAN) { Total = GetCounterFromList(8) };
            Statistic.AddCounter(printer, scanCounter);

            Counter pcFaxCounter = new Counter(CounterType.C_PC_FAX) { Total = GetCounterFromList(10) };
            Statistic.AddCounter(printer, pcFaxCounter);

            Counter faxBoxCounter = new Counter(CounterType.C_FAX_BOX) { Total = GetCounterFromList(11) };
            Statistic.AddCounter(printer, faxBoxCounter);

            Counter externalIdCounter = new Counter(CounterType.C_EXTERNAL_ID) { Total = GetCounterFromList(404) };
            Statistic.AddCounter(printer, externalIdCounter);

            Counter iFaxPrintCounter = new Counter(CounterType.C_IFAX_PRINT) { Total = GetCounterFromList(12) };
            Statistic.AddCounter(printer, iFaxPrintCounter);

            Counter netAppsCounter = new Counter(CounterType.C_NET_APPS) { Total = GetCounterFromList(13) };
            Statistic.AddCounter(printer, netAppsCounter);

            Counter iFaxCounter = new Counter(CounterType.C_IFAX) { Total = GetCounterFromList(14) };
            Statistic.AddCounter(printer, iFaxCounter);

            Counter copyIFaxCounter = new Counter(CounterType.C_COPY_IFAX) { Total = GetCounterFromList(15) };
            Statistic.AddCounter(printer, copyIFaxCounter);

            Counter scanIFaxCounter = new Counter(CounterType.C_SCAN_IFAX) { Total = GetCounterFromList(16) };
            Statistic.AddCounter(printer, scanIFaxCounter);

            Counter iFaxIFaxCounter = new Counter(CounterType.C_IFAX_IFAX) { Total = GetCounterFromList(17) };
            Statistic.AddCounter(printer, iFaxIFaxCounter);

            // Each extra-counter name is used twice: it is parsed case-insensitively as a
            // CounterType, and it is lowercased with "c_" removed and converted to the table
            // index. A member named C_105 would yield CounterType C_105 and the value at index
            // 105. A name with no CounterType match, or one that is not numeric after stripping,
            // throws.
            foreach (var item in Enum.GetValues(typeof(CanonDeaultEngineExtraCounters)))
            {
                Counter cnt = new Counter((CounterType)Enum.Parse(typeof(CounterType), item.ToString(), true));
                int storedValue = Convert.ToInt32(item.ToString().ToLower().Replace("c_", ""));
                cnt.Total = GetCounterFromList(storedValue);
                Statistic.AddCounter(printer, cnt);
            }
        }

        private int GetCounterFromList(int value)
        {
            string counter = "0";
            // Builds the key without a leading dot, so a cached entry matches only if the walk
            // stored OIDs in that form; any missing index returns 0. For example, value 7 looks up
            // the key ending in .1.1.3.7.
            if (_counterList.Count > 0 && _counterList.ContainsKey("1.3.6.1.4.1.1602.1.11.2.1.1.3." + value.ToString())) { _counterList.TryGetValue("1.3.6.1.4.1.1602.1.11.2.1.1.3." + value.ToString(), out counter); }

            // A cached value that is not an integer string makes Convert.ToInt32 throw
            // FormatException.
            return Convert.ToInt32(counter);

        }
    }
}
