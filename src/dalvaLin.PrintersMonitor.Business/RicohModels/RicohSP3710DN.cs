/*
 * Handles a mono duplex printer without copier, fax or scan. Supplies come from the base loader,
 * with toner levels reread from one vendor OID. Counters come from the base loader plus a duplex
 * total scraped from the device's counter web page at _urlCounters, which the constructor builds
 * from the resolved IP.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.Events.HtmlHelpers;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels
{
    public class RicohSP3710DN : RicohStatistics
    {
        /// <summary>
        /// Readonly, so it is assigned only here or in the constructor; it stays empty until the
        /// constructor sets it after logging.
        /// </summary>
        readonly string _urlCounters = string.Empty;
       
        public RicohSP3710DN(PrinterDevice printerDevice)
        {
            this.MyPrinter = printerDevice;
            AgentSDK.Log.Debug(String.Format("Reading => {0}, {1}, {2}", MyPrinter.Manufacturer,
                                    MyPrinter.Model, MyPrinter.IpAddressResolved));

            _urlCounters = @"http://" + MyPrinter.IpAddressResolved + @"/counter.asp?Lang=br";
        }

        /// <summary>
        /// These values are fixed for the model and not queried from the device.
        /// </summary>
        public override void GetIsColor()
        {
            MyPrinter.IsColor = false;
        }

        public override void GetIsCopier()
        {
            MyPrinter.IsCopier = false;
        }

        public override void GetIsDuplex()
        {
            MyPrinter.IsDuplex = true;
        }

        public override void GetIsFax()
        {
            MyPrinter.IsFax = false;
        }

        public override void GetIsScan()
        {
            MyPrinter.IsScan = false;
        }

        public override string GetFirmwareVersion()
        {
            string oid = ".1.3.6.1.4.1.367.3.2.1.1.1.2.0";
            // There is no try/catch, so an SNMP failure reaches the caller.
            return SnmpHelper.GetResponse(oid, MyPrinter).ToString();
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            foreach (var item in MyPrinter.SuppliesList)
            {
                // Every toner supply gets the level from row 1 of the vendor table, whatever its
                // position, so several toners all show the same value.
                if (item.Type.Equals(SupplyType.Toner))
                {
                    item.StatusRemain = item.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.24.1.1.5.1", MyPrinter);
                }
            }
        }

        public override void LoadCountersList()
        {
            base.LoadCountersList();
            string htmlResult = string.Empty;
            AgentSDK.Log.Debug(String.Format("{0} ({1}) using parser web to loader Scan and Duplex counters. Url: {2}", MyPrinter.Model, MyPrinter.IpAddressResolved, _urlCounters));

            HttpInspector http = new HttpInspector(_urlCounters);

            // The catch only rethrows, and the parsing below has no catch either. A failed fetch,
            // or a page without a duplex label or row end, makes the method throw after the base
            // counters are loaded.
            try { htmlResult = http.RequestHTML(); }
            catch { throw; }

            HtmlParser parser;
            int start = 0;
            int end = 0;

            start = htmlResult.ToLower().LastIndexOf("duplex");

            if (start == -1)
            {
                start = htmlResult.ToLower().LastIndexOf(@"dúplex");
            }

            // The slice runs from the last duplex label to the first row end after it.
            end = htmlResult.ToLower().IndexOf("</td></tr>", start);

            parser = new HtmlParser(htmlResult.Substring(start, end - start), true);

            Counter counter = new Counter(CounterType.TermDUPLEX);

            // Printer Dúplex

            if (parser.Content.ToLower().Contains("duplextotalpage"))
            {
                counter.Total = Convert.ToInt32(parser.Content.Replace("duplextotalpage:", ""));
            }

            else if (parser.Content.ToLower().Contains("dúplex"))
            {
                counter.Total = Convert.ToInt32(parser.Content.Replace("dúplex:", ""));
            }
            else
            {
                counter.Total = Convert.ToInt32(parser.Content.Replace("duplextotal:", ""));
            }

            // Mono mirrors Total, matching the mono flag set in GetIsColor.
            counter.Mono = counter.Total;

            Statistic.AddCounter(MyPrinter, counter);
        }
    }
}
