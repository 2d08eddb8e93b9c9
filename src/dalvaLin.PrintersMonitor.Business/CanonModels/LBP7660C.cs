/*
 * Reads the LBP7660C page counts over SNMP into one C_TOTAL_PAPERS counter and hands it to
 * Statistic. Total comes from OidGeneral, while Mono and Color are each built from vendor OIDs
 * that fall back in turn. Total is then reconciled with their sum before the counter is stored.
 */
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels
{
    /// <summary>
    /// LBP7660C reader; Mono and Color each try three OID sources in turn, first success wins.
    /// </summary>
    public class LBP7660C : CanonStatistics
    {
        /// <summary>
        /// The device is stored in the inherited printer field. Every SNMP read in LoadCountersList
        /// uses that field, so it must be set before counters are loaded.
        /// </summary>
        public LBP7660C(Monitor.Business.PrinterDevice printerDevice) { printer = printerDevice; FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {printer.Manufacturer}, {printer.Model}, {printer.IpAddressResolved}"); }

        public override void LoadCountersList()
        {
            Counter counter = new Counter(CounterType.C_TOTAL_PAPERS);
            // If OidGeneral does not parse, Total keeps the Counter's initial value unless the
            // Mono plus Color check below replaces it.
            if (int.TryParse(SnmpHelper.GetResponse(OidGeneral, printer).ToString(), out int totalPapers)) { counter.Total = totalPapers; }
            // A response is used only when its text parses as an int, so a non-numeric reply moves
            // on to the next OID.
            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.1602.1.11.2.1.1.3.3", printer).ToString(), out int mono)) { counter.Mono = mono; }
            else
            {
                // Reached only when the first mono OID does not parse as an integer.
                if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.1602.1.11.1.3.1.4.124", printer).ToString(), out mono)) { counter.Mono = mono; }
                else
                {
                    //.1.3.6.1.4.1.1602.1.11.1.4.1.4.122 - Copier BW
                    if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.1602.1.11.1.4.1.4.122", printer).ToString(), out int monoR)) { counter.Mono = monoR; }
                    //.1.3.6.1.4.1.1602.1.11.1.4.1.4.123 - Fax BW
                    if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.1602.1.11.1.4.1.4.123", printer).ToString(), out monoR)) { counter.Mono += monoR; }
                }
            }
            // Color repeats the mono pattern. For example, if both the .3.5 and .109 reads fail
            // and the two last rows give 250 and 50, Color becomes 300.
            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.1602.1.11.2.1.1.3.5", printer).ToString(), out int color)) { counter.Color = color; }
            else
            {
                if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.1602.1.11.1.3.1.4.109", printer).ToString(), out color)) { counter.Color = color; }
                else
                {
                    //.1.3.6.1.4.1.1602.1.11.1.4.1.4.112 - Copier Color
                    if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.1602.1.11.1.4.1.4.112", printer).ToString(), out int colorR)) { counter.Color = colorR; }
                    //.1.3.6.1.4.1.1602.1.11.1.4.1.4.113 - Fax BW
                    if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.1602.1.11.1.4.1.4.113", printer).ToString(), out colorR)) { counter.Color += colorR; }
                }
            }

            // When Mono plus Color is positive, Total is replaced by their sum; e.g. 700 + 300
            // sets Total to 1000.
            if (counter.Mono + counter.Color > 0 && counter.Total != counter.Mono + counter.Color) { counter.Total = counter.Mono + counter.Color; }

            // The counter is added only once, after Total has been reconciled.
            Statistic.AddCounter(printer, counter);
        }

    }
}
