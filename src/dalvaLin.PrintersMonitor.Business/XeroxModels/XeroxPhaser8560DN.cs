/*
 * Collects page counters for this model from SNMP plus three per-level counts scraped from the
 * device's web usage page, and marks every inherited supply's capacity as -2. LoadCountersList
 * stores a job counter, a mono/color total, print impressions and the three scraped counts.
 * GetColorLevelListCounters returns the same three counter types, reading SNMP first and falling
 * back to the scraped value when SNMP gives 0. Both paths share GetCounterColorLevel_1, which
 * makes one HTTP request per call.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels.Interfaces;
using dalvaLin.PrintersMonitor.Business.Events.HtmlHelpers;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System;
using System.Collections.Generic;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels
{

    public class XeroxPhaser8560DN : XeroxStatistics, IColorLevelBehavior
    {

        public XeroxPhaser8560DN(PrinterDevice printerDevice) : base()
        {
            base.printerDevice = printerDevice;

            AgentSDK.Log.Debug($"Reading => {printerDevice.Manufacturer}, {printerDevice.Model}, {printerDevice.IpAddressResolved}");
        }



        /// <summary>
        /// Each counter is passed to Statistic.AddCounter as soon as it is filled, in the order
        /// shown.
        /// </summary>
        public override void LoadCountersList()
        {
            Counter counterPrinter130 = new Counter(CounterType.PrintJobsOnEquipment130);

            // Only Total is set for the job counter, read from the inherited OidGeneral.
            counterPrinter130.Total = SnmpHelper.GetResponseInt32(OidGeneral, this.printerDevice);

            Statistic.AddCounter(this.printerDevice, counterPrinter130);

            //total
            Counter counterTotal = new Counter(CounterType.PagesPrinted);
            counterTotal.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.34", this.printerDevice);
            counterTotal.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.33", this.printerDevice);
            // The total is the sum of the two SNMP reads, whereas the impressions counter below
            // reads its Total from its own OID.
            counterTotal.Total = counterTotal.Mono + counterTotal.Color;
            Statistic.AddCounter(this.printerDevice, counterTotal);

            //Print Impressions
            Counter counterPages = new Counter(CounterType.PrintedPages);
            counterPages.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.9", this.printerDevice);
            counterPages.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.31", this.printerDevice);
            counterPages.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.16", this.printerDevice);
            Statistic.AddCounter(this.printerDevice, counterPages);

            int[] lexCountersColorLvl = new int[3];

            // The scraped counts go to three paper-type counters in order: index 0 to Plain, 1 to
            // Transparency, 2 to Color.
            lexCountersColorLvl = GetCounterColorLevel_1();

            Counter colorLevel1;
            Counter colorLevel2;
            Counter colorLevel3;

            colorLevel1 = new Counter(CounterType.PaperType_Plain);
            colorLevel1.Total = lexCountersColorLvl[0];
            Statistic.AddCounter(this.printerDevice, colorLevel1);

            colorLevel2 = new Counter(CounterType.PaperType_Transparency);
            colorLevel2.Total = lexCountersColorLvl[1];
            Statistic.AddCounter(this.printerDevice, colorLevel2);


            colorLevel3 = new Counter(CounterType.PaperType_Color);
            colorLevel3.Total = lexCountersColorLvl[2];
            Statistic.AddCounter(this.printerDevice, colorLevel3);

        }

        /// <summary>
        /// Returns a three-slot array of counts parsed from the HTML page; any slot that cannot be
        /// found or converted stays 0.
        /// </summary>
        private int[] GetCounterColorLevel_1()
        {
            int[] lexCountersColorLvl = new int[3];

            // Plain HTTP to the resolved device address; the page content is read through
            // RequestHTML.
            HttpInspector lexHttpInspect = new HttpInspector("http://" + printerDevice.IpAddressResolved + "/UE/view_usage_profile_page");
            string lexPageHtml = lexHttpInspect.RequestHTML();

            AgentSDK.Log.Debug($"{printerDevice.Model} ({printerDevice.IpAddressResolved}) using parser web to loader the Color Level counters. Url: {lexHttpInspect}");

            // Parsing is limited to the text between the billing-meters heading and the
            // quality-mode usage heading. If either heading is missing, all counts stay 0.
            int lexIndiceInicial = lexPageHtml.ToLower().IndexOf("medidores de faturamento");
            if (lexIndiceInicial < 0)
                return lexCountersColorLvl;
            int lexIndiceFinal = lexPageHtml.ToLower().IndexOf("percentual de uso pelo modo de qualidade de impress", lexIndiceInicial);
            if (lexIndiceFinal < 0)
                return lexCountersColorLvl;
            // The slice covers only the text between the two headings, so later searches cannot
            // match elsewhere in the page.
            string lexQtdPageColor = lexPageHtml.Substring(lexIndiceInicial, (lexIndiceFinal) - (lexIndiceInicial));

            #region colorLvl
            //vel1: 
            try
            {
                // Start is past the marker plus the following cell opening and one space; the end
                // is the next "</td>". For "vel 1: </td><td> 1 234</td>" the slice is "1 234",
                // spaces are removed and the result is 1234.
                lexIndiceInicial = lexQtdPageColor.ToLower().IndexOf("vel 1: </td>") + ("vel 1: </td><td> ".Length);
                lexIndiceFinal = lexQtdPageColor.ToLower().IndexOf("</td>", lexIndiceInicial);
                string lexTotalColorLvl1 = lexQtdPageColor.Substring(lexIndiceInicial, lexIndiceFinal - lexIndiceInicial).Replace(" ", "");
                lexCountersColorLvl[0] = Convert.ToInt32(lexTotalColorLvl1);
            }
            catch{}

            //vel2:                 
            try
            {
                lexIndiceInicial = lexQtdPageColor.ToLower().IndexOf("vel 2: </td>") + ("vel 2: </td><td> ".Length);
                lexIndiceFinal = lexQtdPageColor.ToLower().IndexOf("</td>", lexIndiceInicial);
                string lexTotalColorLvl1 = lexQtdPageColor.Substring(lexIndiceInicial, lexIndiceFinal - lexIndiceInicial).Replace(" ", "");
                lexCountersColorLvl[1] = Convert.ToInt32(lexTotalColorLvl1);
            }
            catch {}
            
            //vel3:
            try
            {
                lexIndiceInicial = lexQtdPageColor.ToLower().IndexOf("vel 3: </td>") + ("vel 3: </td><td> ".Length);
                lexIndiceFinal = lexQtdPageColor.ToLower().IndexOf("</td>", lexIndiceInicial);
                string lexTotalColorLvl1 = lexQtdPageColor.Substring(lexIndiceInicial, lexIndiceFinal - lexIndiceInicial).Replace(" ", "");
                lexCountersColorLvl[2] = Convert.ToInt32(lexTotalColorLvl1);
            }
            catch{}
            #endregion

            return lexCountersColorLvl;
        }


        /// <summary>
        /// Makes the HTTP request before any SNMP read, so the scrape happens even when all three
        /// SNMP values are non-zero.
        /// </summary>
        public List<Counter> GetColorLevelListCounters()
        {
            List<Counter> lexlist = new List<Counter>();
            int[] lexCountersColorLvl = new int[3];

            lexCountersColorLvl = GetCounterColorLevel_1();

            Counter lexcounter = new Counter();
            lexcounter = new Counter(CounterType.PaperType_Plain);
            lexcounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.80", this.printerDevice);

            //se nao retornou via snmp, busca ele via http
            if (lexcounter.Total == 0)
                lexcounter.Total = lexCountersColorLvl[0];

            lexlist.Add(lexcounter);

            lexcounter = new Counter(CounterType.PaperType_Transparency);
            lexcounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.81", this.printerDevice);
            if (lexcounter.Total == 0)
                lexcounter.Total = lexCountersColorLvl[1];

            lexlist.Add(lexcounter);


            lexcounter = new Counter(CounterType.PaperType_Color);
            lexcounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.82", this.printerDevice);
            if (lexcounter.Total == 0)
                lexcounter.Total = lexCountersColorLvl[2];

            lexlist.Add(lexcounter);
            return lexlist;
        }

        /// <summary>
        /// Takes the inherited supplies unchanged except that every MaxCapacity becomes -2.
        /// </summary>
        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
            foreach (Supply lexSup in this.printerDevice.SuppliesList)
            {
                lexSup.MaxCapacity = -2;
            }
        }



    }

}
