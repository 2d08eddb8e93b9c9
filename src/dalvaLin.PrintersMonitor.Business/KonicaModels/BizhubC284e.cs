/*
 * Reads one printer model's page, sheet, job and finisher counters over SNMP and turns them into
 * Counter entries for the PrinterDevice given to the constructor. The constructor stores that
 * device in the inherited printerDevice field, and every read in LoadCountersList depends on it,
 * so the field must be set first. Most groups read a raw response, convert it with ToString, parse
 * it with int.TryParse and keep only positive values. A counter joins a local list only when its
 * Total ends above zero, and that list is then assigned to printerDevice.CountersList. The last
 * three counters use GetResponseInt32 and go to Statistic.AddCounter without that filter.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System.Collections.Generic;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KonicaModels
{
    /// <summary>
    ///  Manufacturer : get statistics
    /// </summary>
    internal class BizhubC284e : KonicaStatistics
    {
        /// <summary>
        /// Calls the parameterless base constructor and then stores the device in the inherited
        /// printerDevice field. Every SNMP read in LoadCountersList passes that field, so it relies
        /// on this assignment having happened.
        /// </summary>
        public BizhubC284e(PrinterDevice printerDevice) : base()
        {
            this.printerDevice = printerDevice;

            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// Builds the counters in a fixed order: general and page-cost counters, job-cost counters,
        /// colour and print totals with simplex and duplex entries, then the table-driven job
        /// resources, and last the sheet and scan counters. A read that does not parse, or that is
        /// not above zero, leaves the field unset rather than storing it. A counter whose Total is
        /// not above zero is left out of the list rather than stored as zero.
        /// </summary>
        public override void LoadCountersList()
        { 
            // Collects only the counters that pass their Total > 0 checks. Nothing reaches the
            // device until the whole list is assigned after the job-resource loop.
            List<Counter> counterList = new();

            Counter counter = new(CounterType.MPQT);

            // OidGeneral comes from the base class. A reply that is not numeric fails TryParse and
            // is skipped in the same way as a zero or negative reading.
            if (int.TryParse(SnmpHelper.GetResponse(OidGeneral, printerDevice).ToString(), out int value))
            {
                if (value > 0)
                {
                    counter.Total = value;
                    counterList.Add(counter);
                }
            }

            // Multi color & fullcolor ==================================================

            counter = new Counter(CounterType.PageCost);

            // PageCost takes its Total from this read and its Mono and Color from the next two
            // reads. Whether it is kept depends on Total alone, so a device reporting total 0 and
            // mono 50 still yields no PageCost entry.
            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.1.3.0", printerDevice).ToString(), out value))
            {
                if (value > 0)
                {
                    counter.Total = value;
                }
            }

            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.6.1.1", printerDevice).ToString(), out value))
            {
                if (value > 0)
                {
                    counter.Mono = value;
                }
            }

            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.6.2.1", printerDevice).ToString(), out value))
            {
                if (value > 0)
                {
                    counter.Color = value;
                }
            }

            if (counter.Total > 0)
            {
                counterList.Add(counter);
            }

            // Full color ==================================================

            bool flag = false;

            // Each job-cost counter is added as soon as its own reading is positive, independently
            // of the other two. All three can therefore appear together.
            counter = new Counter(CounterType.PSqryJobCostFull);

            // Any of the three job-cost entries being above zero sets flag and suppresses the
            // monochrome copy counter further down.
            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.7.0", printerDevice).ToString(), out value))
            {
                if (value > 0)
                {
                    flag = true;
                    counter.Total = value;
                    counterList.Add(counter);
                }
            }

            counter = new Counter(CounterType.PSqryJobCostMix);

            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.9.0", printerDevice).ToString(), out value))
            {
                if (value > 0)
                {
                    flag = true;
                    counter.Total = value;
                    counterList.Add(counter);
                }
            }

            counter = new Counter(CounterType.PSqryJobCostTwin);

            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.10.0", printerDevice).ToString(), out value))
            {
                if (value > 0)
                {
                    flag = true;
                    counter.Total = value;
                    counterList.Add(counter);
                }
            }

            // Monochrome ==================================================
            if (!flag)
            {
                // This is reached only when none of the three job-cost readings was positive. For
                // example, job-cost readings 0, 0 and 12 add one job-cost counter and skip this
                // one, while 0, 0 and 0 add this counter if its own reading is positive.
                counter = new Counter(CounterType.GetCounterBlackCopy);

                if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.1.5.0", printerDevice).ToString(), out value))
                {
                    if (value > 0)
                    {
                        counter.Total = value;
                        counterList.Add(counter);
                    }
                }
            }

            // color ==================================================

            counter = new Counter(CounterType.FUColorTotal); // colorPageCost
            
            // Total sums the four .5.x.2 readings, each only when positive, and Color re-reads the
            // last three of them, so Mono = Total - Color comes out as the first reading. Readings
            // 1000, 200, 30 and 5 give Total 1235, Color 235 and Mono 1000.
            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.1.2", printerDevice).ToString(), out value))
            {
                if (value > 0)
                {
                    counter.Total = value;
                }
            }

            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.2.2", printerDevice).ToString(), out value))
            {
                if (value > 0)
                {
                    counter.Total += value;
                }
            }

            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.3.2", printerDevice).ToString(), out value))
            {
                if (value > 0)
                {
                    counter.Total += value;
                }
            }

            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.4.2", printerDevice).ToString(), out value))
            {
                if (value > 0)
                {
                    counter.Total += value;
                }
            }

            // These three reads repeat the OIDs already added into Total above, so each is queried
            // twice. Color is set from the first and accumulated from the other two, each only
            // when positive.
            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.2.2", printerDevice).ToString(), out value))
            {
                if (value > 0)
                {
                    counter.Color = value;
                }
            }

            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.3.2", printerDevice).ToString(), out value))
            {
                if (value > 0)
                {
                    counter.Color += value;
                }
            }

            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.4.2", printerDevice).ToString(), out value))
            {
                if (value > 0)
                {
                    counter.Color += value;
                }
            }

            // Mono is derived here, not read. If all three colour readings were skipped, Mono
            // equals Total.
            counter.Mono = counter.Total - counter.Color;

            if (counter.Total > 0)
            {
                counterList.Add(counter);
            }

            // (Other Total)

            counter = new Counter(CounterType.FUTotal);

            // FUTotal and TotalSinglesided each take a single reading from the job-cost subtree
            // with index .1 rather than .0. Each is kept only when positive.
            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.9.1", printerDevice).ToString(), out value))
            {
                if (value > 0)
                {
                   counter.Total = value;
                }
            }

            if (counter.Total > 0)
            {
                counterList.Add(counter);
            }

            // (Other Color)

            counter = new Counter(CounterType.TotalSinglesided); // FUColor

            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.10.1", printerDevice).ToString(), out value))
            {
                if (value > 0)
                {
                    counter.Total = value;
                }
            }

            if (counter.Total > 0)
            {
                counterList.Add(counter);
            }

            // copy counter ==================================================

            Counter counterDuplex = new (CounterType.DPageCost);
            // Simplex and duplex have no reads of their own. They copy whatever value holds just
            // after the third and fourth TotalPrints reads below.
            Counter counterSimplex = new (CounterType.SPageCost);

            // simplex
            counter = new Counter(CounterType.TotalPrints);
            
            // Total sums the four .5.x.1 readings, each only when positive. Color re-reads the
            // last three, and only the first of those has a positive check. Readings 800, 100, 20
            // and 10 give Total 930, Color 130 and Mono 800.
            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.1.1", printerDevice).ToString(), out value))
            {
                if (value > 0)
                {
                    counter.Total = value;
                }
            }

            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.2.1", printerDevice).ToString(), out value))
            {
                if (value > 0)
                {
                    counter.Total += value;
                }
            }

            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.3.1", printerDevice).ToString(), out value))
            {
                if (value > 0)
                {
                    counter.Total += value;
                }
            }

            // Takes value as left by the .5.3.1 read, outside the positive check. int.TryParse
            // sets it to 0 on failure, so a reading of 20 gives simplex 20, and a failed read
            // gives 0, which the Total > 0 check further down then drops.
            counterSimplex.Total = value;

            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.4.1", printerDevice).ToString(), out value))
            {
                if (value > 0)
                {
                    counter.Total += value;
                }
            }
            // Same pattern for duplex, using value as left by the .5.4.1 read.
            counterDuplex.Total = value;
            
            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.2.1", printerDevice).ToString(), out value))
            {
                if (value > 0)
                {
                    counter.Color = value;
                }
            }

            // Unlike the Total sums, these two additions have no positive check. A negative
            // reading lowers Color and therefore raises the derived Mono.
            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.3.1", printerDevice).ToString(), out value))
            {
                counter.Color += value;
            }

            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.4.1", printerDevice).ToString(), out value))
            {
                counter.Color += value;
            }

            counter.Mono = counter.Total - counter.Color;

            if (counter.Total > 0)
            {
                counterList.Add(counter);
            }

            // Simplex and duplex are appended after TotalPrints, in that order, and only when
            // positive.
            if (counterSimplex.Total > 0)
            {
                counterList.Add(counterSimplex);
            }

            if (counterDuplex.Total > 0)
            {
                counterList.Add(counterDuplex);
            }

            // job resources ==================================================

            int numberOfJobResources = 10;

            // Walks job-resource table indices 1 to 10. For each index, the .4.1.4.1.{i} entry
            // gives a type code, and the matching case decides which CounterType the .4.1.5.1.{i}
            // value at the same index is stored under. An index whose type code does not parse, or
            // matches no case, adds nothing. Two indices with the same code each add their own
            // counter.
            for (int i = 1; i <= numberOfJobResources; i++)
            {
                if (int.TryParse(SnmpHelper.GetResponse($".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.4.1.{i}", printerDevice).ToString(), out value))
                {
                    
                    // The parsed integer is turned back into its decimal string for the case
                    // labels. A reply such as "0260" still matches "260" because it was parsed
                    // first.
                    switch (value.ToString())
                    {
                        case "1":
                            counter = new Counter(CounterType.JobCopy);

                            // value is reused here, so the type code is overwritten by the counter
                            // reading. The switch has already chosen the case, so the overwrite
                            // does not change which branch runs.
                            if (int.TryParse(SnmpHelper.GetResponse($".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.{i}", printerDevice).ToString(), out value))
                            {
                                counter.Total = value;

                                if (counter.Total > 0)
                                {
                                    counterList.Add(counter);
                                }
                            }
                            break;

                        case "259":
                            counter = new Counter(CounterType.JobCopyA3);

                            if (int.TryParse(SnmpHelper.GetResponse($".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.{i}", printerDevice).ToString(), out value))
                            {
                                counter.Total = value;

                                if (counter.Total > 0)
                                {
                                    counterList.Add(counter);
                                }
                            }
                            break;

                        case "260":
                            counter = new Counter(CounterType.JobCopyA4);

                            if (int.TryParse(SnmpHelper.GetResponse($".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.{i}", printerDevice).ToString(), out value))
                            {
                                counter.Total = value;

                                if (counter.Total > 0)
                                {
                                    counterList.Add(counter);
                                }
                            }
                            break;

                        case "261":
                            counter = new Counter(CounterType.JobCopyA5);

                            if (int.TryParse(SnmpHelper.GetResponse($".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.{i}", printerDevice).ToString(), out value))
                            {
                                counter.Total = value;

                                if (counter.Total > 0)
                                {
                                    counterList.Add(counter);
                                }
                            }
                            break;

                        case "516":
                            counter = new Counter(CounterType.JobPrintColor);

                            if (int.TryParse(SnmpHelper.GetResponse($".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.{i}", printerDevice).ToString(), out value))
                            {
                                counter.Total = value;

                                if (counter.Total > 0)
                                {
                                    counterList.Add(counter);
                                }
                            }
                            break;

                        case "517":
                            counter = new Counter(CounterType.JobPrintMono);

                            if (int.TryParse(SnmpHelper.GetResponse($".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.{i}", printerDevice).ToString(), out value))
                            {
                                counter.Total = value;

                                if (counter.Total > 0)
                                {
                                    counterList.Add(counter);
                                }
                            }
                            break;

                        // Unlike the job and print cases, the two finisher count cases below
                        // accumulate with += into a freshly created counter. They are still added
                        // only when the result is above zero.
                        case "1541": // Finisher Paper Count: This counter increments according to the total number of sheets output by the finisher.
                            counter = new Counter(CounterType.JobInk);

                            if (int.TryParse(SnmpHelper.GetResponse($".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.{i}", printerDevice).ToString(), out value))
                            {
                                counter.Total += value;

                                if (counter.Total > 0)
                                {
                                    counterList.Add(counter);
                                }
                            }
                            break;

                        case "1540": // Finisher Sheet Count: This counter increments according to the total number of sheets output by the finisher.
                            counter = new Counter(CounterType.JobDistributed);

                            if (int.TryParse(SnmpHelper.GetResponse($".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.{i}", printerDevice).ToString(), out value))
                            {
                                counter.Total += value;

                                if (counter.Total > 0)
                                {
                                    counterList.Add(counter);
                                }
                            }
                            break;

                        // Bind, staple, punch and fold each follow the same single-read pattern.
                        // Each is stored under its own CounterType only when its reading is
                        // positive.
                        case "1551": // Finisher Bind Count: This counter increments according to the total number of sheets Bind by the finisher
                            counter = new Counter(CounterType.JobBind);

                            if (int.TryParse(SnmpHelper.GetResponse($".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.{i}", printerDevice).ToString(), out value))
                            {
                                counter.Total = value;

                                if (counter.Total > 0)
                                {
                                    counterList.Add(counter);
                                }
                            }
                            break;

                        case "1547": // Finisher Staple Count: This counter increments according to the total number of sheets punched by the finisher.
                            counter = new Counter(CounterType.JobStaple);

                            if (int.TryParse(SnmpHelper.GetResponse($".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.{i}", printerDevice).ToString(), out value))
                            {
                                counter.Total = value;

                                if (counter.Total > 0)
                                {
                                    counterList.Add(counter);
                                }
                            }
                            break;

                        case "1559": // Finisher Punch Count: This counter increments according to the total number of sheets punched by the finisher
                            counter = new Counter(CounterType.JobPunch);

                            if (int.TryParse(SnmpHelper.GetResponse($".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.{i}", printerDevice).ToString(), out value))
                            {
                                counter.Total = value;

                                if (counter.Total > 0)
                                {
                                    counterList.Add(counter);
                                }
                            }
                            break;

                        case "1553":  // Finisher Folding Count: This counter increments according to the total number of sheets that were folded at the fold station of a Finisher
                            counter = new Counter(CounterType.JobFold);
                            if (int.TryParse(SnmpHelper.GetResponse($".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.{i}", printerDevice).ToString(), out value))
                            {
                                counter.Total = value;

                                if (counter.Total > 0)
                                {
                                    counterList.Add(counter);
                                }
                            }
                            break;
                    }
                }
            }

            // === === === === === === === === === === === === === === === === === === === === === === === === === === === === === === === 

            printerDevice.CountersList = counterList;

            // (Fullcolor Sheets = Duplex + Simplex)

            counter = new Counter(CounterType.FUAllSheet); // FUAllSheetsTotal

            // By this point printerDevice.CountersList already holds the list built above. The
            // remaining counters go through Statistic.AddCounter and have no Total check here, so
            // they are passed on even when zero. FUAllSheet adds its two readings: mono 400 and
            // colour 150 give Total 550.
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.1.2", printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.2.2", printerDevice);
            counter.Total = counter.Color + counter.Mono;
            Statistic.AddCounter(printerDevice, counter);

            // (Multi & Full color Sheets = Duplex + Simplex)

            counter = new Counter(CounterType.AllSheet); // AllSheetsTotal

            // AllSheet uses the same pattern with the .7.x.1 entries instead of .7.x.2.
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.1.1", printerDevice) ;
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.2.1", printerDevice);
            counter.Total = counter.Color + counter.Mono;
            Statistic.AddCounter(printerDevice, counter);

            // (Scan Total)

            counter = new Counter(CounterType.TotalPagesScan);
            // TotalPagesScan is a single Int32 reading with no Mono or Color split.
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.6.1", printerDevice);
            Statistic.AddCounter(printerDevice, counter);
        }
    }
}
