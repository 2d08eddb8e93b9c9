/*
 * Turns the JSON text returned by HPJsonHelper into counters for one HP device and hands each to
 * Statistic.AddCounter. The name of each top-level entry picks the counter type by substring
 * match, and the kind of its value decides how Mono, Color and Total are filled. The constructor
 * only stores the device and logs. Reading the page, parsing it and adding the counters all happen
 * inside LoadCountersList, so nothing is added until it is called.
 */
using System;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.HPWebParser;
using Newtonsoft.Json.Linq;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines
{
    /// <summary>
    /// Counters of the HP devices with the newer (Dune) firmware, read from the lifetime counters
    /// of their device-management web API (HPJsonHelper.GetLifetimeCounters). Each top-level entry
    /// for print, copy, fax and scan, and the overall total, becomes one counter; an entry is
    /// either a number or an object whose "mono…", "color…" and "total…" numbers are used.
    /// A page that cannot be read adds nothing.
    /// </summary>
    public class DuneEngine : HPStatistics
    {
        public DuneEngine(PrinterDevice printerDevice)
        {
            // The device is only stored here; no request is made until LoadCountersList runs.
            this.printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug("Engine: HP 14 requested from printer => " + this.printerDevice.Model + " with ip => " + this.printerDevice.IpAddressResolved);
        }

        public override void LoadCountersList()
        {
            JObject lifetime;
            try
            {
                // Two kinds of failure end in the catch below: a failed read inside
                // GetLifetimeCounters, and text that JObject.Parse rejects, such as malformed JSON
                // or a top-level array.
                lifetime = JObject.Parse(new HPJsonHelper(printerDevice).GetLifetimeCounters());
            }
            catch (Exception ex)
            {
                ShowErrorMessage($"Failed to read lifetime counters for {printerDevice.Identify()}", $"Exception: {ex}");
                // Returns before any AddCounter call, so a failed read adds no counters at all,
                // not even some of them.
                return;
            }

            // Only the top-level properties are walked; an object value is read one level deep
            // below and becomes one counter, not several.
            foreach (JProperty entry in lifetime.Properties())
            {
                // The tests run in order and the first match wins. For example, "totalPrint"
                // lowers to "totalprint", which contains "print", so it becomes PrintImpressions,
                // not TotalImpressions. A name matching none of the words, such as "duplex", is
                // skipped.
                string name = entry.Name.ToLower();
                CounterType type;
                if (name.Contains("print"))
                    type = CounterType.PrintImpressions;
                else if (name.Contains("copy"))
                    type = CounterType.CopyImpressions;
                else if (name.Contains("fax"))
                    type = CounterType.FaxImpressions;
                else if (name.Contains("scan"))
                    type = CounterType.ScanImages;
                else if (name.Contains("total"))
                    type = CounterType.TotalImpressions;
                else
                    continue;

                Counter counter = new Counter(type);
                // A bare number is taken as all mono, so Total and Mono get the same value. A
                // float value is converted to int.
                if (entry.Value.Type == JTokenType.Integer || entry.Value.Type == JTokenType.Float)
                {
                    counter.Total = counter.Mono = entry.Value.Value<int>();
                }
                else if (entry.Value is JObject values)
                {
                    foreach (JProperty value in values.Properties())
                    {
                        // String, boolean, null and nested values inside the object are ignored,
                        // so they add nothing to mono or colour.
                        if (value.Value.Type != JTokenType.Integer && value.Value.Type != JTokenType.Float)
                            continue;

                        string key = value.Name.ToLower();
                        // Keys are matched by prefix and summed. For example, "monoA4" 30 and
                        // "monoLetter" 10 give Mono 40. A "total…" key is not summed: each one
                        // overwrites the last.
                        if (key.StartsWith("mono"))
                            counter.Mono += value.Value.Value<int>();
                        else if (key.StartsWith("color") || key.StartsWith("colour"))
                            counter.Color += value.Value.Value<int>();
                        else if (key.StartsWith("total"))
                            counter.Total = value.Value.Value<int>();
                    }
                    // Applies when no positive "total…" key was found. For example, Mono 40 and
                    // Color 25 give Total 65.
                    if (counter.Total <= 0)
                        counter.Total = counter.Mono + counter.Color;
                }
                else
                {
                    // An array, string, null or boolean value skips the whole entry, and no
                    // counter is added for it.
                    continue;
                }

                // AddCounter is called once for each recognised entry, so two entries of the same
                // type (say "printA" and "printB") are added as two separate counters.
                Statistic.AddCounter(printerDevice, counter);
            }
        }
    }
}
