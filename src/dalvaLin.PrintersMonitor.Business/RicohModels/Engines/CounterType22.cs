/*
 * Collects counters from the device's web counter page and falls back to SNMP. TryToGetWebCounters
 * first registers an SNMP-read Used counter, then downloads the page. EnumerateCounters finds the
 * first twelve integers after the print heading, and InteractCounter turns them into four
 * counters. A non-empty result replaces the device's counter list; an empty one leads to a single
 * SNMP scanner read. LoadSuppliesList overwrites the remaining level of four colorants with their
 * own SNMP reads.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.Events.HtmlHelpers;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System.Collections.Generic;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels.Engines
{
    public class CounterType22 : RicohStatistics
    {
        public CounterType22(PrinterDevice printerDevice)
        {
            _printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Engine: Ricoh 32 requested from printer => {_printerDevice.Model} with ip => {_printerDevice.IpAddressResolved}");
        }

        public override void LoadCountersList()
        {
            List<Counter> countersList = TryToGetWebCounters();
            if (countersList != null && countersList.Count > 0)
            {
                // A non-empty list from the page replaces the device's counters wholesale and
                // skips the SNMP read below.
                _printerDevice.CountersList = countersList;
                return;
            }

            // Reached when the download failed. The Used counter was already registered inside
            // TryToGetWebCounters, so only the scanner count is added here.
            var scan = new Counter(CounterType.Scanner);
            scan.Total = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.367.3.2.1.2.19.3.0", _printerDevice);
            Statistic.AddCounter(_printerDevice, scan);
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            foreach (var supply in _printerDevice.SuppliesList)
            {
                // Matching is exact and case-sensitive; supplies with any other colorant keep what
                // the base class set.
                if (supply.ColorantValue == "Cyan")
                {
                    supply.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.24.1.1.5.1", _printerDevice);
                }
                else if (supply.ColorantValue == "Magenta")
                {
                    supply.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.24.1.1.5.2", _printerDevice);
                }
                else if (supply.ColorantValue == "Yellow")
                {
                    supply.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.24.1.1.5.3", _printerDevice);
                }
                else if (supply.ColorantValue == "Black")
                {
                    supply.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.24.1.1.5.4", _printerDevice);
                }
            }
        }

        private List<Counter> TryToGetWebCounters()
        {
            List<Counter> countersList = new List<Counter>();
            var generalCounter = new Counter(CounterType.Used);
            generalCounter.Total = SnmpHelper.GetResponseInt32(OidGeneral, _printerDevice);
            Statistic.AddCounter(_printerDevice, generalCounter);

            var helper = new HtmlHelper();
            var result = helper.Download($"http://{_printerDevice.IpAddressResolved}/counter.asp?Lang=en-us");

            // A failed download skips all parsing and returns the empty list.
            if (result)
            {
                // Pages with fewer than twelve numbers leave the rest at 0, so the later counters
                // get zeros.
                var list = new int[12];
                var index = 0;
                foreach (var counter in EnumerateCounters(helper.Content, "print"))
                {
                    list[index] = counter;
                    index++;

                    if (index >= 12)
                        break;
                }

                // Numbers 1-3 feed Prints, 4-6 Total, 7-9 Copies and 10-12 Scanner.
                InteractCounter(list, 0, CounterType.Prints);
                InteractCounter(list, 3, CounterType.Total);
                InteractCounter(list, 6, CounterType.Copies);
                InteractCounter(list, 9, CounterType.Scanner);

                // These replacements act on helper.Content in its original case, since
                // EnumerateCounters lowercased only its own copy. They leave the coverage labels
                // without '<' or '>'.
                helper.Content = helper.Content.Replace("<5%", "[cover1]");
                helper.Content = helper.Content.Replace("5-20%", "[cover2]");
                helper.Content = helper.Content.Replace(">20%", "[cover3]");
                helper.ClearAll();

                if (helper.GetValueAtRigthOf("black", new Walk("printer")))
                {
                    generalCounter.Mono = helper.ValueBuffer;
                    // Black becomes the Used counter's Mono and Color takes the rest: Total 5000
                    // and black 3800 give Color 1200.
                    generalCounter.Color = generalCounter.Total - generalCounter.Mono;
                }

                if (helper.GetValueAtRigthOf("total", new Walk("duplex")))
                {
                    generalCounter = new Counter(CounterType.LargeDuplex);
                    generalCounter.Total = helper.ValueBuffer;
                    Statistic.AddCounter(_printerDevice, generalCounter);
                }

                // Copies the device's counters, including those registered above, into the list
                // returned to LoadCountersList.
                countersList.AddRange(_printerDevice.CountersList);
            }

            return countersList;
        }

        /// <summary>
        /// Reads Total, Color and Mono in that order from offset: 150, 40 and 110 at offset 0 make
        /// a Prints counter with Color 40 and Mono 110.
        /// </summary>
        private void InteractCounter(int[] array, int offset, CounterType type)
        {
            var counter = new Counter(type);
            counter.Total = array[offset];
            counter.Color = array[offset + 1];
            counter.Mono = array[offset + 2];

            Statistic.AddCounter(_printerDevice, counter);
        }

        /// <summary>
        /// Lazily yields each integer found between a '&gt;' and the next '&lt;' after the first
        /// occurrence of type. The search starts at the 'page counter' heading when one is present,
        /// and nothing is yielded if type never occurs.
        /// </summary>
        private IEnumerable<int> EnumerateCounters(string content, string type)
        {
            content = content.ToLower();
            type = type.ToLower().Trim();

            var pageCounter = "page counter";
            if (content.Contains(pageCounter))
            {
                content = content.Substring(content.IndexOf(pageCounter));
            }

            if (content.Contains(type))
            {
                content = content.Substring(content.IndexOf(type));

                // 'print</td><td>1234</td>' splits into 'print', '/td>', 'td>1234' and '/td>', and
                // only '1234' survives the parse.
                var lines = content.Split('<');
                foreach (var line in lines)
                {
                    string numberAsString = line;
                    if (numberAsString.Contains(">"))
                    {
                        numberAsString = line.Substring(line.IndexOf('>') + 1);
                    }

                    int number;
                    // The default integer style allows surrounding whitespace and a sign but no
                    // thousands separator. So '1,234' is skipped, and later numbers move up a
                    // slot.
                    if (int.TryParse(numberAsString, out number))
                    {
                        yield return number;
                    }
                }
            }
        }
    }
}
