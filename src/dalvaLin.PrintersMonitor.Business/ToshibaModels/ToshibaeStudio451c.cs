/*
 * Reads page counters for one model by downloading a counter list page over HTTP on port 8080 and
 * slicing numbers out of arrays embedded in its script, then reads uptime over SNMP. The
 * constructor builds the page URL once from the device's resolved address, and LoadCountersList
 * parses two arrays from that one page, handing each Counter to Statistic.AddCounter. Supply
 * loading is left to the base class.
 */
using System;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.Events.HtmlHelpers;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.ToshibaModels
{
    public class ToshibaeStudio451c : ToshibaStatistics
    {
        private string _urlCounterStatistics;

        public ToshibaeStudio451c(PrinterDevice printerDevice)
        {
            Device = printerDevice;
            // The URL is fixed at construction, so a later change to IpAddressResolved is not
            // picked up by this instance.
            _urlCounterStatistics = "http://" + printerDevice.IpAddressResolved + ":8080/TopAccess/Counter/TotalCount/List.htm";
            AgentSDK.Log.Debug($"Reading => {Device.Manufacturer}, {Device.Model}, {Device.IpAddressResolved}");
        }

        public override void LoadCountersList()
        {
            var strHMTL = string.Empty;
            var httpInspector = new HttpInspector(_urlCounterStatistics);

            AgentSDK.Log.Debug($"{Device.Model} ({Device.IpAddressResolved}) using parser web counters loader. Url: {_urlCounterStatistics}");

            try
            {
                strHMTL = httpInspector.RequestHTML();
            }
            catch
            {
                throw;
            }

            // The first table is searched only between the first "BODY" match and the next
            // "</BODY>"; if either text is missing, IndexOf yields -1 and Substring throws, so
            // this page layout is a precondition.
            var indexStartBODY = strHMTL.IndexOf("BODY");
            var indexEndBODY = strHMTL.IndexOf("</BODY>", indexStartBODY);
            var harvestPart = strHMTL.Substring(indexStartBODY, indexEndBODY - indexStartBODY);
            var indexStart = harvestPart.IndexOf("szTableData = new String") + "szTableData = new String".Length;
            var indexFinal = harvestPart.IndexOf(";", indexStart);
            // Removes quotes, parentheses and braces, turns every "-" into "0" and splits on
            // commas, so ("5","-","7") becomes ["5","0","7"]; a hyphen inside any entry is
            // replaced as well.
            var tempString = harvestPart.Substring(indexStart, indexFinal - indexStart).Replace("\"", "").Replace("(", "").Replace(")", "").Replace("{", "").Replace("}", "").Replace("-", "0").Split(',');

            var contadorCopia = new Counter(CounterType.Copy);
            // Counts are read by fixed position: index 13 is copy, 14 is fax, and 15 plus 16 are
            // summed for print, so entries "8" and "4" give a print count of 12. Convert.ToInt32
            // throws if an entry is not numeric or the array is shorter.
            contadorCopia.Mono = Convert.ToInt32(tempString[13]);
            contadorCopia.Total = contadorCopia.Mono;
            Statistic.AddCounter(Device, contadorCopia);


            var enviados = new Counter(CounterType.Print);
            enviados.Mono = Convert.ToInt32(tempString[15]) + Convert.ToInt32(tempString[16]);
            enviados.Total = enviados.Mono;
            Statistic.AddCounter(Device, enviados);


            var contadorFax = new Counter(CounterType.Fax);
            contadorFax.Mono = Convert.ToInt32(tempString[14]);
            contadorFax.Total = contadorFax.Mono;
            Statistic.AddCounter(Device, contadorFax);


            // The second table is found from the "Scan Counter" text in the whole page, not inside
            // the first slice, and its index 3 becomes the scan count.
            var indexStartBODY2 = strHMTL.IndexOf("Scan Counter");
            var indexEndBODY2 = strHMTL.IndexOf("</BODY>", indexStartBODY2);
            var harvestPart2 = strHMTL.Substring(indexStartBODY2, indexEndBODY2 - indexStartBODY2);
            var indexStart2 = harvestPart2.IndexOf("szTableData = new String") + "szTableData = new String".Length;
            var indexFinal2 = harvestPart2.IndexOf(";", indexStart2);
            tempString = harvestPart2.Substring(indexStart2, indexFinal2 - indexStart2).Replace("\"", "").Replace("(", "").Replace(")", "").Replace("{", "").Replace("}", "").Replace("-", "0").Split(',');

            var escaneos = new Counter();
            escaneos.Type = CounterType.Scan;
            escaneos.Mono = Convert.ToInt32(tempString[3]);
            escaneos.Total = escaneos.Mono;
            Statistic.AddCounter(Device, escaneos);

            var uptime = new Counter();
            uptime.Type = CounterType.Uptime;
            // Uptime comes from SNMP with the base class's OidGeneral, not from the page, and is
            // copied into Mono.
            uptime.Total = SnmpHelper.GetResponseInt32(OidGeneral, Device);
            uptime.Mono = uptime.Total;
            Statistic.AddCounter(Device, uptime);
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
        }
    }
}
