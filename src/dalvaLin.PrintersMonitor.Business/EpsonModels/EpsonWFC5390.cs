/*
 * Describes a model reported as colour and duplex but not copier, fax or scan, using fixed flags
 * written onto the shared PrinterDevice. Counters come from EpsonDefaultEngineV2 and supplies from
 * EpsonDefaultEngine, each built fresh on every call. Firmware and serial number are read directly
 * over SNMP, and only the firmware read falls back to an empty string on failure.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels;

public class EpsonWFC5390 : EpsonStatistics
{
    #region - Construtor =======================================================
    
    /// <summary>
    /// Sets the inherited device field that the other methods depend on, so it runs before them.
    /// </summary>
    public EpsonWFC5390(PrinterDevice printerDevice)
    {
        this.printerDevice = printerDevice;
        AgentSDK.Log.Debug($"Reading => {printerDevice.Manufacturer}, {printerDevice.Model}, {printerDevice.IpAddressResolved}");
    }

    #endregion

    #region - Overriden ========================================================

    /// <summary>
    /// Fixed per model: false reports no copier, and the fax and scan flags below follow the same
    /// rule.
    /// </summary>
    public override void GetIsCopier() 
    {
        printerDevice.IsCopier = false;
    }

    public override void GetIsDuplex()
    {
        printerDevice.IsDuplex = true;
    }

    public override void GetIsColor()
    {
        printerDevice.IsColor = true;
    }

    public override void GetIsFax() 
    {
        printerDevice.IsFax = false;
    }

    public override void GetIsScan() 
    {
        printerDevice.IsScan = false;
    }

    public override string GetFirmwareVersion()
    {
        // An exception from either query returns an empty string, never a partial value such as
        // the first part alone.
        try
        {
            var firmware = SnmpHelper.GetResponse(@".1.3.6.1.4.1.1248.1.2.2.2.1.1.2.1.1", printerDevice).ToString();
            var firmLetter = SnmpHelper.GetResponse(@".1.3.6.1.4.1.1248.1.2.2.2.1.1.2.1.3", printerDevice).ToString();
            return $"{firmware} {firmLetter}";
        }
        catch {
            return string.Empty;
        }
    }

    #endregion  

    #region - Public features ==================================================

    public override void LoadCountersList()
    {

        // Counters use the V2 engine, unlike supplies, and nothing is added or removed afterwards.
        EpsonDefaultEngineV2 _epsonDefaultEngine = new EpsonDefaultEngineV2(printerDevice);
        _epsonDefaultEngine.LoadCountersList();
    }

    public override void LoadSuppliesList()
    {
        var _epsonDefaultEngine = new EpsonDefaultEngine(printerDevice);
        _epsonDefaultEngine.LoadSuppliesList();
    }
      
    public override string GetSerialNumber()
    {
        // This read has no try/catch, so a failed query reaches the caller, unlike
        // GetFirmwareVersion above.
        var _epsonSerialNumber = SnmpHelper.GetResponse(@".1.3.6.1.4.1.1248.1.2.2.1.1.1.5.1", printerDevice);

        return _epsonSerialNumber.ToString();
    }
    #endregion
}
