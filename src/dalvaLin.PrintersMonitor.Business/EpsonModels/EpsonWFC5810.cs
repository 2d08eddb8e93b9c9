/*
 * Reports statistics for one Epson model using a single EpsonDefaultEngine created in the
 * constructor for counters and supplies. Capability flags are constants set true. Firmware comes
 * from the base class with its dot-separated parts reordered, and the serial number is read over
 * SNMP. Both return an empty string on any exception. After the engine loads counters, a
 * black-images counter built from four direct queries is added.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels;

public class EpsonWFC5810 : EpsonStatistics
{
    #region - Construtor =======================================================

    public EpsonWFC5810(PrinterDevice printerDevice)
    {
        this.printerDevice = printerDevice;
        // Created once so both list loaders share one engine for this device.
        _epsonDefaultEngine = new EpsonDefaultEngine(printerDevice);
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
            // Reorders "1.23.XY" into "XY 1.23". Fewer than three parts, or a null base value,
            // lands in the catch and yields an empty string.
            string epsonFirmwareVersion = base.GetFirmwareVersion();
            var valuesF = epsonFirmwareVersion.Split('.');
            return $"{valuesF[2]} {valuesF[0]}.{valuesF[1]}";
        } catch {
            return string.Empty;
        }
    }

    public override string GetSerialNumber()
    {
        try
        {
            // Reads the serial number from a different OID than the WF-579R, WF-C5390 and WF-C5710
            // classes in this folder use.
            string serialNumber = SnmpHelper.GetResponse(@".1.3.6.1.2.1.43.5.1.1.17.1", printerDevice).ToString();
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
        // Unlike WF-C5710 and WF-C5890, this method removes no BLACKIMG entry the engine may have
        // added before passing the new counter to Statistic.AddCounter.
        _epsonDefaultEngine.LoadCountersList();
        //BlackImages Process
        Counter blackImagesCounter = new(CounterType.BLACKIMG);
        // Total and Color are each the sum of two queries, accumulated with +=.
        blackImagesCounter.Total = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.1248.1.4.2.6.1.1.4.3.1", printerDevice);
        blackImagesCounter.Total += SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.1248.1.4.2.6.1.1.4.3.2", printerDevice);

        blackImagesCounter.Color = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.1248.1.4.2.6.1.1.7.3.1", printerDevice);
        blackImagesCounter.Color += SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.1248.1.4.2.6.1.1.7.3.2", printerDevice);

        // With Total 1200 and Color 300, Mono is 900. The result is not clamped at zero.
        blackImagesCounter.Mono = blackImagesCounter.Total - blackImagesCounter.Color;

        Statistic.AddCounter(printerDevice, blackImagesCounter);
    }

    public override void LoadSuppliesList()
    {
        _epsonDefaultEngine.LoadSuppliesList();
    }

    #endregion
    #region - Properties =======================================================

    private EpsonDefaultEngine _epsonDefaultEngine;

    #endregion
}
