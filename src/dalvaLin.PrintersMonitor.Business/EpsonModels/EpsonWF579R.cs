/*
 * Reports statistics for one Epson model. Capability flags are fixed values written onto the
 * shared PrinterDevice, while the serial number, firmware and counters are read over SNMP through
 * SnmpHelper. Supplies and the base counter list come from a fresh EpsonDefaultEngine built on
 * each call, and LoadCountersList then appends a black-images counter built from four direct
 * queries. Nothing here catches exceptions, so a failed query or conversion reaches the caller.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels;

public class EpsonWF579R : EpsonStatistics
{
    #region - Construtor =======================================================
    
    /// <summary>
    /// Stores the device in the inherited field that every other method reads and writes, so it has
    /// to run before them; the debug line records which device is being read.
    /// </summary>
    public EpsonWF579R(PrinterDevice printerDevice)
    {
        this.printerDevice = printerDevice;
        AgentSDK.Log.Debug($"Reading => {printerDevice.Manufacturer}, {printerDevice.Model}, {printerDevice.IpAddressResolved}");
    }

    #endregion

    #region - Overriden ========================================================

    /// <summary>
    /// The flags are constants for this model and make no device query.
    /// </summary>
    public override void GetIsCopier() {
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

    public override string GetSerialNumber()
    {
        string serialNumber = SnmpHelper.GetResponse(@".1.3.6.1.4.1.1248.1.2.2.1.1.1.5.1", printerDevice).ToString();

        return serialNumber;
    }

    public override string GetFirmwareVersion()
    {
        var firmware = SnmpHelper.GetResponse(@".1.3.6.1.4.1.1248.1.2.2.2.1.1.2.1.1", printerDevice).ToString();
        var firmLetter = SnmpHelper.GetResponse(@".1.3.6.1.4.1.1248.1.2.2.2.1.1.2.1.3", printerDevice).ToString();

        // Joins the two replies with a single space, e.g. "AB12" and "C" give "AB12 C".
        return firmware + " " + firmLetter;
    }

    #endregion  

    #region - Public features ==================================================

    public override void LoadSuppliesList()
    {
        var _epsonDefaultEngine = new EpsonDefaultEngine(printerDevice);
        _epsonDefaultEngine.LoadSuppliesList();
    }


    public override void LoadCountersList()
    {
        var _epsonDefaultEngine = new EpsonDefaultEngine(printerDevice);
        _epsonDefaultEngine.LoadCountersList();

        //BlackImages Process                
        Counter blackImagesCounter = new Counter();
        blackImagesCounter.Type = CounterType.BLACKIMG;
        // Each half is the sum of two table entries converted with Convert.ToInt32, so a reply
        // that is not an integer throws here.
        blackImagesCounter.Total = Convert.ToInt32(SnmpHelper.GetResponse(@".1.3.6.1.4.1.1248.1.4.2.6.1.1.4.3.1", printerDevice).ToString())
                                 + Convert.ToInt32(SnmpHelper.GetResponse(@".1.3.6.1.4.1.1248.1.4.2.6.1.1.4.3.2", printerDevice).ToString());

        blackImagesCounter.Color = Convert.ToInt32(SnmpHelper.GetResponse(@".1.3.6.1.4.1.1248.1.4.2.6.1.1.7.3.1", printerDevice).ToString())
                                 + Convert.ToInt32(SnmpHelper.GetResponse(@".1.3.6.1.4.1.1248.1.4.2.6.1.1.7.3.2", printerDevice).ToString());
        
        // Mono is derived, not queried. With Total 700 + 500 = 1200 and Color 200 + 100 = 300,
        // Mono is 900. Nothing clamps it, so a Color sum above Total gives a negative value.
        blackImagesCounter.Mono = blackImagesCounter.Total - blackImagesCounter.Color;
       
        Statistic.AddCounter(printerDevice, blackImagesCounter);
    }

    #endregion
}
