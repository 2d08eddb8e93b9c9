/*
 * Reads one Konica Minolta device over SNMP and records its firmware modules, a toner supply and
 * usage counters on that device's own lists. The constructor stores the device in Printer, which
 * is the state every later method reads for its queries, so an instance is tied to one device from
 * the start. GetFirmwareVersion walks a fixed list of module indices and builds one "¬"-joined
 * string. LoadSuppliesList extends the base supplies with a toner row. LoadCountersList runs the
 * default Konica engine on the same device, prunes its counters through RemovePapers, then adds
 * counters read from the vendor counter table. The two load methods return nothing and act only
 * through Statistic and Printer's lists.
 */
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KonicaModels
{
    /// <summary>
    ///     Konica Minolta BizHub C4050i
    /// </summary>
    public class KonicaMinoltaBizhubC4050i : KonicaStatistics
    {
        #region [ Metodos ]

        /// <summary>
        /// Builds the statistics reader for one device; the device is stored before logging because
        /// the message reads its fields.
        /// </summary>
        public KonicaMinoltaBizhubC4050i(Monitor.Business.PrinterDevice printerDevice)
        {
            // Storing the device first matters because both the log line below and every SNMP
            // query in this class read Printer.
            this.Printer = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.Printer.Manufacturer}, {this.Printer.Model}, {this.Printer.IpAddressResolved}");
        }

        /// <summary>
        /// Same format as the other models: "name version" pairs joined by "¬", no separator after
        /// the final pair.
        /// </summary>
        public override string GetFirmwareVersion()
        {
            // Starting from an empty string means a one-index list would yield just "name version"
            // with no separator.
            var firmwares = string.Empty;

            // Module indices for this model, in output order; the last value must be unique, since
            // only the pair whose index equals it omits the "¬".
            List<int> lstNrocampo =
            [
                1,
                2,
                3,
                4,
                5,
                6,
                7,
                8,
                9,
                10,
                11,
                12,
                13,
                14,
                15,
                16,
                17,
                18,
                19,
                20,
                21,
                22,
                23,
                24,
                25,
                32,
                33,
                35,
                43,
            ];
            // Last throws on an empty list before the loop runs, so the list must hold at least
            // one index. With 43 as the last value, the string ends "name35 ver35¬name43 ver43".
            var last = lstNrocampo.Last();

            // Both prefixes end in a dot so that appending the index gives a full object id. For
            // example, oidModulo + 32 becomes ".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.2.32".
            const string oidVersion = ".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.3.";
            const string oidModulo = ".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.2.";

            // Each index costs two SNMP requests made in sequence, so these 29 indices mean 58
            // requests per call.
            foreach (var i in lstNrocampo)
            {
                if (i != last)
                {
                    firmwares =
                        firmwares
                        + SnmpHelpers.SnmpHelper.GetResponse(oidModulo + i, this.Printer)
                        + " "
                        + SnmpHelpers.SnmpHelper.GetResponse(oidVersion + i, this.Printer)
                        + "¬";
                }
                else
                {
                    firmwares =
                        firmwares
                        + SnmpHelpers.SnmpHelper.GetResponse(oidModulo + i, this.Printer)
                        + " "
                        + SnmpHelpers.SnmpHelper.GetResponse(oidVersion + i, this.Printer);
                }
            }

            return firmwares;
        }

        public override void LoadSuppliesList()
        {
            // Base supplies are loaded first, so the toner entry added below comes after them in
            // the list.
            base.LoadSuppliesList();
            // This model's toner is row 9 of the marker supplies table; Level and StatusRemain
            // share the same remaining-level object.
            Supply toner =
                new(SupplyType.TonerCartridge)
                {
                    Description = SnmpHelpers.SnmpHelper.GetResponse(
                                ".1.3.6.1.2.1.43.11.1.1.6.1.9",
                                this.Printer
                            )
                            .ToString(),
                    MaxCapacity = SnmpHelpers.SnmpHelper.GetResponseInt32(
                        ".1.3.6.1.2.1.43.11.1.1.8.1.9",
                        this.Printer
                    ),
                    StatusRemain = SnmpHelpers.SnmpHelper.GetResponseInt32(
                        ".1.3.6.1.2.1.43.11.1.1.9.1.9",
                        this.Printer
                    ),
                    Level = SnmpHelpers.SnmpHelper.GetResponseInt32(
                        ".1.3.6.1.2.1.43.11.1.1.9.1.9",
                        this.Printer
                    ),
                    ColorantValue = "NoApply",
                };
            Statistic.AddSupply(Printer, toner);
        }

        /// <summary>
        /// Engine counters are loaded first, listed types removed, then replaced by the values read
        /// below.
        /// </summary>
        public override void LoadCountersList()
        {
            // The engine works on the same device object, so its counters land in the same
            // CountersList that RemovePapers then prunes.
            var engine = new Engines.KonicaDefaultEngine(this.Printer);
            engine.LoadCountersList();
            // This runs between the engine load and the additions below, so only engine-supplied
            // counters of the listed types are dropped.
            this.RemovePapers();

            // Counters OIDS
            var copyMediaOut = new Counter(CounterType.MediaFaxOutput)
            {
                Total = SnmpHelpers.SnmpHelper.GetResponseInt32(
                    ".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.3",
                    this.Printer
                ),
            };
            // Variable names here do not match the counter types. The type passed to Counter
            // decides what is recorded, here MediaFaxOutput from index 3.
            Statistic.AddCounter(Printer, copyMediaOut);

            var faxMediaOut = new Counter(CounterType.MediaInputOtherElectronicFiles)
            {
                Total = SnmpHelpers.SnmpHelper.GetResponseInt32(
                    ".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.4",
                    this.Printer
                ),
            };
            Statistic.AddCounter(Printer, faxMediaOut);

            // All six counters read column 5, row 1 of the same vendor table and vary only the
            // final index: 3, 4, 13, 14, 15 and 16.
            var copyMediaIn = new Counter(
                CounterType.MediaInputsent
            )
            {
                Total = SnmpHelpers.SnmpHelper.GetResponseInt32(
                    ".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.13",
                    this.Printer
                ),
            };
            Statistic.AddCounter(Printer, copyMediaIn);

            // Index 14 is recorded as MediaInputfaxfromtemplate, whatever the variable name says.
            var elecFilesMediaIn = new Counter(
                CounterType.MediaInputfaxfromtemplate
            )
            {
                Total = SnmpHelpers.SnmpHelper.GetResponseInt32(
                    ".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.14",
                    this.Printer
                ),
            };
            Statistic.AddCounter(Printer, elecFilesMediaIn);

            var sentfaxMediaIn = new Counter(
                CounterType.MediaInputfaxscanned
            )
            {
                Total = SnmpHelpers.SnmpHelper.GetResponseInt32(
                    ".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.15",
                    this.Printer
                ),
            };
            Statistic.AddCounter(Printer, sentfaxMediaIn);
            // This last counter reads index 16 and is recorded as MediaInputsfor5942288801, a type
            // also in RemovePapers' list.
            var templatefaxMediaIn = new Counter(
                CounterType.MediaInputsfor5942288801
            )
            {
                Total = SnmpHelpers.SnmpHelper.GetResponseInt32(
                    ".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.16",
                    this.Printer
                ),
            };
            Statistic.AddCounter(Printer, templatefaxMediaIn);
        }

        /// <summary>
        /// Removes every counter whose type appears in the list and keeps the rest; the copy avoids
        /// modifying the list during enumeration.
        /// </summary>
        private void RemovePapers()
        {
            // ToList takes a snapshot, so removing from the live list during the loop does not
            // disturb enumeration.
            var item = this.Printer.CountersList.ToList();
            foreach (var counterBase in item)
            {
                // A counter of a listed type, such as ScanImpressions, makes one check false, so
                // the whole condition is false and it falls through to removal. A type named
                // nowhere here passes every check and is kept by continue.
                if (
                    !counterBase.Type.Equals(CounterType.MediaOutputImpressions)
                    && !counterBase.Type.Equals(CounterType.MediaFaxOutput)
                    && !counterBase.Type.Equals(CounterType.ScanImpressions)
                    && !counterBase.Type.Equals(CounterType.EquivalentlyIsoA4ImpressionsForCopying)
                    && !counterBase.Type.Equals(CounterType.MediaInputOtherElectronicFiles)
                    && !counterBase.Type.Equals(CounterType.MediaOutputImpressionsB_W)
                    && !counterBase.Type.Equals(CounterType.ImpresionsColorCopy)
                    && !counterBase.Type.Equals(CounterType.MediaOutputImpressionsColor)
                    && !counterBase.Type.Equals(CounterType.MediaImpressions)
                    && !counterBase.Type.Equals(CounterType.MediaOutputImpressionsDoubleSided)
                    && !counterBase.Type.Equals(CounterType.MediaInputsfor5942288801)
                    && !counterBase.Type.Equals(CounterType.DigitalScanned_ImpressionsOCR)
                )
                    continue;
                // This removes the same counter instance taken from the snapshot, and only from
                // Printer's live list.
                this.Printer.CountersList.Remove(counterBase);
            }
        }

        #endregion
    }
}
