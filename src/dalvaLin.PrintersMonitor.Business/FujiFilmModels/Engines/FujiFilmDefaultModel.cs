/*
 * Reads FujiFilm models through the base counter and supply loaders. It adds mono-only print and
 * copy counters and a scan total. Serial number and firmware come from the same entries as
 * FujiFilmCModelsEngine and fall back to an empty string on any exception. Supplies are left
 * exactly as the base loader builds them.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.FujiFilmModels.Engines;

public class FujiFilmDefaultModel : FujiFilmStatistics
{
    public FujiFilmDefaultModel(PrinterDevice printerDevice)
    {
        this.printerDevice = printerDevice;

        AgentSDK.Log.Debug($"Engine: FujiFilm Default requested from printer => {this.printerDevice.Model} with ip => {this.printerDevice.IpAddressResolved}");
    }

    public override string GetSerialNumber()
    {
        try
        {
            return SnmpHelper.GetResponse(".1.3.6.1.4.1.297.1.111.1.121.960.1.3.0", printerDevice).ToString();
        }
        catch
        {
            return string.Empty;
        }
    }
    public override string GetFirmwareVersion()
    {
        try
        {
            return SnmpHelper.GetResponse(".1.3.6.1.4.1.297.1.111.1.81.1.1.2.1", printerDevice).ToString();
        }
        catch
        {
            return string.Empty;
        }
    }

    public override void LoadCountersList() 
    {
        base.LoadCountersList();
        Counter countPrint = new Counter(CounterType.PRINT);
        // The chained assignment stores the mono read in Mono and then in Total, so Color is never
        // set here; for example, a read of 5000 gives 5000 for both. The copy counter below
        // follows the same pattern.
        countPrint.Total = countPrint.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.297.1.111.1.43.1.1.2.8", printerDevice);
        Statistic.AddCounter(printerDevice, countPrint);

        Counter countCopy = new Counter(CounterType.COPIES);
        countCopy.Total = countCopy.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.297.1.111.1.43.1.1.2.29", printerDevice);
        Statistic.AddCounter(printerDevice, countCopy);

        Counter countScan = new Counter(CounterType.SCAN);
        countScan.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.297.1.111.1.43.1.1.2.21", printerDevice);
        Statistic.AddCounter(printerDevice, countScan);
    }

    public override void LoadSuppliesList()
    {
        base.LoadSuppliesList();
    }
}
