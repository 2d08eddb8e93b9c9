/*
 * Reads Lexmark counter values out of device web-page HTML and merges them into a shared counter
 * list, on top of the counter and supply loading inherited from LexmarkStatistics. GetWhere finds
 * the value cell that follows a section heading and a row label and returns its text with spaces
 * removed, or an empty string on failure. GetCounterInHtmlWhere turns that text into an integer
 * and either adds it to an existing entry of the same CounterType or appends a new entry. Both
 * helpers are static, so callers pass the HTML, the list and the device in each call.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using FensaTra.SDK.Setup;
using System;
using System.Collections.Generic;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels.Engines
{
    public class LexmarkDefaultModel : LexmarkStatistics
    {
        /// <summary>
        /// Stores the device in the inherited _printerDevice field first, because the debug line
        /// reads Model and IpAddressResolved through that field.
        /// </summary>
        public LexmarkDefaultModel(PrinterDevice printerDevice)
        {
            this._printerDevice = printerDevice;
            AgentSDK.Log.Debug("Engine: Lexmark 1 requested from printer => " + _printerDevice.Model + " with ip => " + _printerDevice.IpAddressResolved);

        }

        public override void LoadCountersList()
        {
            base.LoadCountersList();
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
        }

        /// <summary>
        /// Only html is lowercased, so subtitle and counter must already be lowercase to match. It
        /// finds subtitle, then searches from there for counter followed by the end of its label
        /// cell and the start of the next cell, and returns the text up to the next "&lt;/p" with
        /// spaces removed. Example:
        /// "&lt;td&gt;&lt;p&gt;total&lt;/p&gt;&lt;/td&gt;&lt;td&gt;&lt;p&gt;1 234&lt;/p&gt;" with
        /// counter "total" gives "1234". A missing subtitle makes IndexOf receive -1 and throw,
        /// which returns string.Empty.
        /// </summary>
        public static string GetWhere(string html, string subtitle, string counter)
        {
            try
            {
                int pIndex = html.ToLower().IndexOf(subtitle);
                string searchCounter = counter + "</p></td><td><p>";
                pIndex = html.ToLower().IndexOf(searchCounter, pIndex);
                // The value must fit in a fixed 64-character window after its cell opens. Fewer
                // characters left, or no "</p" inside the window, throws and gives string.Empty.
                string result = html.ToLower().Substring(pIndex + searchCounter.Length, 64);
                return result.Remove(result.IndexOf("</p")).Replace(" ", string.Empty);
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Merges one parsed value into countersList. The first entry of the same type gets value
        /// added to Mono if isMono, to Color if isColor, and to Total once per flag set, or once if
        /// neither flag is set. Example: both flags set and text "40" add 40 to Mono, 40 to Color
        /// and 80 to Total. With no such entry, a new Counter is built the same way. An empty
        /// GetWhere result changes nothing.
        /// </summary>
        public static void GetCounterInHtmlWhere(string html, string subtitle, string counter, CounterType type, bool isColor, bool isMono, List<Counter> countersList, PrinterDevice printerDevice)
        {
            string s = GetWhere(html, subtitle, counter);

            if (!string.IsNullOrEmpty(s))
            {
                try
                {
                    Counter currentCounter = null;
                    int value = Convert.ToInt32(s);

                    for (int i = 0; i < countersList.Count; i++)
                    {
                        if (countersList[i].Type == type)
                        {
                            currentCounter = countersList[i];

                            if (isMono)
                                currentCounter.Mono += value;

                            if (isColor)
                                currentCounter.Color += value;

                            if (!(isColor || isMono))
                            {
                                currentCounter.Total += value;
                            }
                            else
                            {
                                // Total grows by the same amount that was added to Mono and Color.
                                currentCounter.Total += (isMono ? value : 0) + (isColor ? value : 0);
                            }

                            // Only the first matching entry is updated, even when value is zero,
                            // and the new-entry path below is skipped.
                            return;
                        }
                    }

                    currentCounter = new Counter(type);

                    if (isMono)
                        currentCounter.Mono = value;

                    if (isColor)
                        currentCounter.Color = value;

                    if (!(isColor || isMono))
                    {
                        currentCounter.Total = value;
                    }
                    else
                    {
                        // Sums Mono and Color as they are after the assignments above, including
                        // whatever the Counter constructor left in a field whose flag was not set.
                        currentCounter.Total = currentCounter.Mono + currentCounter.Color;
                    }

                    // A zero or negative reading creates no entry, whereas the update path above
                    // applies it to an existing one.
                    if (currentCounter.Total > 0)
                        countersList.Add(currentCounter);
                }
                catch (Exception ex)
                {
                    // Reached when Convert.ToInt32 gets text that is not a plain integer or is out
                    // of range. The list is unchanged, since parsing happens before any change.
                    Statistic.ShowErrorMessage($"Failed to get counter {type} for {printerDevice.Identify()}", $"Exception: {ex}");
                }
            }
        }



    }
}
