/*
 * Builds this model's whole counter list from SNMP readings and stores it on the device in one
 * assignment at the end. Many counters follow one pattern: a reading is parsed as an integer, kept
 * only when positive, and the counter joins the local list only when its Total ends above zero.
 * The fax print readings decide whether a fax document counter is read at all, and a loop over ten
 * indexed slots maps type codes to further counters. The constructor stores the device the counter
 * method reads, so it must run first.
 */
using System;
using System.Collections.Generic;
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;


namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KonicaModels
{
    public class MinoltabizhubC253 : KonicaStatistics
    {
        /// <summary>
        /// Stores the device in the inherited _device field and logs it; no reading happens until
        /// LoadCountersList is called.
        /// </summary>
        public MinoltabizhubC253(PrinterDevice printerDevice)
        {
            _device = printerDevice;

            AgentSDK.Log.Debug($"Reading => {_device.Manufacturer}, {_device.Model}, {_device.IpAddressResolved}");
        }

        /// <summary>
        /// Counters go into a local list in a fixed order, and the device's list is only replaced
        /// on the last line, so if anything throws before then the device keeps the list it had.
        /// </summary>
        public override void LoadCountersList()
        {
            List<Counter> countersList = [];
            Counter counter;

            // PRINTER
            counter = new Counter(CounterType.MainTotal);
            // OidGeneral is read as text and parsed; only a positive value becomes Total, yet
            // MainTotal is added to the list even when the parse fails or the reading is zero.
            if (Int32.TryParse(SnmpHelper.GetResponse(OidGeneral, _device).ToString(), out int value))
                if (value > 0)
                    counter.Total = value;
            countersList.Add(counter);

            // PRINTER COPIER
            counter = new Counter(CounterType.CopierTotal);
            // Copier and print totals use GetResponseInt32 directly and are added whatever their
            // values; Total is simply Mono plus Color, so 800 mono and 150 colour give 950.
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.1.2", _device);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.2.2", _device);
            counter.Total = counter.Mono + counter.Color;
            countersList.Add(counter);

            // PRINTER FUNCTIONS
            counter = new Counter(CounterType.PrintTotal);
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.1.1", _device);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.2.1", _device);
            counter.Total = counter.Mono + counter.Color;
            countersList.Add(counter);

            // PRINTER FAX
            counter = new Counter(CounterType.FaxTotal);
            // Mono and Color below are taken only from positive readings and play no part in
            // inclusion: the fax counter is kept only when this total reading is positive.
            if (Int32.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.1.3.0", _device).ToString(), out value))
                if (value > 0)
                    counter.Total = value;
            if (Int32.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.6.1.1", _device).ToString(), out value))
                if (value > 0)
                    counter.Mono = value;
            if (Int32.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.6.2.1", _device).ToString(), out value))
                if (value > 0)
                    counter.Color = value;
            if (counter.Total > 0)
                countersList.Add(counter);

            // PRINTER FAX PRINT
            var faxPrint = false;
            // faxPrint records whether any of the three fax print readings was positive; each
            // positive one becomes its own counter holding only Total, and FaxDocuments is read
            // only when none of them was.
            counter = new Counter(CounterType.FaxPrintTotal);
            if (Int32.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.7.0", _device).ToString(), out value))
                if (value > 0)
                {
                    counter.Total = value;
                    faxPrint = true;
                    countersList.Add(counter);
                }
            counter = new Counter(CounterType.FaxPrintMono);
            if (Int32.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.9.0", _device).ToString(), out value))
                if (value > 0)
                {
                    counter.Total = value;
                    faxPrint = true;
                    countersList.Add(counter);
                }
            counter = new Counter(CounterType.FaxPrintColor);
            if (Int32.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.10.0", _device).ToString(), out value))
                if (value > 0)
                {
                    counter.Total = value;
                    faxPrint = true;
                    countersList.Add(counter);
                }
            if (!faxPrint)
            {
                counter = new Counter(CounterType.FaxDocuments);
                if (Int32.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.1.5.0", _device).ToString(), out value))
                    if (value > 0)
                    {
                        counter.Total = value;
                        countersList.Add(counter);
                    }
            }

            // PRINTER SCAN
            counter = new Counter(CounterType.ScanTotal);
            // Total sums four readings, skipping any that fail to parse or are not positive; Color
            // then calls GetResponse again for the last three of them.
            if (Int32.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.1.2", _device).ToString(), out value))
                if (value > 0)
                    counter.Total = value;
            if (Int32.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.2.2", _device).ToString(), out value))
                if (value > 0)
                    counter.Total += value;
            if (Int32.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.3.2", _device).ToString(), out value))
                if (value > 0)
                    counter.Total += value;
            if (Int32.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.4.2", _device).ToString(), out value))
                if (value > 0)
                    counter.Total += value;
            if (Int32.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.2.2", _device).ToString(), out value))
                if (value > 0)
                    counter.Color = value;
            if (Int32.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.3.2", _device).ToString(), out value))
                if (value > 0)
                    counter.Color += value;
            if (Int32.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.4.2", _device).ToString(), out value))
                if (value > 0)
                    counter.Color += value;
            // When all four readings are positive, Mono equals the first one: with 900, 120, 40
            // and 10, Total is 1070, Color 170 and Mono 900.
            counter.Mono = counter.Total - counter.Color;
            if (counter.Total > 0)
                countersList.Add(counter);

            // PRINTER COPIER DUPLEX
            counter = new Counter(CounterType.CopierDuplexImpressions);
            // Duplex impressions and duplex sheets each come from a single reading and are added
            // only when it is positive.
            if (Int32.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.9.1", _device).ToString(), out value))
                if (value > 0)
                    counter.Total = value;
            if (counter.Total > 0)
                countersList.Add(counter);

            // PRINTER COPIER DUPLEX SHEETS
            counter = new Counter(CounterType.CopierDuplexSheets);
            if (Int32.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.10.1", _device).ToString(), out value))
                if (value > 0)
                    counter.Total = value;
            if (counter.Total > 0)
                countersList.Add(counter);

            // counterMono and counterColor are filled from whatever value holds after particular
            // copier reads below, not from sums of their own, and are added after the copier
            // counter only when positive.
            Counter counterColor = new Counter(CounterType.PageColor);
            Counter counterMono = new Counter(CounterType.PageMono);
            // PRINTER COPIER BW
            counter = new Counter(CounterType.CopierTotalMono);
            if (Int32.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.1.1", _device).ToString(), out value))
                if (value > 0)
                    counter.Total = value;
            if (Int32.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.2.1", _device).ToString(), out value))
                if (value > 0)
                    counter.Total += value;
            if (Int32.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.3.1", _device).ToString(), out value))
                if (value > 0)
                    counter.Total += value;
            // counterMono takes value as the 5.3.1 read left it: the parsed number, even if zero
            // or negative, or 0 when the parse failed, since Int32.TryParse sets its out value to
            // 0 on failure.
            counterMono.Total = value;
            if (Int32.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.4.1", _device).ToString(), out value))
                if (value > 0)
                    counter.Total += value;
            // Likewise counterColor takes the 5.4.1 parse result, so a failed parse there gives 0
            // and that counter is then left out.
            counterColor.Total = value;

            // PRINTER COPIER COLOR
            if (Int32.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.2.1", _device).ToString(), out value))
                if (value > 0)
                    counter.Color = value;
            // Only the first colour term checks for a positive value; this one and the next are
            // added as parsed, so a negative reading lowers Color while a failed parse adds 0.
            if (Int32.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.3.1", _device).ToString(), out value))
                counter.Color += value;
            if (Int32.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.4.1", _device).ToString(), out value))
                counter.Color += value;
            // Total holds the 5.1.1 through 5.4.1 readings and Color the last three, so Mono comes
            // out as the 5.1.1 reading: with 1000, 200, 50 and 30, Total is 1280, Color 280 and
            // Mono 1000.
            counter.Mono = counter.Total - counter.Color;
            if (counter.Total > 0)
                countersList.Add(counter);

            if (counterMono.Total > 0)
                countersList.Add(counterMono);
            if (counterColor.Total > 0)
                countersList.Add(counterColor);

            // Each slot n from 1 to 10 holds a type code at 4.1.4.1.n and a count at 4.1.5.1.n;
            // the code picks the counter type, so code 516 in slot 3 makes a PrinterCounter from
            // 4.1.5.1.3. The code is compared as text after parsing, so '0516' still matches.
            // Slots whose code fails to parse or matches no case are skipped, and a code found in
            // several slots adds one counter per slot.
            for (int ctr = 1; ctr <= 10; ctr++)
                if (Int32.TryParse(SnmpHelper.GetResponse($".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.4.1.{ctr.ToString()}", _device).ToString(), out value))
                    switch (value.ToString())
                    {
                        // NETWORK
                        case "261":

                            counter = new Counter(CounterType.PrintNetworkTotal);
                            // Within each case value is reused for the count, which is assigned
                            // without a positive check; the counter is added only when that count
                            // is above zero.
                            if (Int32.TryParse(SnmpHelper.GetResponse($".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.{ctr.ToString()}", _device).ToString(), out value))
                            {
                                counter.Total = value;
                                if (counter.Total > 0)
                                    countersList.Add(counter);
                            }

                            break;
                        // PRINTER
                        case "516":

                            counter = new Counter(CounterType.PrinterCounter);
                            if (Int32.TryParse(SnmpHelper.GetResponse($".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.{ctr.ToString()}", _device).ToString(), out value))
                            {
                                counter.Total = value;
                                if (counter.Total > 0)
                                    countersList.Add(counter);
                            }

                            break;
                        // PRINTER WEB PRINT
                        case "517":

                            counter = new Counter(CounterType.FunctionPrintCounter);
                            if (Int32.TryParse(SnmpHelper.GetResponse($".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.{ctr.ToString()}", _device).ToString(), out value))
                            {
                                counter.Total = value;
                                if (counter.Total > 0)
                                    countersList.Add(counter);
                            }

                            break;
                        // SCAN ADF
                        case "1559":

                            counter = new Counter(CounterType.ScanADFCounter);
                            if (Int32.TryParse(SnmpHelper.GetResponse($".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.{ctr.ToString()}", _device).ToString(), out value))
                            {
                                counter.Total = value;
                                if (counter.Total > 0)
                                    countersList.Add(counter);
                            }

                            break;
                        // SCAN WITH PAPER GLASS
                        case "1553":

                            counter = new Counter(CounterType.ScanWithGlassCounter);
                            if (Int32.TryParse(SnmpHelper.GetResponse($".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.{ctr.ToString()}", _device).ToString(), out value))
                            {
                                counter.Total = value;
                                if (counter.Total > 0)
                                    countersList.Add(counter);
                            }

                            break;
                    }

            // Assigns the finished list in one step, replacing whatever list the device held
            // before this call.
            _device.CountersList = countersList;
        }
    }
}
