/*
 * Reads the MC362's CE total and its print and copy counters over SNMP, adding each to
 * printerDevice through Statistic.AddCounter in the order CE, PRINT, COPY; no supply reading is
 * defined here.
 */
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.OkidataModels;

/// <summary>
/// MC362 reports only CE, PRINT and COPY counters; all the detailed reads use OIDs ending in index
/// 3.
/// </summary>
public class MC362 : OkidataStatistics
{
    #region CTOR's

    public MC362(PrinterDevice printerDevice)
    {
        // The field must be set first, because the log line below and every later read use it; a
        // null printerDevice throws at that log line.
        this.printerDevice = printerDevice;
        AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
    }

    #endregion

    #region Methods

    /// <summary>
    /// Totals are Mono plus Color, for example 800 mono and 200 colour give 1000.
    /// </summary>
    public override void LoadCountersList()
    {
        Counter ctMain = new Counter(CounterType.CE);
        // CE keeps only a Total, read from the inherited OidGeneral.
        ctMain.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
        Statistic.AddCounter(printerDevice, ctMain);

        ctMain = new Counter(CounterType.PRINT);
        ctMain.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.3.3", printerDevice);
        ctMain.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.5.3", printerDevice);
        ctMain.Total = ctMain.Mono + ctMain.Color;
        Statistic.AddCounter(printerDevice, ctMain);

        // COPY reads Color from 6.3 and Mono from 7.3, mirroring the 3.3 and 5.3 pair used for
        // PRINT.
        ctMain = new Counter(CounterType.COPY);
        ctMain.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.6.3", printerDevice);
        ctMain.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.7.3", printerDevice);
        ctMain.Total = ctMain.Mono + ctMain.Color;
        Statistic.AddCounter(printerDevice, ctMain);
    }
    #endregion
}
