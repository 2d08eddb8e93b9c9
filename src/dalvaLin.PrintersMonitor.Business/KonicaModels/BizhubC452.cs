/*
 * Reads a fixed set of device counters over SNMP and stores them on the printer device given to
 * the constructor. LoadCountersList makes one SnmpHelper request per reading and builds most
 * counters into a local list. That list then replaces printerDevice.CountersList, and four size
 * and fax counters are handed to Statistic.AddCounter after that assignment. Tray and finishing
 * counters are found by walking a unit table and matching each row's type code, not by fixed row
 * positions. Most reads keep a value only when it parses and is positive, while the last four
 * counters take whatever GetResponseInt32 returns.
 */
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KonicaModels
{
    /// <summary>
    /// Counter reader for one printer model. Only counters with a positive value are kept, so a
    /// counter that is absent, unparseable or zero is left out rather than reported as zero.
    /// </summary>
    internal class BizhubC452 : KonicaStatistics
    {
        /// <summary>
        /// Stores the device in the printerDevice field, which every read in LoadCountersList uses
        /// as its SNMP target, and logs which device is being read; no request is made here.
        /// </summary>
        public BizhubC452(Monitor.Business.PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// Needs the constructor to have set printerDevice first, since every request targets it.
        /// Calling it again rebuilds the list from scratch and hands the last four counters to
        /// Statistic.AddCounter again.
        /// </summary>
        public override void LoadCountersList()
        {
            // Holds the counters read up to the tray loop. It is attached to the device only near
            // the end, so none of them is visible on printerDevice before that.
            var counters_list = new List<Counter>();

            // Copies reads OidGeneral, the same identifier Konica28BW uses for its Copies counter,
            // rather than a model-specific OID.
            Counter counter = new(CounterType.Copies);
            // The response is turned into text and parsed, so a non-numeric or failed reply leaves
            // the Total unset instead of throwing.
            if (int.TryParse(SnmpHelper.GetResponse(OidGeneral, printerDevice).ToString(), out Int32 result_int))
                if (result_int > 0)
                    counter.Total = result_int;
            // Copies is added even when nothing was read, unlike the counters below, which need a
            // positive Total.
            counters_list.Add(counter);

            // FaxSent takes its Total from a scalar OID, and its Mono and Color from rows .1 and
            // .2 of column .6 in the table the LifeCount block reads. The three values are not
            // checked against each other, so Mono plus Color need not equal Total.
            counter = new Counter(CounterType.FaxSent);
            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.1.3.0", printerDevice).ToString(), out result_int))
                if (result_int > 0)
                    counter.Total = result_int;
            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.6.1.1", printerDevice).ToString(), out result_int))
                if (result_int > 0)
                    counter.Mono = result_int;
            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.6.2.1", printerDevice).ToString(), out result_int))
                if (result_int > 0)
                    counter.Color = result_int;
            // Only Total decides inclusion, so mono and color values read without a total are
            // dropped together with it.
            if (counter.Total > 0)
                counters_list.Add(counter);

            // Set when any per-job scan counter is positive. TotalScans is read only as a fallback
            // when none of them is.
            bool isScans = false;

            // Each of these three blocks reads one scan counter and adds it only when it is
            // positive. A zero or failed reply neither adds the counter nor sets isScans.
            counter = new Counter(CounterType.ScannerIScanned);
            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.7.0", printerDevice).ToString(), out result_int))
                if (result_int > 0)
                {
                    isScans = true;
                    // This counter is added with its Total set to the positive value read.
                    counter.Total = result_int;
                    counters_list.Add(counter);
                }
            // Same pattern on the .9.0 OID. ScannerTotal further down reads .9.1 in the same
            // column.
            counter = new Counter(CounterType.ScannerJobEmail);
            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.9.0", printerDevice).ToString(), out result_int))
                if (result_int > 0)
                {
                    isScans = true;
                    counter.Total = result_int;
                    counters_list.Add(counter);
                }
            // Same pattern on .10.0. Faxes further down reads .10.1 in this column.
            counter = new Counter(CounterType.ScannerJobLan);
            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.10.0", printerDevice).ToString(), out result_int))
                if (result_int > 0)
                {
                    isScans = true;
                    counter.Total = result_int;
                    counters_list.Add(counter);
                }
            // Without this guard, a device reporting both the detailed scan counters and the
            // overall one would be counted twice.
            if (!isScans)
            {
                // Reached only when none of the three detailed reads was positive, for example 0,
                // 0 and an unparseable reply. A TotalScans reading of 500 is then added on its
                // own.
                counter = new Counter(CounterType.TotalScans);
                if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.1.5.0", printerDevice).ToString(), out result_int))
                    if (result_int > 0)
                    {
                        counter.Total = result_int;
                        counters_list.Add(counter);
                    }

            }
            // Total sums four readings from the same table (index .1 to .4, column .2). Color sums
            // indexes .2 to .4, and mono is what remains. Example: 1000 + 200 + 50 + 0 gives Total
            // 1250, Color 250, Mono 1000.
            counter = new Counter(CounterType.LifeCount);
            // Each of the four readings is added only if it is positive, so a negative or failed
            // row contributes nothing instead of lowering the sum.
            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.1.2", printerDevice).ToString(), out result_int))
                if (result_int > 0)
                    counter.Total = result_int;
            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.2.2", printerDevice).ToString(), out result_int))
                if (result_int > 0)
                    counter.Total += result_int;
            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.3.2", printerDevice).ToString(), out result_int))
                if (result_int > 0)
                    counter.Total += result_int;
            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.4.2", printerDevice).ToString(), out result_int))
                if (result_int > 0)
                    counter.Total += result_int;
            // Indexes .2 to .4 are requested a second time for Color rather than reusing the
            // values just summed into Total.
            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.2.2", printerDevice).ToString(), out result_int))
                if (result_int > 0)
                    counter.Color = result_int;
            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.3.2", printerDevice).ToString(), out result_int))
                if (result_int > 0)
                    counter.Color += result_int;
            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.4.2", printerDevice).ToString(), out result_int))
                if (result_int > 0)
                    counter.Color += result_int;
            // If Total stays zero while Color is positive, Mono turns negative, but the counter is
            // then dropped by the check below.
            counter.Mono = counter.Total - counter.Color;
            if (counter.Total > 0)
                counters_list.Add(counter);

            // ScannerTotal takes no part in the isScans fallback, so it can appear alongside the
            // detailed scan counters or TotalScans.
            counter = new Counter(CounterType.ScannerTotal);
            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.9.1", printerDevice).ToString(), out result_int))
                if (result_int > 0)
                    counter.Total = result_int;
            if (counter.Total > 0)
                counters_list.Add(counter);

            // The positive Total is copied into Mono, so a fax count of 40 gives Total 40 and Mono
            // 40, with Color left untouched.
            counter = new Counter(CounterType.Faxes);
            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.10.1", printerDevice).ToString(), out result_int))
                if (result_int > 0)
                {
                    counter.Total = result_int;
                    counter.Mono = counter.Total;
                }
            if (counter.Total > 0)
                counters_list.Add(counter);

            // Same split as LifeCount but on column .1. Here the Color additions for indexes .3
            // and .4 are not limited to positive values.
            counter = new Counter(CounterType.Impressions);
            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.1.1", printerDevice).ToString(), out result_int))
                if (result_int > 0)
                    counter.Total = result_int;
            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.2.1", printerDevice).ToString(), out result_int))
                if (result_int > 0)
                    counter.Total += result_int;
            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.3.1", printerDevice).ToString(), out result_int))
                if (result_int > 0)
                    counter.Total += result_int;
            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.4.1", printerDevice).ToString(), out result_int))
                if (result_int > 0)
                    counter.Total += result_int;

            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.2.1", printerDevice).ToString(), out result_int))
                if (result_int > 0)
                    counter.Color = result_int;

            // A negative reply at index .3 or .4 therefore lowers Color and raises Mono. With
            // Total 1000 and readings of 100, -20 and 0, Color is 80 and Mono is 920.
            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.3.1", printerDevice).ToString(), out result_int))
                counter.Color += result_int;
            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.4.1", printerDevice).ToString(), out result_int))
                counter.Color += result_int;

            counter.Mono = counter.Total - counter.Color;
            if (counter.Total > 0)
                counters_list.Add(counter);

            // Walks the first ten rows of the unit table. The type code in column .4 decides which
            // counter the count in column .5 of the same row fills. Rows whose code is unlisted,
            // or whose reply fails to parse, are skipped.
            for (var i = 1; i <= 10; i++)
            {
                // result_int holds the row's type code only until a case reads the row's count
                // into the same variable. A row whose code does not parse is skipped without
                // reading its count.
                if (int.TryParse(SnmpHelper.GetResponse($".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.4.1.{i}", printerDevice).ToString(), out result_int))
                {
                    // The parsed number is turned back into text for matching, so a reply such as
                    // "0260" still matches "260".
                    switch (result_int.ToString())
                    {
                        // Each case builds a fresh counter, reads column .5 of the current row i,
                        // and adds the counter only when the count is positive. If two rows carry
                        // the same code, two counters of the same type are added.
                        case "1":
                            counter = new Counter(CounterType.MPTray);
                            if ((int.TryParse(SnmpHelper.GetResponse($".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.{i}", printerDevice).ToString(), out result_int)))
                            {
                                // Total is set even for a zero or negative count, but such a
                                // counter is not added.
                                counter.Total = result_int;
                                if (counter.Total > 0)
                                    counters_list.Add(counter);
                            }

                            break;
                        // Codes 260, 259 and 261 map to Tray6, Tray5 and Tray7, so the tray is
                        // chosen by the row's code wherever that row sits in the table.
                        case "260":
                            counter = new Counter(CounterType.Tray6);
                            if ((int.TryParse(SnmpHelper.GetResponse($".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.{i}", printerDevice).ToString(), out result_int)))
                            {
                                counter.Total = result_int;
                                if (counter.Total > 0)
                                    counters_list.Add(counter);
                            }

                            break;
                        case "259":
                            counter = new Counter(CounterType.Tray5);
                            if ((int.TryParse(SnmpHelper.GetResponse($".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.{i}", printerDevice).ToString(), out result_int)))
                            {
                                counter.Total = result_int;
                                if (counter.Total > 0)
                                    counters_list.Add(counter);
                            }

                            break;
                        case "261":
                            counter = new Counter(CounterType.Tray7);
                            if ((int.TryParse(SnmpHelper.GetResponse($".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.{i}", printerDevice).ToString(), out result_int)))
                            {
                                counter.Total = result_int;
                                if (counter.Total > 0)
                                    counters_list.Add(counter);
                            }

                            break;
                        // Codes 516 and 517 map to the finisher and stapler counters. As in every
                        // case here, only Total is set, never Mono or Color.
                        case "516":
                            counter = new Counter(CounterType.Finisher);
                            if ((int.TryParse(SnmpHelper.GetResponse($".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.{i}", printerDevice).ToString(), out result_int)))
                            {
                                counter.Total = result_int;
                                if (counter.Total > 0)
                                    counters_list.Add(counter);
                            }

                            break;
                        case "517":
                            counter = new Counter(CounterType.StaplerSaddle);
                            if ((int.TryParse(SnmpHelper.GetResponse($".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.{i}", printerDevice).ToString(), out result_int)))
                            {
                                counter.Total = result_int;
                                if (counter.Total > 0)
                                    counters_list.Add(counter);
                            }

                            break;
                        case "1541":
                            counter = new Counter(CounterType.Total1541BW);
                            if ((int.TryParse(SnmpHelper.GetResponse($".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.{i}", printerDevice).ToString(), out result_int)))
                            {
                                // The counter is new, so += behaves the same as =.
                                counter.Total += result_int;
                                if (counter.Total > 0)
                                    counters_list.Add(counter);
                            }

                            break;
                        case "1540":
                            counter = new Counter(CounterType.Sheets);
                            if ((int.TryParse(SnmpHelper.GetResponse($".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.{i}", printerDevice).ToString(), out result_int)))
                            {
                                counter.Total += result_int;
                                if (counter.Total > 0)
                                    counters_list.Add(counter);
                            }

                            break;
                        // Codes 1551, 1547, 1559 and 1553 follow the same read-and-check pattern
                        // for the remaining unit counters.
                        case "1551":
                            counter = new Counter(CounterType.ColumnA);
                            if ((int.TryParse(SnmpHelper.GetResponse($".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.{i}", printerDevice).ToString(), out result_int)))
                            {
                                counter.Total = result_int;
                                if (counter.Total > 0)
                                    counters_list.Add(counter);
                            }

                            break;
                        case "1547":
                            counter = new Counter(CounterType.Saddle);
                            if ((int.TryParse(SnmpHelper.GetResponse($".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.{i}", printerDevice).ToString(), out result_int)))
                            {
                                counter.Total = result_int;
                                if (counter.Total > 0)
                                    counters_list.Add(counter);
                            }

                            break;
                        case "1559":
                            counter = new Counter(CounterType.FoldingBooklet);
                            if ((int.TryParse(SnmpHelper.GetResponse($".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.{i}", printerDevice).ToString(), out result_int)))
                            {
                                counter.Total = result_int;
                                if (counter.Total > 0)
                                    counters_list.Add(counter);
                            }

                            break;
                        case "1553":
                            counter = new Counter(CounterType.Roller);
                            if ((int.TryParse(SnmpHelper.GetResponse($".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.{i}", printerDevice).ToString(), out result_int)))
                            {
                                counter.Total = result_int;
                                if (counter.Total > 0)
                                    counters_list.Add(counter);
                            }

                            break;
                        // An unlisted code adds nothing. The counter variable keeps its previous
                        // object, which is not added again.
                        default:
                            break;
                    }
                }
            }

            // The list replaces the device's counters here. The counters below go through
            // Statistic.AddCounter, so they must come after this assignment to stay in the final
            // set.
            printerDevice.CountersList = counters_list;

            //Counters 72, Monochrome Copies by Size
            counter = new Counter(CounterType.MonochromeCopiesBySize);
            // A failed reply from GetResponseInt32 flows into Mono and Color unchecked. Color adds
            // indexes .2 and .4 but skips .3, which the totals above include.
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.1.2", printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.2.2", printerDevice);
            counter.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.4.2", printerDevice);
            // Total is derived here rather than read from the device. For example, Mono 300 with
            // Color readings of 120 and 30 gives Color 150 and Total 450.
            counter.Total = counter.Mono + counter.Color;
            // Unlike the list above, no positive check is made here; whether a zero counter is
            // kept is left to Statistic.AddCounter.
            Statistic.AddCounter(printerDevice, counter);

            //Counters 65, Copies by Size
            counter = new Counter(CounterType.CopiesBySize);
            // Same layout as MonochromeCopiesBySize but on column .1 instead of .2, again leaving
            // index .3 out of Color.
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.1.1", printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.2.1", printerDevice);
            counter.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.4.1", printerDevice);
            counter.Total = counter.Mono + counter.Color;
            Statistic.AddCounter(printerDevice, counter);

            //Counters 81, Faxes Received (Comm)
            counter = new Counter(CounterType.FaxesReceived);
            // Read straight into Total with no Mono or Color split. This is separate from FaxSent
            // and Faxes above, so the final set can hold all four fax counters together.
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.6.1", printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            //Counters 79, Faxes Sent (Comm)
            counter = new Counter(CounterType.FaxesSent);
            // Column .8 of the same table. Like FaxesReceived, it is handed to AddCounter whatever
            // the reply.
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.8.1", printerDevice);
            Statistic.AddCounter(printerDevice, counter);
        }
    }
}
