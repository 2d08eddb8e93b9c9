/*
 * Turns two Lexmark counter pages, one for mono and an optional one for color, into a list of
 * Counter objects. For each of a fixed sequence of counter types, an HtmlParser runs over each
 * page and returns the value to the right of one or two row labels, and any match is added into
 * Mono or Color. Total is Mono + Color when a color page is given and Mono alone otherwise. A
 * counter joins the list only when that Total is positive. Each type is handled in its own try
 * block, so a failure loses that type only.
 */
using System.Collections.Generic;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.Events.HtmlHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels.LexmarkWebParser
{
    /// <summary>
    /// Has no fields; each ParseCounters call works only on its two arguments and on a list it
    /// creates.
    /// </summary>
    public class CountersWebParser
    {
        /// <summary>
        /// The mono text is always parsed; the color text is parsed only when it is not
        /// string.Empty. The result is a new list ordered like the blocks below, with at most one
        /// entry per CounterType. It is empty when no block reaches a positive Total. Example: if
        /// label a0 yields 1200 on the mono page and 300 on the color page, Print_All gets 1200
        /// added to Mono and 300 to Color, and Total becomes Mono + Color, 1500 for a counter
        /// starting at zero.
        /// </summary>
        public List<Counter> ParseCounters(string specificCountersMono, string specificCountersColor)
        {
            // Only the blocks below add to this list, and each adds its own counter at most once.
            List<Counter> countersList = new List<Counter>();

            // Each block follows one pattern: build the counter, read the mono page, read the
            // color page if present, set Total, then keep the counter if positive. Any exception
            // inside the block, for example from the parser, goes to its empty catch, so that type
            // is left out and the next block still runs.
            try
            {
                // Print_All is filled from the row labelled a0.
                Counter counter_Total = new Counter(CounterType.Print_All);

                // Every lookup in this method gets its own HtmlParser instance, even a second
                // lookup on the same page.
                HtmlParser Lexfoo = new HtmlParser(specificCountersMono);

                // ValueBuffer is read only when GetAllValuesAtRigthOf returns true, so a missing
                // a0 row leaves Mono as constructed.
                if (Lexfoo.GetAllValuesAtRigthOf("a0"))
                {
                    // The += matters in the blocks that read two labels into one field, such as
                    // the CIO and DL envelope blocks further down.
                    counter_Total.Mono += Lexfoo.ValueBuffer;
                }

                // A value comparison with string.Empty, so only an empty string skips the color
                // page. Any other text, including whitespace or null, is handed to a new parser.
                if (specificCountersColor != string.Empty)
                {
                    // Lexfoo now points to a parser over the color text; the mono parser is no
                    // longer used in this block.
                    Lexfoo = new HtmlParser(specificCountersColor);

                    // The same label a0 is looked up on the color page, so both pages must use the
                    // same row labels for their values to pair up.
                    if (Lexfoo.GetAllValuesAtRigthOf("a0"))
                    {
                        // A match on the color page adds to Color only, never to Mono.
                        counter_Total.Color += Lexfoo.ValueBuffer;
                    }

                    // With a color page, Total is set again from both fields rather than added to,
                    // so here it always equals Mono + Color.
                    counter_Total.Total = counter_Total.Mono + counter_Total.Color;
                }
                else
                {
                    // Without a color page, Color is never touched and Total follows Mono alone.
                    counter_Total.Total = counter_Total.Mono;
                }

                // A Total of zero or less keeps this type out of the list, so callers see only
                // counters with a positive Total.
                if (counter_Total.Total > 0)
                    countersList.Add(counter_Total);
            }
            catch
            {
            }

            // Total_Impressions uses label a1. Its counter and parsers are new, so nothing carries
            // over from the Print_All block.
            try
            {
                Counter counter_Total = new Counter(CounterType.Total_Impressions);

                HtmlParser Lexfoo = new HtmlParser(specificCountersMono);

                if (Lexfoo.GetAllValuesAtRigthOf("a1"))
                {
                    counter_Total.Mono += Lexfoo.ValueBuffer;
                }

                // The a1 color lookup runs on a parser over the color text only, so Mono and Color
                // always come from separate pages.
                if (specificCountersColor != string.Empty)
                {
                    Lexfoo = new HtmlParser(specificCountersColor);

                    if (Lexfoo.GetAllValuesAtRigthOf("a1"))
                    {
                        counter_Total.Color += Lexfoo.ValueBuffer;
                    }

                    counter_Total.Total = counter_Total.Mono + counter_Total.Color;
                }
                else
                {
                    counter_Total.Total = counter_Total.Mono;
                }

                if (counter_Total.Total > 0)
                    countersList.Add(counter_Total);
            }
            catch
            {
            }

            // Print_All2 uses label a2 and is added after Print_All and Total_Impressions when
            // positive.
            try
            {
                Counter counter_Total = new Counter(CounterType.Print_All2);

                HtmlParser Lexfoo = new HtmlParser(specificCountersMono);

                if (Lexfoo.GetAllValuesAtRigthOf("a2"))
                {
                    counter_Total.Mono += Lexfoo.ValueBuffer;
                }

                if (specificCountersColor != string.Empty)
                {
                    Lexfoo = new HtmlParser(specificCountersColor);

                    if (Lexfoo.GetAllValuesAtRigthOf("a2"))
                    {
                        counter_Total.Color += Lexfoo.ValueBuffer;
                    }

                    counter_Total.Total = counter_Total.Mono + counter_Total.Color;
                }
                else
                {
                    counter_Total.Total = counter_Total.Mono;
                }

                if (counter_Total.Total > 0)
                    countersList.Add(counter_Total);
            }
            catch
            {
            }

            // Copy_All uses label a3; it is still independent of the print blocks above, since
            // each block catches its own exceptions.
            try
            {
                Counter counter_Total = new Counter(CounterType.Copy_All);

                HtmlParser Lexfoo = new HtmlParser(specificCountersMono);

                if (Lexfoo.GetAllValuesAtRigthOf("a3"))
                {
                    counter_Total.Mono += Lexfoo.ValueBuffer;
                }

                if (specificCountersColor != string.Empty)
                {
                    Lexfoo = new HtmlParser(specificCountersColor);

                    if (Lexfoo.GetAllValuesAtRigthOf("a3"))
                    {
                        counter_Total.Color += Lexfoo.ValueBuffer;
                    }

                    counter_Total.Total = counter_Total.Mono + counter_Total.Color;
                }
                else
                {
                    counter_Total.Total = counter_Total.Mono;
                }

                if (counter_Total.Total > 0)
                    countersList.Add(counter_Total);
            }
            catch
            {
            }

            // Copy_All2 uses label a4.
            try
            {
                Counter counter_Total = new Counter(CounterType.Copy_All2);

                HtmlParser Lexfoo = new HtmlParser(specificCountersMono);

                if (Lexfoo.GetAllValuesAtRigthOf("a4"))
                {
                    counter_Total.Mono += Lexfoo.ValueBuffer;
                }

                if (specificCountersColor != string.Empty)
                {
                    Lexfoo = new HtmlParser(specificCountersColor);

                    if (Lexfoo.GetAllValuesAtRigthOf("a4"))
                    {
                        counter_Total.Color += Lexfoo.ValueBuffer;
                    }

                    counter_Total.Total = counter_Total.Mono + counter_Total.Color;
                }
                else
                {
                    counter_Total.Total = counter_Total.Mono;
                }

                if (counter_Total.Total > 0)
                    countersList.Add(counter_Total);
            }
            catch
            {
            }

            // Scan_All uses label a5, the last of the a-series labels.
            try
            {
                Counter counter_Total = new Counter(CounterType.Scan_All);

                HtmlParser Lexfoo = new HtmlParser(specificCountersMono);

                if (Lexfoo.GetAllValuesAtRigthOf("a5"))
                {
                    counter_Total.Mono += Lexfoo.ValueBuffer;
                }

                if (specificCountersColor != string.Empty)
                {
                    Lexfoo = new HtmlParser(specificCountersColor);

                    if (Lexfoo.GetAllValuesAtRigthOf("a5"))
                    {
                        counter_Total.Color += Lexfoo.ValueBuffer;
                    }

                    counter_Total.Total = counter_Total.Mono + counter_Total.Color;
                }
                else
                {
                    counter_Total.Total = counter_Total.Mono;
                }

                if (counter_Total.Total > 0)
                    countersList.Add(counter_Total);
            }
            catch
            {
            }

            // Impressions_CIO adds two rows per page into the same field: "cio 2" and "cio" on the
            // mono page, "cio2" and "cio" on the color page. Example: mono rows holding 10 and 5
            // add 15 to Mono.
            try
            {
                Counter counter_Total = new Counter(CounterType.Impressions_CIO);

                HtmlParser Lexfoo = new HtmlParser(specificCountersMono);

                if (Lexfoo.GetAllValuesAtRigthOf("cio 2"))
                {
                    counter_Total.Mono += Lexfoo.ValueBuffer;
                }

                // A second parser over the same mono text carries out the "cio" lookup, separate
                // from the "cio 2" one.
                Lexfoo = new HtmlParser(specificCountersMono);

                if (Lexfoo.GetAllValuesAtRigthOf("cio"))
                {
                    counter_Total.Mono += Lexfoo.ValueBuffer;
                }

                if (specificCountersColor != string.Empty)
                {
                    Lexfoo = new HtmlParser(specificCountersColor);

                    // On the color page the first CIO label is "cio2", with no space, unlike the
                    // mono-page label.
                    if (Lexfoo.GetAllValuesAtRigthOf("cio2"))
                    {
                        counter_Total.Color += Lexfoo.ValueBuffer;
                    }

                    Lexfoo = new HtmlParser(specificCountersColor);

                    if (Lexfoo.GetAllValuesAtRigthOf("cio"))
                    {
                        counter_Total.Color += Lexfoo.ValueBuffer;
                    }

                    // Total comes from the summed fields, so here all four CIO lookups feed it
                    // when a color page is given.
                    counter_Total.Total = counter_Total.Mono + counter_Total.Color;
                }
                else
                {
                    counter_Total.Total = counter_Total.Mono;
                }

                if (counter_Total.Total > 0)
                    countersList.Add(counter_Total);
            }
            catch
            {
            }

            // Impressions_Executive uses the row labelled "executivo" on both pages.
            try
            {
                Counter counter_Total = new Counter(CounterType.Impressions_Executive);

                HtmlParser Lexfoo = new HtmlParser(specificCountersMono);

                if (Lexfoo.GetAllValuesAtRigthOf("executivo"))
                {
                    counter_Total.Mono += Lexfoo.ValueBuffer;
                }

                if (specificCountersColor != string.Empty)
                {
                    Lexfoo = new HtmlParser(specificCountersColor);

                    if (Lexfoo.GetAllValuesAtRigthOf("executivo"))
                    {
                        counter_Total.Color += Lexfoo.ValueBuffer;
                    }

                    counter_Total.Total = counter_Total.Mono + counter_Total.Color;
                }
                else
                {
                    counter_Total.Total = counter_Total.Mono;
                }

                if (counter_Total.Total > 0)
                    countersList.Add(counter_Total);
            }
            catch
            {
            }

            // Impressions_Letter uses the label "carta".
            try
            {
                Counter counter_Total = new Counter(CounterType.Impressions_Letter);

                HtmlParser Lexfoo = new HtmlParser(specificCountersMono);

                if (Lexfoo.GetAllValuesAtRigthOf("carta"))
                {
                    counter_Total.Mono += Lexfoo.ValueBuffer;
                }

                if (specificCountersColor != string.Empty)
                {
                    Lexfoo = new HtmlParser(specificCountersColor);

                    if (Lexfoo.GetAllValuesAtRigthOf("carta"))
                    {
                        counter_Total.Color += Lexfoo.ValueBuffer;
                    }

                    counter_Total.Total = counter_Total.Mono + counter_Total.Color;
                }
                else
                {
                    counter_Total.Total = counter_Total.Mono;
                }

                if (counter_Total.Total > 0)
                    countersList.Add(counter_Total);
            }
            catch
            {
            }

            // Impressions_Universal uses the label "universal".
            try
            {
                Counter counter_Total = new Counter(CounterType.Impressions_Universal);

                HtmlParser Lexfoo = new HtmlParser(specificCountersMono);

                if (Lexfoo.GetAllValuesAtRigthOf("universal"))
                {
                    counter_Total.Mono += Lexfoo.ValueBuffer;
                }

                if (specificCountersColor != string.Empty)
                {
                    Lexfoo = new HtmlParser(specificCountersColor);

                    if (Lexfoo.GetAllValuesAtRigthOf("universal"))
                    {
                        counter_Total.Color += Lexfoo.ValueBuffer;
                    }

                    counter_Total.Total = counter_Total.Mono + counter_Total.Color;
                }
                else
                {
                    counter_Total.Total = counter_Total.Mono;
                }

                if (counter_Total.Total > 0)
                    countersList.Add(counter_Total);
            }
            catch
            {
            }

            // Impressions_DLEnvelope adds the "dl" and "envelope" rows together on each page.
            // Example: mono values 7 and 3 add 10 to Mono.
            try
            {
                Counter counter_Total = new Counter(CounterType.Impressions_DLEnvelope);

                HtmlParser Lexfoo = new HtmlParser(specificCountersMono);

                if (Lexfoo.GetAllValuesAtRigthOf("dl"))
                {
                    counter_Total.Mono += Lexfoo.ValueBuffer;
                }

                // A separate parser over the mono text carries out the "envelope" lookup, as in
                // the CIO block.
                Lexfoo = new HtmlParser(specificCountersMono);

                if (Lexfoo.GetAllValuesAtRigthOf("envelope"))
                {
                    counter_Total.Mono += Lexfoo.ValueBuffer;
                }

                if (specificCountersColor != string.Empty)
                {
                    Lexfoo = new HtmlParser(specificCountersColor);

                    if (Lexfoo.GetAllValuesAtRigthOf("dl"))
                    {
                        counter_Total.Color += Lexfoo.ValueBuffer;
                    }

                    Lexfoo = new HtmlParser(specificCountersColor);

                    if (Lexfoo.GetAllValuesAtRigthOf("envelope"))
                    {
                        counter_Total.Color += Lexfoo.ValueBuffer;
                    }

                    // With a color page, Total here covers all four lookups: dl and envelope on
                    // both pages.
                    counter_Total.Total = counter_Total.Mono + counter_Total.Color;
                }
                else
                {
                    counter_Total.Total = counter_Total.Mono;
                }

                if (counter_Total.Total > 0)
                    countersList.Add(counter_Total);
            }
            catch
            {
            }

            // Impressions_Bookoriginal uses the label "bookoriginal".
            try
            {
                Counter counter_Total = new Counter(CounterType.Impressions_Bookoriginal);

                HtmlParser Lexfoo = new HtmlParser(specificCountersMono);

                if (Lexfoo.GetAllValuesAtRigthOf("bookoriginal"))
                {
                    counter_Total.Mono += Lexfoo.ValueBuffer;
                }

                if (specificCountersColor != string.Empty)
                {
                    Lexfoo = new HtmlParser(specificCountersColor);

                    if (Lexfoo.GetAllValuesAtRigthOf("bookoriginal"))
                    {
                        counter_Total.Color += Lexfoo.ValueBuffer;
                    }

                    counter_Total.Total = counter_Total.Mono + counter_Total.Color;
                }
                else
                {
                    counter_Total.Total = counter_Total.Mono;
                }

                if (counter_Total.Total > 0)
                    countersList.Add(counter_Total);
            }
            catch
            {
            }

            // Impressions_Hagaki uses the label "hagaki".
            try
            {
                Counter counter_Total = new Counter(CounterType.Impressions_Hagaki);

                HtmlParser Lexfoo = new HtmlParser(specificCountersMono);

                if (Lexfoo.GetAllValuesAtRigthOf("hagaki"))
                {
                    counter_Total.Mono += Lexfoo.ValueBuffer;
                }

                if (specificCountersColor != string.Empty)
                {
                    Lexfoo = new HtmlParser(specificCountersColor);

                    if (Lexfoo.GetAllValuesAtRigthOf("hagaki"))
                    {
                        counter_Total.Color += Lexfoo.ValueBuffer;
                    }

                    counter_Total.Total = counter_Total.Mono + counter_Total.Color;
                }
                else
                {
                    counter_Total.Total = counter_Total.Mono;
                }

                if (counter_Total.Total > 0)
                    countersList.Add(counter_Total);
            }
            catch
            {
            }

            // Impressions_Custom uses the label "custom".
            try
            {
                Counter counter_Total = new Counter(CounterType.Impressions_Custom);

                HtmlParser Lexfoo = new HtmlParser(specificCountersMono);

                if (Lexfoo.GetAllValuesAtRigthOf("custom"))
                {
                    counter_Total.Mono += Lexfoo.ValueBuffer;
                }

                if (specificCountersColor != string.Empty)
                {
                    Lexfoo = new HtmlParser(specificCountersColor);

                    if (Lexfoo.GetAllValuesAtRigthOf("custom"))
                    {
                        counter_Total.Color += Lexfoo.ValueBuffer;
                    }

                    counter_Total.Total = counter_Total.Mono + counter_Total.Color;
                }
                else
                {
                    counter_Total.Total = counter_Total.Mono;
                }

                if (counter_Total.Total > 0)
                    countersList.Add(counter_Total);
            }
            catch
            {
            }

            // Impressions_7x17 is filled from the row labelled "11x17". The label, not the enum
            // name, decides which row is read.
            try
            {
                Counter counter_Total = new Counter(CounterType.Impressions_7x17);

                HtmlParser Lexfoo = new HtmlParser(specificCountersMono);

                if (Lexfoo.GetAllValuesAtRigthOf("11x17"))
                {
                    counter_Total.Mono += Lexfoo.ValueBuffer;
                }

                if (specificCountersColor != string.Empty)
                {
                    Lexfoo = new HtmlParser(specificCountersColor);

                    if (Lexfoo.GetAllValuesAtRigthOf("11x17"))
                    {
                        counter_Total.Color += Lexfoo.ValueBuffer;
                    }

                    counter_Total.Total = counter_Total.Mono + counter_Total.Color;
                }
                else
                {
                    counter_Total.Total = counter_Total.Mono;
                }

                if (counter_Total.Total > 0)
                    countersList.Add(counter_Total);
            }
            catch
            {
            }

            // The six stapling counters at the end read labels b0 to b5 in order. This first one,
            // Stapling_2_Holes, reads b0.
            try
            {
                Counter counter_Total = new Counter(CounterType.Impressions_Stapling_2_Holes);

                HtmlParser Lexfoo = new HtmlParser(specificCountersMono);

                if (Lexfoo.GetAllValuesAtRigthOf("b0"))
                {
                    counter_Total.Mono += Lexfoo.ValueBuffer;
                }

                if (specificCountersColor != string.Empty)
                {
                    Lexfoo = new HtmlParser(specificCountersColor);

                    if (Lexfoo.GetAllValuesAtRigthOf("b0"))
                    {
                        counter_Total.Color += Lexfoo.ValueBuffer;
                    }

                    counter_Total.Total = counter_Total.Mono + counter_Total.Color;
                }
                else
                {
                    counter_Total.Total = counter_Total.Mono;
                }

                if (counter_Total.Total > 0)
                    countersList.Add(counter_Total);
            }
            catch
            {
            }

            // Stapling_2_Holes_UL reads b1.
            try
            {
                Counter counter_Total = new Counter(CounterType.Impressions_Stapling_2_Holes_UL);

                HtmlParser Lexfoo = new HtmlParser(specificCountersMono);

                if (Lexfoo.GetAllValuesAtRigthOf("b1"))
                {
                    counter_Total.Mono += Lexfoo.ValueBuffer;
                }

                if (specificCountersColor != string.Empty)
                {
                    Lexfoo = new HtmlParser(specificCountersColor);

                    if (Lexfoo.GetAllValuesAtRigthOf("b1"))
                    {
                        counter_Total.Color += Lexfoo.ValueBuffer;
                    }

                    counter_Total.Total = counter_Total.Mono + counter_Total.Color;
                }
                else
                {
                    counter_Total.Total = counter_Total.Mono;
                }

                if (counter_Total.Total > 0)
                    countersList.Add(counter_Total);
            }
            catch
            {
            }

            // Stapling_Brochure reads b2.
            try
            {
                Counter counter_Total = new Counter(CounterType.Impressions_Stapling_Brochure);

                HtmlParser Lexfoo = new HtmlParser(specificCountersMono);

                if (Lexfoo.GetAllValuesAtRigthOf("b2"))
                {
                    counter_Total.Mono += Lexfoo.ValueBuffer;
                }

                if (specificCountersColor != string.Empty)
                {
                    Lexfoo = new HtmlParser(specificCountersColor);

                    if (Lexfoo.GetAllValuesAtRigthOf("b2"))
                    {
                        counter_Total.Color += Lexfoo.ValueBuffer;
                    }

                    counter_Total.Total = counter_Total.Mono + counter_Total.Color;
                }
                else
                {
                    counter_Total.Total = counter_Total.Mono;
                }

                if (counter_Total.Total > 0)
                    countersList.Add(counter_Total);
            }
            catch
            {
            }

            // Stapling_Brochure_UL reads b3.
            try
            {
                Counter counter_Total = new Counter(CounterType.Impressions_Stapling_Brochure_UL);

                HtmlParser Lexfoo = new HtmlParser(specificCountersMono);

                if (Lexfoo.GetAllValuesAtRigthOf("b3"))
                {
                    counter_Total.Mono += Lexfoo.ValueBuffer;
                }

                if (specificCountersColor != string.Empty)
                {
                    Lexfoo = new HtmlParser(specificCountersColor);

                    if (Lexfoo.GetAllValuesAtRigthOf("b3"))
                    {
                        counter_Total.Color += Lexfoo.ValueBuffer;
                    }

                    counter_Total.Total = counter_Total.Mono + counter_Total.Color;
                }
                else
                {
                    counter_Total.Total = counter_Total.Mono;
                }

                if (counter_Total.Total > 0)
                    countersList.Add(counter_Total);
            }
            catch
            {
            }

            // Stapling_Stacker reads b4.
            try
            {
                Counter counter_Total = new Counter(CounterType.Impressions_Stapling_Stacker);

                HtmlParser Lexfoo = new HtmlParser(specificCountersMono);

                if (Lexfoo.GetAllValuesAtRigthOf("b4"))
                {
                    counter_Total.Mono += Lexfoo.ValueBuffer;
                }

                if (specificCountersColor != string.Empty)
                {
                    Lexfoo = new HtmlParser(specificCountersColor);

                    if (Lexfoo.GetAllValuesAtRigthOf("b4"))
                    {
                        counter_Total.Color += Lexfoo.ValueBuffer;
                    }

                    counter_Total.Total = counter_Total.Mono + counter_Total.Color;
                }
                else
                {
                    counter_Total.Total = counter_Total.Mono;
                }

                if (counter_Total.Total > 0)
                    countersList.Add(counter_Total);
            }
            catch
            {
            }

            // Stapling_Stacker_UL reads b5, the last label searched.
            try
            {
                Counter counter_Total = new Counter(CounterType.Impressions_Stapling_Stacker_UL);

                HtmlParser Lexfoo = new HtmlParser(specificCountersMono);

                if (Lexfoo.GetAllValuesAtRigthOf("b5"))
                {
                    counter_Total.Mono += Lexfoo.ValueBuffer;
                }

                if (specificCountersColor != string.Empty)
                {
                    Lexfoo = new HtmlParser(specificCountersColor);

                    if (Lexfoo.GetAllValuesAtRigthOf("b5"))
                    {
                        counter_Total.Color += Lexfoo.ValueBuffer;
                    }

                    counter_Total.Total = counter_Total.Mono + counter_Total.Color;
                }
                else
                {
                    counter_Total.Total = counter_Total.Mono;
                }

                if (counter_Total.Total > 0)
                    countersList.Add(counter_Total);
            }
            catch
            {
            }

            // Returned even if every block failed, so the caller gets an empty list instead of an
            // exception and a parse failure here is not reported.
            return countersList;
        }
    }
}
