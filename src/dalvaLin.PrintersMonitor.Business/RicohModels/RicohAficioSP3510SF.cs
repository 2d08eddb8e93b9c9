/*
 * Reads statistics for a Ricoh monochrome model that copies, faxes, scans and prints duplex.
 * Firmware comes from one SNMP OID, and an empty string is returned on failure. Supplies take
 * every toner's remaining value from a Ricoh-specific OID. Counters start from the base reader,
 * then scan and duplex counters are added by parsing table cells from the device's counter page
 * with HtmlParser.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.Events.HtmlHelpers;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels
{
    public class RicohAficioSP3510SF : RicohStatistics
    {
        /// <summary>
        /// Address of the counter page, built in the constructor from the resolved device address
        /// with the page language set to "br".
        /// </summary>
        private String _urlCounters;

        public RicohAficioSP3510SF(PrinterDevice printerDevice)
        {
            _device = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {_device.Manufacturer}, {_device.Model}, {_device.IpAddressResolved}");
            _urlCounters = "http://" + _device.IpAddressResolved + "/counter.asp?Lang=br";
        }

        public override void GetIsColor()
        {
            _device.IsColor = false;
        }

        public override void GetIsCopier()
        {
            _device.IsCopier = true;
        }

        public override void GetIsDuplex()
        {
            _device.IsDuplex = true;
        }

        public override void GetIsFax()
        {
            _device.IsFax = true;
        }

        public override void GetIsScan()
        {
            _device.IsScan = true;
        }

        public override string GetFirmwareVersion()
        {
            try
            {
                return SnmpHelper.GetResponse(
                ".1.3.6.1.4.1.367.3.2.1.1.1.2.0",
                _device).ToString();
            }
            catch
            {
                return String.Empty;
            }
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
            foreach (var supply in _device.SuppliesList)
            {
                if (supply.Type == SupplyType.Toner)
                {
                    supply.StatusRemain = SnmpHelper.GetResponseInt32(
                        ".1.3.6.1.4.1.367.3.2.1.2.24.1.1.5.1",
                        _device);
                }
            }
        }

        public override void LoadCountersList()
        {
            base.LoadCountersList();

            String resultHtmlCounters = "";
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"{_device.Model} ({_device.IpAddressResolved}) using parser web to loaded Duplex and Scan counters. Url: {_urlCounters}");
            try
            {
                HttpInspector httpInspector = new HttpInspector(_urlCounters);
                resultHtmlCounters = httpInspector.RequestHTML();
            }
            catch
            {
                // A failed page request propagates out of LoadCountersList, so neither the scan
                // counter nor the duplex counter is added.
                throw;
            }

            int position = resultHtmlCounters.ToLower().IndexOf("scanner");
            // Each search for the next "</td>" starts 13 characters past the previous match. The
            // three slices that follow cover the scanner cell and then the two cells after it.
            int endPosition = resultHtmlCounters.ToLower().IndexOf("</td>", position + 13);

            // The scanner slice runs from "scanner" to its closing cell. The next slice feeds the
            // color value and the one after it the mono value, in the order they appear on the
            // page.
            var counterScaner = new HtmlParser(resultHtmlCounters.Substring(position, endPosition - position), true);

            int position2 = resultHtmlCounters.ToLower().IndexOf("</td>", endPosition + 13);

            var counterCopierColor = new HtmlParser(resultHtmlCounters.Substring(endPosition, position2 - endPosition), true);


            int position3 = resultHtmlCounters.ToLower().IndexOf("</td>", position2 + 13);

            var counterCopierMono = new HtmlParser(resultHtmlCounters.Substring(position2, position3 - position2), true);


            Counter counterParse = new Counter(CounterType.Scans);

            // The scan total is the parsed content with "scanner" removed. This conversion has no
            // catch, so a non-numeric value throws out of the method.
            counterParse.Total = Convert.ToInt32(counterScaner.Content.Replace("scanner", ""));
            try
            {
                // If either the mono or the color conversion fails, both are set to 0, so the
                // split is never left half-filled.
                counterParse.Mono = Convert.ToInt32(counterCopierMono.Content);
                counterParse.Color = Convert.ToInt32(counterCopierColor.Content);
            }
            catch
            {
                counterParse.Mono = 0;
                counterParse.Color = 0;
            }
            Statistic.AddCounter(_device, counterParse);

            // The duplex row is found from the last "duplex" on the page up to the next
            // "</td></tr>".
            position = resultHtmlCounters.ToLower().LastIndexOf("duplex");
            endPosition = resultHtmlCounters.ToLower().IndexOf("</td></tr>", position);

            var counterDuplex = new HtmlParser(resultHtmlCounters.Substring(position, endPosition - position), true);

            Counter counterParse2 = new Counter(CounterType.Duplex);
            try
            {
                // The label "duplextotalpage:" is removed before conversion, and any failure
                // records a duplex total of 0 instead of skipping the counter.
                counterParse2.Total = Convert.ToInt32(counterDuplex.Content.Replace("duplextotalpage:", ""));
            }
            catch
            {
                counterParse2.Total = 0;
            }
            Statistic.AddCounter(_device, counterParse2);
        }
    }
}
