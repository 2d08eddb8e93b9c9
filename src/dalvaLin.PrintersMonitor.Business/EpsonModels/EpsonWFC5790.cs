/*
 * Reports statistics for one Epson model through a single EpsonDefaultEngine created in the
 * constructor and reused by every data method. Capability flags are constants set true. Firmware
 * and serial number are delegated to the engine. Supplies and counters start from the engine's
 * lists and are then adjusted in place on the shared PrinterDevice. Ink supplies get serial
 * numbers from per-colour SNMP queries, and the engine's SCAN and BLACKIMG counters are replaced
 * with values read directly.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels;

public class EpsonWFC5790 : EpsonStatistics
{
    #region - Constructor ======================================================

    public EpsonWFC5790(PrinterDevice printerDevice)
    {
        this.printerDevice = printerDevice;
        AgentSDK.Log.Debug($"Reading => {printerDevice.Manufacturer}, {printerDevice.Model}, {printerDevice.IpAddressResolved}");
        // Built once and shared, so each method below goes through the same engine instance.
        _engine = new EpsonDefaultEngine(printerDevice);
    }

    #endregion

    #region - Override =========================================================

    public override void GetIsCopier()
    {
        printerDevice.IsCopier = true;
    }

    public override void GetIsFax()
    {
        printerDevice.IsFax = true;
    }

    public override void GetIsColor()
    {
        printerDevice.IsColor = true;
    }

    public override void GetIsDuplex()
    {
        printerDevice.IsDuplex = true;
    }

    public override void GetIsScan()
    {
        printerDevice.IsScan = true;
    }

    public override string GetFirmwareVersion()
    {
        return _engine.GetFirmwareVersion();
    }

    public override string GetSerialNumber()
    {
        return _engine.GetSerialNumber();
    }

    
    public override void LoadSuppliesList()
    {
        _engine.LoadSuppliesList();

        // Runs after the engine has filled SuppliesList and edits those entries in place.
        foreach (Supply supp in printerDevice.SuppliesList)
        {
            // The four checks are independent, not else-if, so a colorant naming two colours is
            // queried twice and keeps the later result. A null ColorantValue throws here, and
            // nothing catches it.
            if (supp.Type.Equals(SupplyType.ink) && supp.ColorantValue.ToLower().Contains("black"))
            {
                supp.SerialNumber = SnmpHelper.GetResponse(@".1.3.6.1.4.1.1248.1.2.2.28.1.1.9.1.1", printerDevice).ToString();
            }

            if (supp.Type.Equals(SupplyType.ink) && supp.ColorantValue.ToLower().Contains("cyan"))
            {
                supp.SerialNumber = SnmpHelper.GetResponse(@".1.3.6.1.4.1.1248.1.2.2.28.1.1.9.1.2", printerDevice).ToString();
            }

            if (supp.Type.Equals(SupplyType.ink) && supp.ColorantValue.ToLower().Contains("magenta"))
            {
                supp.SerialNumber = SnmpHelper.GetResponse(@".1.3.6.1.4.1.1248.1.2.2.28.1.1.9.1.3", printerDevice).ToString();
            }

            if (supp.Type.Equals(SupplyType.ink) && supp.ColorantValue.ToLower().Contains("yellow"))
            {
                supp.SerialNumber = SnmpHelper.GetResponse(@".1.3.6.1.4.1.1248.1.2.2.28.1.1.9.1.4", printerDevice).ToString();
            }
        }
    }

    public override void LoadCountersList()
    {
        _engine.LoadCountersList();

        // The ToList snapshot allows removal during the loop. There is no break, so every SCAN and
        // BLACKIMG entry goes, not just the first.
        foreach (Counter cnt in printerDevice.CountersList.ToList())
        {
            if (cnt.Type.Equals(CounterType.SCAN))
            {
                printerDevice.CountersList.Remove(cnt);
            }

            if (cnt.Type.Equals(CounterType.BLACKIMG))
            {
                printerDevice.CountersList.Remove(cnt);
            }
        }



        // Total and Color come from two separate queries, and Mono is derived below.
        Counter scanCounters = new(CounterType.SCAN)
        {
            Total = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.1248.1.2.2.27.6.1.4.1.1.1", printerDevice),
            Color = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.1248.1.2.2.27.6.1.5.1.1.1", printerDevice)
        };
        // For example, Total 500 and Color 120 give Mono 380. A Color above Total gives a negative
        // value.
        scanCounters.Mono = scanCounters.Total - scanCounters.Color;

        Statistic.AddCounter(printerDevice, scanCounters);

        //BlackImages Process
        Counter blackImagesCounter = new(CounterType.BLACKIMG);
        blackImagesCounter.Total = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.1248.1.4.2.6.1.1.4.3.1", printerDevice)
                                    + SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.1248.1.4.2.6.1.1.4.3.2", printerDevice);

        blackImagesCounter.Color = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.1248.1.4.2.6.1.1.7.3.1", printerDevice)
                                    + SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.1248.1.4.2.6.1.1.7.3.2", printerDevice);

        blackImagesCounter.Mono = blackImagesCounter.Total - blackImagesCounter.Color;

        Statistic.AddCounter(printerDevice, blackImagesCounter);
    }
    #endregion

    #region - Properties =======================================================

    /// <summary>
    /// Assigned only in the constructor and read by every delegating method.
    /// </summary>
    private EpsonDefaultEngine _engine;

    #endregion
}
