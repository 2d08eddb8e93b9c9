/*
 * Reads one printer model's statistics over SNMP and writes them onto the PrinterDevice given to
 * the constructor. The capability flags are fixed constants set without any query, and the
 * firmware text is built from four SNMP reads. LoadCountersList reads a long series of OIDs, packs
 * each reading into a Counter of one CounterType and passes it with the device to
 * Statistic.AddCounter. Which set of output-tray counters it reads depends on whether one probe
 * response parses as an integer. LoadSuppliesList lets the base class fill SuppliesList first,
 * then copies descriptions into blank part numbers.
 */
using System;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KyoceraModels
{
    /// <summary>
    /// Specialises KyoceraStatistics for one model by overriding its capability, firmware, counter
    /// and supply steps. All of them act on the single device held in _printerDevice, so an
    /// instance serves exactly one device.
    /// </summary>
    public class KyoceraTaskAlfa2551ci : KyoceraStatistics
    {
        /// <summary>
        /// Stores the device in _printerDevice, a field that is not declared in this class and is
        /// read by every override below. The device must be set here before any other method is
        /// called.
        /// </summary>
        public KyoceraTaskAlfa2551ci(PrinterDevice printerDevice)
        {
            _printerDevice = printerDevice;
            // Logs at debug level when the reader is created, using the manufacturer, model and
            // resolved IP address already on the device object. The device itself is not contacted
            // at this point.
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {_printerDevice.Manufacturer}, {_printerDevice.Model}, {_printerDevice.IpAddressResolved}");
        }

        /// <summary>
        ///     Recupera informação se a impressora é colorida
        /// </summary>
        /// <returns>IsColor</returns>
        public override void GetIsColor()
        {
            // Each capability method stores a constant for this model on the device instead of
            // querying it. The result is written to the device rather than returned, so callers
            // must read the flag from the device afterwards.
            _printerDevice.IsColor = true;
        }

        /// <summary>
        ///     Recupera informação se a impressora é duplex
        /// </summary>
        /// <returns>IsDuplex</returns>
        public override void GetIsDuplex()
        {
            _printerDevice.IsDuplex = true;
        }

        /// <summary>
        ///     Recupera informação se a impressora é copiadora
        /// </summary>
        /// <returns>IsCopier</returns>
        public override void GetIsCopier()
        {
            _printerDevice.IsCopier = true;
        }

        /// <summary>
        ///     Recupera informação se a impressora é fax
        /// </summary>
        /// <returns>IsFax</returns>
        public override void GetIsFax()
        {
            // Fax is reported as absent even though LoadCountersList still reads a fax-received
            // counter, so the two results come from separate sources.
            _printerDevice.IsFax = false;
        }

        /// <summary>
        ///     Recupera informação se a impressora é scanner
        /// </summary>
        /// <returns>IsScan</returns>
        public override void GetIsScan()
        {
            _printerDevice.IsScan = true;
        }

        /// <summary>
        ///     Recupera a versão do firmware
        /// </summary>
        /// <returns>Versão do firmware</returns>
        public override string GetFirmwareVersion()
        {
            // Builds a single string from four SNMP reads. Each label is followed by ToString of
            // its response, and "¬" separates the parts, for example
            // "System:A¬Mechanism:B¬Panel:C¬Scanner:D".
            var firmware = "System:" + (SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.1", _printerDevice)).ToString() + "¬";
            firmware += "Mechanism:" + (SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.2", _printerDevice)).ToString() + "¬";
            firmware += "Panel:" + (SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.3", _printerDevice)).ToString() + "¬";
            // The Scanner part is last and has no trailing "¬", so splitting the result on "¬"
            // yields exactly four entries.
            firmware += "Scanner:" + (SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.4", _printerDevice)).ToString();
            return firmware;
        }

        /// <summary>
        ///     Carrega a lista de contadores da impressora
        /// </summary>
        public override void LoadCountersList()
        {
            //Gets the Total counter
            var counter = new Counter(CounterType.Total);
            // The Total counter sets only Total and reads it from OidGeneral, a member that is not
            // declared in this class. Mono and Color keep whatever the Counter constructor gives
            // them.
            counter.Total = SnmpHelper.GetResponseInt32(OidGeneral, _printerDevice);
            Statistic.AddCounter(_printerDevice, counter);

            //Gets the Copies counter
            var counterCopies = new Counter(CounterType.Copies);
            // For copies, Mono comes from index 1 and Color is the sum of indexes 3 and 2. For
            // example, readings of 1000, 400 and 100 give Mono 1000, Color 500 and Total 1500.
            counterCopies.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.2.1", _printerDevice);
            counterCopies.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.2.3", _printerDevice);
            counterCopies.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.2.2", _printerDevice);
            // Total is derived from the two parts instead of being read, so it always equals Mono
            // plus Color for this counter.
            counterCopies.Total = counterCopies.Mono + counterCopies.Color;
            Statistic.AddCounter(_printerDevice, counterCopies);

            //Gets the Print counter
            var counterPrint = new Counter(CounterType.Print);
            // Prints follow the same pattern as copies, one column earlier in the table. Mono
            // comes from index 1, Color is index 3 plus index 2, and Total is their sum.
            counterPrint.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.1.1", _printerDevice);
            counterPrint.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.1.3", _printerDevice);
            counterPrint.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.1.2", _printerDevice);
            counterPrint.Total = counterPrint.Mono + counterPrint.Color;
            Statistic.AddCounter(_printerDevice, counterPrint);

            //Gets the SimplexImpressions counter
            var counterSimplex = new Counter(CounterType.SimplexImpressions);
            // The chained assignment writes the same single reading into both Mono and Total,
            // while Color is left unset.
            counterSimplex.Mono = counterSimplex.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.4", _printerDevice);
            Statistic.AddCounter(_printerDevice, counterSimplex);

            //Gets the Report counter
            var counterReport = new Counter(CounterType.Reports);
            // Reports, fax received and jobs each set only Total, each from its own OID.
            counterReport.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.3.1.1.2", _printerDevice);
            Statistic.AddCounter(_printerDevice, counterReport);

            //Gets the FaxReceived counter
            var counterFaxReceived = new Counter(CounterType.FaxReceived);
            counterFaxReceived.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.4.1.1.1", _printerDevice);
            Statistic.AddCounter(_printerDevice, counterFaxReceived);

            //Gets the Jobs counter
            var counterJobs = new Counter(CounterType.Jobs);
            counterJobs.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.3.1.1.4", _printerDevice);
            Statistic.AddCounter(_printerDevice, counterJobs);

            //Check if printer has finisher
            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.11", _printerDevice).ToString(), out var hasFinisher))
            {
                //Gets the OutputExternal counter
                var counterOutputExternal = new Counter(CounterType.OutputExternal);
                // In this branch, each output counter reads the same index from three columns:
                // column 6 gives Total, column 7 gives Mono and column 8 gives Color. Here
                // OutputExternal uses index 1, and the indexes rise by one per counter through
                // OutputClip at index 10.
                counterOutputExternal.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.1", _printerDevice);
                counterOutputExternal.Mono = counterOutputExternal.Total;
                counterOutputExternal.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.1", _printerDevice);
                counterOutputExternal.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.1", _printerDevice);
                Statistic.AddCounter(_printerDevice, counterOutputExternal);

                //Gets the Output1 counter
                var counterOutput1 = new Counter(CounterType.Output1);
                // Output1 reads index 2 from the same three columns.
                counterOutput1.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.2", _printerDevice);
                counterOutput1.Mono = counterOutput1.Total;
                counterOutput1.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.2", _printerDevice);
                counterOutput1.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.2", _printerDevice);
                Statistic.AddCounter(_printerDevice, counterOutput1);

                //Gets the Output2 counter
                var counterOutput2 = new Counter(CounterType.Output2);
                // Output2 reads index 3 here, but index 1 in the else branch, so the same counter
                // type maps to different table rows depending on the test result.
                counterOutput2.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.3", _printerDevice);
                counterOutput2.Mono = counterOutput2.Total;
                counterOutput2.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.3", _printerDevice);
                counterOutput2.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.3", _printerDevice);
                Statistic.AddCounter(_printerDevice, counterOutput2);

                //Gets the OutputRescued counter
                var counterOutputRescued = new Counter(CounterType.OutputRescued);
                counterOutputRescued.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.4", _printerDevice);
                counterOutputRescued.Mono = counterOutputRescued.Total;
                counterOutputRescued.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.4", _printerDevice);
                counterOutputRescued.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.4", _printerDevice);
                Statistic.AddCounter(_printerDevice, counterOutputRescued);

                //Gets the OutputRegistered counter
                var counterOutputRegistered = new Counter(CounterType.OutputRegistered);
                counterOutputRegistered.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.5", _printerDevice);
                counterOutputRegistered.Mono = counterOutputRegistered.Total;
                counterOutputRegistered.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.5", _printerDevice);
                counterOutputRegistered.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.5", _printerDevice);
                Statistic.AddCounter(_printerDevice, counterOutputRegistered);

                //Gets the OutputStaple counter
                var counterOutputStaple = new Counter(CounterType.OutputStaple);
                counterOutputStaple.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.6", _printerDevice);
                counterOutputStaple.Mono = counterOutputStaple.Total;
                counterOutputStaple.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.6", _printerDevice);
                counterOutputStaple.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.6", _printerDevice);
                Statistic.AddCounter(_printerDevice, counterOutputStaple);

                //Gets the OutputBooklet counter
                var counterOutputBooklet = new Counter(CounterType.OutputBooklet);
                counterOutputBooklet.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.7", _printerDevice);
                counterOutputBooklet.Mono = counterOutputBooklet.Total;
                counterOutputBooklet.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.7", _printerDevice);
                counterOutputBooklet.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.7", _printerDevice);
                Statistic.AddCounter(_printerDevice, counterOutputBooklet);

                //Gets the OutputShift counter
                var counterOutputShift = new Counter(CounterType.OutputShift);
                counterOutputShift.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.8", _printerDevice);
                counterOutputShift.Mono = counterOutputShift.Total;
                counterOutputShift.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.8", _printerDevice);
                counterOutputShift.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.8", _printerDevice);
                Statistic.AddCounter(_printerDevice, counterOutputShift);

                //Gets the OutputCover counter
                var counterOutputCover = new Counter(CounterType.OutputCover);
                counterOutputCover.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.9", _printerDevice);
                counterOutputCover.Mono = counterOutputCover.Total;
                counterOutputCover.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.9", _printerDevice);
                counterOutputCover.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.9", _printerDevice);
                Statistic.AddCounter(_printerDevice, counterOutputCover);

                //Gets the OutputClip counter
                var counterOutputClip = new Counter(CounterType.OutputClip);
                counterOutputClip.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.10", _printerDevice);
                counterOutputClip.Mono = counterOutputClip.Total;
                counterOutputClip.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.10", _printerDevice);
                counterOutputClip.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.10", _printerDevice);
                Statistic.AddCounter(_printerDevice, counterOutputClip);

                //Gets the OutputBooklet+Staple
                var counterOutputBookletStaple = new Counter(CounterType.OutputBookletPlusStaple);
                // Booklet+Staple combines two table rows, indexes 11 and 12, in each column. For
                // example, Totals of 30 and 20 give 50. Index 11 of column 6 is the same OID that
                // the branch test parsed.
                counterOutputBookletStaple.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.11", _printerDevice);
                counterOutputBookletStaple.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.12", _printerDevice);
                counterOutputBookletStaple.Mono = counterOutputBookletStaple.Total;
                counterOutputBookletStaple.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.11", _printerDevice);
                counterOutputBookletStaple.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.11", _printerDevice);
                // Mono and Color are also two-row sums, taken from indexes 11 and 12 of columns 7
                // and 8.
                counterOutputBookletStaple.Mono += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.12", _printerDevice);
                counterOutputBookletStaple.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.12", _printerDevice);
                Statistic.AddCounter(_printerDevice, counterOutputBookletStaple);
            }
            else
            {
                //Gets the Output2 counter
                var counterOutput2 = new Counter(CounterType.Output2);
                // In this branch there is no OutputExternal, Output1 or OutputBooklet counter, and
                // index 1 is assigned to Output2. The remaining types take the following indexes:
                // Rescued 2, Registered 3, Staple 4, Shift 5, Cover 6 and Clip 7.
                counterOutput2.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.1", _printerDevice);
                counterOutput2.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.1", _printerDevice);
                counterOutput2.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.1", _printerDevice);
                Statistic.AddCounter(_printerDevice, counterOutput2);

                //Gets the OutputRescued counter
                var counterOutputRescued = new Counter(CounterType.OutputRescued);
                // Each counter here sets Total, Mono and Color directly from columns 6, 7 and 8 at
                // the same index.
                counterOutputRescued.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.2", _printerDevice);
                counterOutputRescued.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.2", _printerDevice);
                counterOutputRescued.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.2", _printerDevice);
                Statistic.AddCounter(_printerDevice, counterOutputRescued);

                //Gets the OutputRegistered counter
                var counterOutputRegistered = new Counter(CounterType.OutputRegistered);
                counterOutputRegistered.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.3", _printerDevice);
                counterOutputRegistered.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.3", _printerDevice);
                counterOutputRegistered.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.3", _printerDevice);
                Statistic.AddCounter(_printerDevice, counterOutputRegistered);

                //Gets the OutputStaple counter
                var counterOutputStaple = new Counter(CounterType.OutputStaple);
                counterOutputStaple.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.4", _printerDevice);
                counterOutputStaple.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.4", _printerDevice);
                counterOutputStaple.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.4", _printerDevice);
                Statistic.AddCounter(_printerDevice, counterOutputStaple);

                //Gets the OutputShift counter
                var counterOutputShift = new Counter(CounterType.OutputShift);
                counterOutputShift.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.5", _printerDevice);
                counterOutputShift.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.5", _printerDevice);
                counterOutputShift.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.5", _printerDevice);
                Statistic.AddCounter(_printerDevice, counterOutputShift);

                //Gets the OutputCover counter
                var counterOutputCover = new Counter(CounterType.OutputCover);
                counterOutputCover.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.6", _printerDevice);
                counterOutputCover.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.6", _printerDevice);
                counterOutputCover.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.6", _printerDevice);
                Statistic.AddCounter(_printerDevice, counterOutputCover);

                //Gets the OutputClip counter
                var counterOutputClip = new Counter(CounterType.OutputClip);
                counterOutputClip.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.7", _printerDevice);
                counterOutputClip.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.7", _printerDevice);
                counterOutputClip.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.7", _printerDevice);
                Statistic.AddCounter(_printerDevice, counterOutputClip);

                //Gets the OutputBooklet+Staple
                var counterOutputBookletStaple = new Counter(CounterType.OutputBookletPlusStaple);
                // Booklet+Staple here sums indexes 8 and 9 in each of the three columns, instead
                // of indexes 11 and 12 in the other branch.
                counterOutputBookletStaple.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.8", _printerDevice);
                counterOutputBookletStaple.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.9", _printerDevice);
                counterOutputBookletStaple.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.8", _printerDevice);
                counterOutputBookletStaple.Mono += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.9", _printerDevice);
                counterOutputBookletStaple.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.8", _printerDevice);
                counterOutputBookletStaple.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.9", _printerDevice);
                Statistic.AddCounter(_printerDevice, counterOutputBookletStaple);
            }

            // Runs inside every LoadCountersList call, after the branch-dependent output counters
            // have been added and before the remaining size and tray counters.
            GetSpecificColorLevel();

            //Gets the StandardSize_Prints counter
            var counterStandardSizePrints = new Counter(CounterType.Print11x17);
            // The counter typed Print11x17 takes a single Total reading from this OID and is added
            // no matter which branch ran above.
            counterStandardSizePrints.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.5.1.1.2.1", _printerDevice);
            Statistic.AddCounter(_printerDevice, counterStandardSizePrints);

            //Gets the OutputMistake counter
            var counterOutputMistake = new Counter(CounterType.OutputMistake);
            // Mistake, Ragged and Rescued read columns 10, 11 and 12 of the output table at index
            // 1, and then at index 3 for the Output2 variants. Index 2 is not read in these
            // columns. Each of these counters sets only Total.
            counterOutputMistake.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.10.1.1", _printerDevice);
            Statistic.AddCounter(_printerDevice, counterOutputMistake);

            //Gets the OutputRagged counter
            var counterOutputRagged = new Counter(CounterType.OutputRagged);
            counterOutputRagged.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.11.1.1", _printerDevice);
            Statistic.AddCounter(_printerDevice, counterOutputRagged);

            //Gets the Output1Rescued counter
            var counterOutput1Rescued = new Counter(CounterType.Output1Rescued);
            counterOutput1Rescued.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.12.1.1", _printerDevice);
            Statistic.AddCounter(_printerDevice, counterOutput1Rescued);

            //Gets the Output2Mistake counter
            var counterOutput2Mistake = new Counter(CounterType.Output2Mistake);
            // The Output2 variants always use index 3, whichever branch ran above.
            counterOutput2Mistake.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.10.1.3", _printerDevice);
            Statistic.AddCounter(_printerDevice, counterOutput2Mistake);

            //Gets the Output2Ragged counter
            var counterOutput2Ragged = new Counter(CounterType.Output2Ragged);
            counterOutput2Ragged.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.11.1.3", _printerDevice);
            Statistic.AddCounter(_printerDevice, counterOutput2Ragged);

            //Gets the Output2Rescued counter
            var counterOutput2Rescued = new Counter(CounterType.Output2Rescued);
            // This is the last counter added. The method returns nothing, and the counters exist
            // only through the Statistic.AddCounter calls made along the way.
            counterOutput2Rescued.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.12.1.3", _printerDevice);
            Statistic.AddCounter(_printerDevice, counterOutput2Rescued);            
        }

        /// <summary>
        /// Carrega a lista de suprimentos da impressora
        /// </summary>
        public override void LoadSuppliesList()
        {
            // The base implementation must run first because the loop below only adjusts entries
            // already present in _printerDevice.SuppliesList. If the list is empty, nothing
            // changes.
            base.LoadSuppliesList();
            foreach (var item in _printerDevice.SuppliesList)
            {
                // The match ignores case through ToLower, so "TK", "Tk" and "tk" anywhere in the
                // description all qualify. Existing part numbers are kept, and only null or empty
                // ones are filled.
                if (item.Description.ToLower().Contains("tk") && string.IsNullOrEmpty(item.PartNumber))
                {
                    // The description is copied with its original case. For example, a supply
                    // described as "Toner TK Black" with no part number gets "Toner TK Black" as
                    // its part number.
                    item.PartNumber = item.Description;
                }
            }
        }
    }
}
