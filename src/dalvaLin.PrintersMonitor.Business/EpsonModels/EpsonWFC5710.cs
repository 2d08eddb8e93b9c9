/*
 * Reports statistics for one Epson model whose capability flags are all set true without querying
 * the device. Firmware comes from the base class and has its dot-separated parts reordered. The
 * serial number is read over SNMP, and both fall back to an empty string on any exception.
 * Counters start from a fresh EpsonDefaultEngine. The first black-images counter it produced is
 * then replaced by one assembled from four direct queries.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels;

public class EpsonWFC5710 : EpsonStatistics
{
    #region - Construtor =======================================================

    /// <summary>
    /// Sets the inherited device field that every method below reads, so it must run before them.
    /// </summary>
    public EpsonWFC5710(PrinterDevice printerDevice)
    {
        this.printerDevice = printerDevice;
        AgentSDK.Log.Debug($"Reading => {printerDevice.Manufacturer}, {printerDevice.Model}, {printerDevice.IpAddressResolved}");
    }

    #endregion

    #region - Overriden ========================================================

    public override void GetIsCopier() {
        printerDevice.IsCopier = true;
    }

    public override void GetIsDuplex()
    {
        printerDevice.IsDuplex = true;
    }

    public override void GetIsColor()
    {
        printerDevice.IsColor = true;
    }

    public override void GetIsFax() {
        printerDevice.IsFax = true;
    }

    public override void GetIsScan() {
        printerDevice.IsScan = true;
    }

    public override string GetFirmwareVersion()
    {
        try
        {
            // Reorders the base value's parts as third, first, second: "1.23.XY" becomes "XY
            // 1.23". Parts after the third are dropped. Fewer than three parts throws
            // IndexOutOfRangeException, and a null base value throws NullReferenceException. The
            // catch turns both into an empty string.
            string epsonFirmwareVersion = base.GetFirmwareVersion();
            string[] epsonFirmwareVersionSplittado = epsonFirmwareVersion.Split('.');
            string epsonFirmwareVersionvalor1 = epsonFirmwareVersionSplittado[2];
            string epsonFirmwareVersionvalor2 = epsonFirmwareVersionSplittado[0];
            string epsonFirmwareVersionvalor3 = epsonFirmwareVersionSplittado[1];
            return $"{epsonFirmwareVersionvalor1} {epsonFirmwareVersionvalor2}.{epsonFirmwareVersionvalor3}";
        }
        catch
        {
            return string.Empty;
        }
    }

    public override string GetSerialNumber()
    {
        try
        {
            string serialNumber = SnmpHelper.GetResponse(@".1.3.6.1.4.1.1248.1.2.2.1.1.1.5.1", printerDevice).ToString();
            return serialNumber;
        }
        catch
        {
            return string.Empty;
        }
    }
    #endregion  

    #region - Public features ==================================================

    public override void LoadCountersList()
    {
        var _epsonDefaultEngine = new EpsonDefaultEngine(printerDevice);
        _epsonDefaultEngine.LoadCountersList();

        // Retira os contadores para sobrescrev-los
        foreach(Counter cnt in printerDevice.CountersList.ToList()) {
            if (cnt.Type == CounterType.BLACKIMG) {
                printerDevice.CountersList.Remove(cnt);
                // Stops at the first match, so only one BLACKIMG entry is removed before the
                // replacement is added.
                break;
            }
        }

        //BlackImages Process
        Counter blackImagesCounter = new(CounterType.BLACKIMG);
        blackImagesCounter.Total = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.1248.1.4.2.6.1.1.4.3.1", printerDevice)
                                 + SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.1248.1.4.2.6.1.1.4.3.2", printerDevice);

        blackImagesCounter.Color = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.1248.1.4.2.6.1.1.7.3.1", printerDevice)
                                 + SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.1248.1.4.2.6.1.1.7.3.2", printerDevice);

        // With Total 1200 and Color 300, Mono is 900. The subtraction is not clamped, so a Color
        // sum above Total gives a negative value.
        blackImagesCounter.Mono = blackImagesCounter.Total - blackImagesCounter.Color;

        Statistic.AddCounter(printerDevice, blackImagesCounter);

    }

    public override void LoadSuppliesList()
    {
        var _epsonDefaultEngine = new EpsonDefaultEngine(printerDevice);
        _epsonDefaultEngine.LoadSuppliesList();
    }

    #endregion
}
