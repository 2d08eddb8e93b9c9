/*
 * Reads uptime over SNMP and page-size, print, copy and scan counts from a device statistics HTML
 * page, and adjusts one maintenance kit supply from the same page. Both loads share a static
 * HtmlHelper cached together with the URL it was downloaded from. The page is downloaded again
 * only when there is no cached page, its content is empty, or the URL differs. LoadCountersList
 * clears the cache when it finishes, so a supply load that follows downloads again, while a
 * counter load that follows a supply load for the same address reuses the page.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.Events.HtmlHelpers;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System;
using System.Collections.Generic;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.ToshibaModels
{
    public class ToshibaeStudio500s : ToshibaStatistics
    {
        private const string Path = "/cgi-bin/dynamic/config/reports/devicestatistics.html";
        /// <summary>
        /// Static, so the downloaded page is shared between the counter and supply loads; it is
        /// reused only for the address it was downloaded from (_parserUrl).
        /// </summary>
        private static HtmlHelper _parser;
        private static string _parserUrl;

        public ToshibaeStudio500s(PrinterDevice printerDevice)
        {
            Device = printerDevice;
            AgentSDK.Log.Debug($"Reading => {Device.Manufacturer}, {Device.Model}, {Device.IpAddressResolved}");
        }

        public override void LoadCountersList()
        {
            Counter counter = new Counter();

            // Uptime is recorded before any download, so it is kept even when the page cannot be
            // fetched.
            counter = new Counter(CounterType.Uptime);
            counter.Total = counter.Mono = SnmpHelper.GetResponseInt32(OidGeneral, Device);
            Statistic.AddCounter(Device, counter);

            var url = string.Concat("http://", this.Device.IpAddressResolved, Path);
            // The fields are static and shared by every instance, so the URL comparison is what
            // stops a page from one address being read for another.
            if (_parser == null || string.IsNullOrEmpty(_parser.Content) || _parserUrl != url)
            {
                _parser = new HtmlHelper();
                _parserUrl = url;
                // On a failed download the method returns with no page counters; _parserUrl is
                // already set, and whether the next call downloads again depends on the new
                // helper's Content being empty.
                if (!_parser.Download(url))
                    return;
            }

            // Print and copy are searched by a key plus a Walk and added as separate counters only
            // when their total is above zero.
            ExtractValue(_parser, Device.CountersList, "mono", CounterType.Print, new Walk("cmputodecarasdelpapel", "impresas"));
            ExtractValue(_parser, Device.CountersList, "mono", CounterType.Copy, new Walk("cmputodecarasdelpapel", "copia"));
            var counterA4 = new Counter(CounterType.A4);
            // Each page size takes two lookups on one Counter: the first (add false) only
            // accumulates, and the second adds its value and appends the counter. For example, 10
            // and 25 give Mono 35 and Total 35; if both are 0, nothing is added.
            ExtractValue(_parser, Device.CountersList, "a4-tipopersonalizado6", false, counterA4);
            ExtractValue(_parser, Device.CountersList, "a4-papelnormal", true, counterA4);
            var counterLetter = new Counter(CounterType.Letter);
            ExtractValue(_parser, Device.CountersList, "carta-tipopersonalizado6", false, counterLetter);
            ExtractValue(_parser, Device.CountersList, "carta-papelnormal", true, counterLetter);
            var counterLegal = new Counter(CounterType.Legal);
            ExtractValue(_parser, Device.CountersList, "legal-tipopersonalizado6", false, counterLegal);
            ExtractValue(_parser, Device.CountersList, "legal-papelnormal", true, counterLegal);
            var counterEX = new Counter(CounterType.Ex);
            ExtractValue(_parser, Device.CountersList, "ejecutivo-tipopersonalizado6", false, counterEX);
            ExtractValue(_parser, Device.CountersList, "ejecutivo-papelnormal", true, counterEX);
            var counter13 = new Counter(CounterType.Press13X19);
            ExtractValue(_parser, Device.CountersList, "folio-tipopersonalizado6", false, counter13);
            ExtractValue(_parser, Device.CountersList, "folio-papelnormal", true, counter13);
            var counterDown = new Counter(CounterType.Dpc);
            ExtractValue(_parser, Device.CountersList, "usodeescnercopia", true, counterDown);
            // The counter has already been appended, if its total was above zero, and is a shared
            // reference, so zeroing Mono here changes the listed entry: Total keeps the found
            // value and Mono becomes 0. The same applies to ScanEmail below.
            counterDown.Mono = 0;
            var counterScanEmail = new Counter(CounterType.ScanEmail);
            ExtractValue(_parser, Device.CountersList, "red", true, counterScanEmail);
            counterScanEmail.Mono = 0;

            // Drops the cached page after the counters are read.
            _parser = null;
        }

        /// <summary>
        /// Counters are appended straight to the list passed in, which is Device.CountersList, not
        /// through Statistic.AddCounter. Throws when walk is null.
        /// </summary>
        private void ExtractValue(HtmlHelper parser, List<Counter> list, string atRightOf, CounterType type, IStringWalker walk)
        {
            if (walk == null)
            {
                throw new ArgumentNullException("walk cannot be null");
            }
            bool flag = parser.GetValueAtRigthOf(atRightOf, walk, null);
            Counter counter = new Counter(type);
            if (flag)
            {
                // ValueBuffer is read only after a successful lookup; otherwise Mono keeps the
                // default of a new Counter.
                counter.Mono = parser.ValueBuffer;
                counter.Total = counter.Mono;
            }
            counter.Total = counter.Mono + counter.Color;
            // Zero totals are not listed, so a missing key and a zero reading look the same to
            // callers.
            if (counter.Total > 0)
            {
                list.Add(counter);
            }
        }

        /// <summary>
        /// When counter is null, a new untyped Counter is created. With add false, that counter is
        /// not appended and is lost to the caller.
        /// </summary>
        private void ExtractValue(HtmlHelper parser, List<Counter> list, string atRightOf, bool add, Counter counter = null)
        {
            bool flag = counter == null;
            if (flag)
            {
                counter = new Counter();
            }
            bool flag2 = parser.GetValueAtRigthOf(atRightOf);
            if (flag2)
            {
                // Uses += so repeated calls on the same Counter sum the values of several keys.
                counter.Mono += parser.ValueBuffer;
                counter.Total = counter.Mono;
            }
            counter.Total = counter.Mono + counter.Color;
            // Appends only when asked and the running total is above zero, so it must be called
            // last in each group.
            bool flag3 = add && counter.Total > 0;
            if (flag3)
            {
                list.Add(counter);
            }
        }

        /// <summary>
        /// After the base load, the page is reused or downloaded under the same cache rule as the
        /// counters; on a failed download the base supplies stay as loaded.
        /// </summary>
        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            var url = string.Concat("http://", this.Device.IpAddressResolved, Path);
            if (_parser == null || string.IsNullOrEmpty(_parser.Content) || _parserUrl != url)
            {
                _parser = new HtmlHelper();
                _parserUrl = url;
                if (!_parser.Download(url))
                    return;
            }
            Supply supplyBocote = null;
            foreach (var supply in Device.SuppliesList)
            {
                // The first supply whose colorant does not contain "black" and whose description
                // contains "kit" (both checked ignoring case) is marked "NoApply"; later matches
                // are ignored. ColorantValue and Description must be non-null here.
                if (!supply.ColorantValue.ToLower().Contains("black"))
                {
                    if (supply.Description.ToLower().Contains("kit"))
                    {
                        supplyBocote = supply;
                        supply.ColorantValue = "NoApply";
                        break;
                    }
                }
            }

            if (supplyBocote != null)
            {
                if (_parser.GetValueAtRigthOf("itmantenimientnivelsuminist"))
                {
                    supplyBocote.StatusRemain = _parser.ValueBuffer;
                    // The percentage found becomes StatusRemain and scales MaxCapacity: for
                    // example 200000 * 40 / 100 gives a Level of 80000.
                    supplyBocote.Level = supplyBocote.MaxCapacity * supplyBocote.StatusRemain / 100;
                }
            }
        }
    }
}
