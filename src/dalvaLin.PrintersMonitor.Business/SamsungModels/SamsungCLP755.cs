/*
 * Collects page counters and toner part numbers for a colour Samsung device. LoadCountersList
 * fetches counters.json from the device's web server on the configured HTTP port and strips all
 * whitespace from the body. It then reads billing fields with Get, summing simplex and duplex
 * fields into mono and colour figures for each counter type. The power-on counter comes from SNMP
 * instead. LoadSuppliesList lets the base class build the supply list, then overwrites each toner
 * cartridge's part number with a value read from a per-colour SNMP OID.
 */
using System;
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.Events.HtmlHelpers;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SamsungModels
{
    public class SamsungCLP755 : SamsungStatistics
    {
        public SamsungCLP755(PrinterDevice printerDevice)
        {
            // Marking the device as colour here, before any load call, is what lets
            // LoadSuppliesList enter its part-number loop.
            printerDevice.IsColor = true;
            _printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {_printerDevice.Manufacturer}, {_printerDevice.Model}, {_printerDevice.IpAddressResolved}");
        }

        public override void LoadCountersList()
        {
            string html = null;
            try
            {
                // The URL includes the port from HttpCredential, while the other models in this
                // folder build theirs from the address alone.
                HttpInspector inspector = new HttpInspector($"http://{_printerDevice.IpAddressResolved}:{_printerDevice.HttpCredential.Port}/sws/app/information/counters/counters.json");
                AgentSDK.Log.Debug($"{_printerDevice.Model} ({_printerDevice.IpAddressResolved}) using parser web counters loader. Url: {inspector}");
                html = inspector.RequestHTML();
            }
            catch
            {
                // The catch only rethrows, so a request failure leaves the method before any
                // counter is added.
                throw;
            }

            // A null or empty body adds no counters at all, not even the SNMP power-on counter
            // below.
            if (!String.IsNullOrEmpty(html))
            {
                // Makes sure that white spaces, newlines, enters and tabs doesnt crash the html.
                html = html.Replace(" ", string.Empty).Replace("\n", string.Empty).Replace("\r", string.Empty).Replace("\t", string.Empty);

                // With all whitespace gone, Get sees each field as the key followed directly by
                // its colon and number, which its cut-at-comma parsing depends on.
                Counter track = new Counter(CounterType.Total);
                track.Total = Get(html, "GXI_BILLING_SEND_TO_TOTAL_CNT");
                Statistic.AddCounter(_printerDevice, track);

                track = new Counter(CounterType.Print);
                // Mono and Color each add the simplex and duplex fields, and Total is their sum.
                // For example, 100 simplex and 20 duplex black-and-white prints with 30 colour
                // prints give Mono 120, Color 30 and Total 150.
                track.Mono = Get(html, "GXI_BILLING_SIMPLEX_BW_PRINT_CNT");
                track.Mono += Get(html, "GXI_BILLING_DUPLEX_BW_PRINT_CNT");
                track.Color = Get(html, "GXI_BILLING_SIMPLEX_COLOR_PRINT_CNT");
                track.Color += Get(html, "GXI_BILLING_DUPLEX_COLOR_PRINT_CNT");
                track.Total = track.Mono + track.Color;
                Statistic.AddCounter(_printerDevice, track);

                track = new Counter(CounterType.Copy);
                track.Mono = Get(html, "GXI_BILLING_SIMPLEX_BW_COPY_CNT");
                track.Mono += Get(html, "GXI_BILLING_DUPLEX_BW_COPY_CNT");
                track.Color = Get(html, "GXI_BILLING_SIMPLEX_COLOR_COPY_CNT");
                track.Color += Get(html, "GXI_BILLING_DUPLEX_COLOR_COPY_CNT");
                track.Total = track.Mono + track.Color;
                Statistic.AddCounter(_printerDevice, track);

                track = new Counter(CounterType.Fax);
                // Fax reads one impression field into Mono and copies it to Total, leaving Color
                // unset.
                track.Mono = Get(html, "GXI_BILLING_FAX_TOTAL_IMP_CNT");
                track.Total = track.Mono;
                Statistic.AddCounter(_printerDevice, track);

                track = new Counter(CounterType.DuplexImpressions);
                track.Mono = Get(html, "GXI_BILLING_DUPLEX_BW_TOTAL_CNT");
                track.Color = Get(html, "GXI_BILLING_DUPLEX_COLOR_TOTAL_CNT");
                track.Total = track.Mono + track.Color;
                Statistic.AddCounter(_printerDevice, track);

                track = new Counter(CounterType.FaxSend);
                track.Total = Get(html, "GXI_BILLING_EMBEDDED_FAX_SENT_CNT");
                Statistic.AddCounter(_printerDevice, track);

                // Unlike Print and Copy, Reports takes Total from its own field rather than
                // summing Mono and Color, so the three values need not agree.
                track = new Counter(CounterType.Reports);
                track.Total = Get(html, "GXI_BILLING_REPORT_TOTAL_IMP_CNT");
                track.Mono = Get(html, "GXI_BILLING_SIMPLEX_BW_REPORT_CNT");
                track.Mono += Get(html, "GXI_BILLING_DUPLEX_BW_REPORT_CNT");
                track.Color = Get(html, "GXI_BILLING_SIMPLEX_COLOR_REPORT_CNT");
                track.Color += Get(html, "GXI_BILLING_DUPLEX_COLOR_REPORT_CNT");
                Statistic.AddCounter(_printerDevice, track);

                track = new Counter(CounterType.PowerOn);
                // The power-on value is queried over SNMP through OidGeneral, not taken from the
                // JSON body.
                track.Total = SnmpHelper.GetResponseInt32(OidGeneral, _printerDevice);
                Statistic.AddCounter(_printerDevice, track);

            }
        }

        /// <summary>
        /// Get finds the first occurrence of the key and takes the text after it. It cuts that text
        /// at the first comma or, failing that, the first closing brace, drops colons and parses
        /// the rest. For KEY:1234,NEXT it keeps :1234 and returns 1234. A missing key, null input,
        /// unparsable text or any exception gives 0, so a field absent from the body reads as zero
        /// rather than failing.
        /// </summary>
        protected int Get(string json, string index)
        {
            try
            {
                if (json != null && json.Contains(index))
                {
                    string ret = json.Substring(json.IndexOf(index) + index.Length);
                    if (ret.Contains(","))
                    {
                        ret = ret.Remove(ret.IndexOf(","));
                    }
                    else if (ret.Contains("}"))
                    {
                        ret = ret.Remove(ret.IndexOf("}"));
                    }
                    if (ret.Contains(":"))
                    {
                        ret = ret.Replace(":", string.Empty);
                    }
                    ret = ret.Replace(",", string.Empty);
                    int retorno = 0;
                    // TryParse leaves retorno at 0 when the remaining text is not a plain integer.
                    int.TryParse(ret, out retorno);
                    return retorno;
                }
                return 0;
            }
            catch
            {
                return 0;
            }
        }

        public override void LoadSuppliesList()
        {
            // The base loader builds the supply list first; the loop below only overwrites
            // PartNumber on the entries it produced.
            base.LoadSuppliesList();
            if (_printerDevice.IsColor)
            {
                foreach (var supply in _printerDevice.SuppliesList)
                {
                    // Colour names are compared exactly and case-sensitively, so a toner whose
                    // ColorantValue is cyan in lower case keeps its earlier part number. Each
                    // colour reads its own OID, and the OIDs differ only in the last component, 1
                    // to 4.
                    if (supply.Type.Equals(SupplyType.TonerCartridge) && supply.ColorantValue == "Cyan")
                        supply.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.236.11.5.11.53.61.5.2.1.6.1.1", _printerDevice).ToString();

                    if (supply.Type.Equals(SupplyType.TonerCartridge) && supply.ColorantValue == "Magenta")
                        supply.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.236.11.5.11.53.61.5.2.1.6.1.2", _printerDevice).ToString();

                    if (supply.Type.Equals(SupplyType.TonerCartridge) && supply.ColorantValue == "Yellow")
                        supply.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.236.11.5.11.53.61.5.2.1.6.1.3", _printerDevice).ToString();

                    if (supply.Type.Equals(SupplyType.TonerCartridge) && supply.ColorantValue == "Black")
                        supply.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.236.11.5.11.53.61.5.2.1.6.1.4", _printerDevice).ToString();
                }
            }
        }
    }
}
