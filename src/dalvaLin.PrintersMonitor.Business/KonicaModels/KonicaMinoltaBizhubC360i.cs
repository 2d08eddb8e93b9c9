/*
 * Reads a Konica Minolta device over SNMP and feeds the results into the shared statistics: a
 * firmware summary, one extra toner supply, and a set of page counters from the vendor's
 * enterprise tree. The constructor stores the device in Printer, and every later query passes it
 * to SnmpHelper. LoadCountersList first runs KonicaDefaultEngine, then RemovePapers strips a fixed
 * set of counter types from Printer.CountersList, and only then are the device-specific counters
 * added through Statistic.AddCounter. LoadSuppliesList keeps the base list and appends the toner
 * entry.
 */
namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KonicaModels
{

    /// <summary>
    ///     Konica Minolta BizHub C360i
    /// </summary>
    public class KonicaMinoltaBizhubC360i:KonicaStatistics
    {
        #region [ Metodos ]

        /// <summary>
        /// Printer is set before logging because the debug line reads Manufacturer, Model and
        /// IpAddressResolved from it, so printerDevice must not be null.
        /// </summary>
        public KonicaMinoltaBizhubC360i(Monitor.Business.PrinterDevice printerDevice)
        {
            this.Printer = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.Printer.Manufacturer}, {this.Printer.Model}, {this.Printer.IpAddressResolved}");
        }

        public override string GetFirmwareVersion()
        {
            var firmwares = string.Empty;
            // Row indexes of the firmware table. Rows 25–38, 41 and 43–49 are not read. Each row
            // costs two SNMP requests, so this list makes 56 in all.
            var lstNrocampo = new List<int> {1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16, 17, 18, 19, 20, 21, 22, 23, 24, 39, 40, 42, 50 };
            // Compared by value in the loop, so only the one entry equal to 50 is written without
            // a trailing separator.
            var last = lstNrocampo.Last();

            // Both constants end with a dot so that the row index can be appended as the final
            // arc. Column 2 of a row gives the module name and column 3 gives its version.
            const string oidVersion = ".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.3.";
            const string oidModulo  = ".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.2.";

            foreach (var i in lstNrocampo)
            {
                if (i != last)
                {
                    // Each row adds "module version¬". For example, rows 1 and 2 answering A/1.0
                    // and B/2.0 build "A 1.0¬B 2.0¬", and the last row then ends the string with
                    // no ¬.
                    firmwares = (firmwares + 
                        SnmpHelpers.SnmpHelper.GetResponse(oidModulo+i, this.Printer) + " " +
                        SnmpHelpers.SnmpHelper.GetResponse(oidVersion+i, this.Printer) + "¬");
                }
                else
                {
                    firmwares = (firmwares +
                       SnmpHelpers.SnmpHelper.GetResponse(oidModulo + i, this.Printer) + " " +
                       SnmpHelpers.SnmpHelper.GetResponse(oidVersion + i, this.Printer));
                }
                    
            }
            return firmwares;
        }

        public override void LoadSuppliesList()
        {
            // The base supplies are loaded first, and the toner below is appended to them.
            base.LoadSuppliesList();
            // Reads the standard Printer MIB marker-supplies entry 1.13: column 6 gives the
            // description, 8 the maximum capacity and 9 the current level. StatusRemain and Level
            // both receive column 9, fetched by two separate requests.
            Monitor.Business.Supplies.Supply toner = new(Monitor.Business.Supplies.SupplyType.TonerCartridge)
            {
                Description = SnmpHelpers.SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.13", this.Printer).ToString(),
                MaxCapacity = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.13", this.Printer),
                StatusRemain = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.13", this.Printer),
                Level = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.13", this.Printer),
                ColorantValue = "NoApply"
            };
            Statistic.AddSupply(Printer, toner);
        }

        public override void LoadCountersList()
        {
            // The engine load must come first and RemovePapers second. If RemovePapers ran after
            // the AddCounter calls below, any counters of matching types already in
            // Printer.CountersList at that point would be removed as well.
            var engine = new Engines.KonicaDefaultEngine(this.Printer);
            engine.LoadCountersList();
            this.RemovePapers();

            // Counters OIDS
            var copyMediaOut = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.MediaOutputImpressions)
            {
                Total = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.14", this.Printer)
            };
            Statistic.AddCounter(Printer, copyMediaOut);

            var faxMediaOut = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.MediaFaxOutput)
            {
                Total = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.15", this.Printer)
            };
            Statistic.AddCounter(Printer, faxMediaOut);

            var copyMediaIn = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.EquivalentlyIsoA4ImpressionsForCopying)
            {
                Total = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.16", this.Printer)
            };
            Statistic.AddCounter(Printer, copyMediaIn);

            
            var elecFilesMediaIn = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.MediaInputOtherElectronicFiles)
            {
                Total = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.17", this.Printer)
            };
            Statistic.AddCounter(Printer, elecFilesMediaIn);

            var sentfaxMediaIn = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.MediaInputsent)
            {
                Total = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.18", this.Printer)
            };
            Statistic.AddCounter(Printer, sentfaxMediaIn);
            
            var templatefaxMediaIn = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.MediaInputfaxfromtemplate)
            {
                Total = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.19", this.Printer)
            };
            Statistic.AddCounter(Printer, templatefaxMediaIn);

            var faxscannedMediaIn= new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.MediaInputfaxscanned)
            {
                Total = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.20", this.Printer)
            };
            Statistic.AddCounter(Printer, faxscannedMediaIn);
            
            var medismanualinput = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.MediaImpressions)
            {
                Total = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.21", this.Printer)
            };
            Statistic.AddCounter(Printer, medismanualinput);

            // Index 23 is read here. Index 22 of this column is not queried.
            var medis59_4228_91 = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.MediaInputsfor5942288801)
            {
                Total = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.23", this.Printer)
            };
            Statistic.AddCounter(Printer, medis59_4228_91);
        }
        /// <summary>
        /// Removes from Printer.CountersList every counter whose type is one of the fifteen listed.
        /// Counters of any other type stay untouched.
        /// </summary>
        private void RemovePapers()
        {
            // Iterates over a copy so that calling Remove on the live list does not break the
            // enumeration.
            var item = this.Printer.CountersList.ToList();
            foreach (var counterBase in item)
            {
                // A type outside the list hits continue and is kept. Listed types such as
                // ScanImpressions, MediaOutputImpressionsB_W and DigitalScanned_ImpressionsOCR are
                // removed even though LoadCountersList does not read them back.
                if(!counterBase.Type.Equals(Monitor.Business.Counters.CounterType.MediaOutputImpressions)
                    && !counterBase.Type.Equals(Monitor.Business.Counters.CounterType.MediaFaxOutput)
                    && !counterBase.Type.Equals(Monitor.Business.Counters.CounterType.ScanImpressions)
                    && !counterBase.Type.Equals(Monitor.Business.Counters.CounterType.EquivalentlyIsoA4ImpressionsForCopying)
                    && !counterBase.Type.Equals(Monitor.Business.Counters.CounterType.MediaInputOtherElectronicFiles)
                    && !counterBase.Type.Equals(Monitor.Business.Counters.CounterType.MediaOutputImpressionsB_W)
                    && !counterBase.Type.Equals(Monitor.Business.Counters.CounterType.ImpresionsColorCopy)
                    && !counterBase.Type.Equals(Monitor.Business.Counters.CounterType.MediaOutputImpressionsColor)
                    && !counterBase.Type.Equals(Monitor.Business.Counters.CounterType.MediaImpressions)
                    && !counterBase.Type.Equals(Monitor.Business.Counters.CounterType.MediaOutputImpressionsDoubleSided)
                    && !counterBase.Type.Equals(Monitor.Business.Counters.CounterType.MediaInputsfor5942288801)
                    && !counterBase.Type.Equals(Monitor.Business.Counters.CounterType.DigitalScanned_ImpressionsOCR)
                    && !counterBase.Type.Equals(Monitor.Business.Counters.CounterType.MediaInputfaxscanned)
                    && !counterBase.Type.Equals(Monitor.Business.Counters.CounterType.MediaInputfaxfromtemplate)
                    && !counterBase.Type.Equals(Monitor.Business.Counters.CounterType.MediaInputsent))
                    continue;
                this.Printer.CountersList.Remove(counterBase);
            }
        }

        #endregion
    }
}
