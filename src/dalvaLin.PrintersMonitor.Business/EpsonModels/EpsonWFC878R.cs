/*
 * Reads one Epson model's capability flags, firmware, serial number, supplies and counters over
 * SNMP onto the shared PrinterDevice. Firmware and serial number are read directly from vendor
 * OIDs, not through the engine. Supplies come entirely from a fresh engine. Counters take the
 * engine's output and replace its BLACKIMG entry with one built from single OID rows.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels;

/// <summary>
/// Status reader for this model. The serial number is passed through ClearSerialNumber, and
/// BLACKIMG reads only row .1.
/// </summary>
public class EpsonWFC878R : EpsonStatistics
{
    #region - Construtor =======================================================
    
    public EpsonWFC878R(PrinterDevice printerDevice)
    {
        // The device is kept in the inherited field, which every method of this class reads or
        // writes.
        this.printerDevice = printerDevice;
        AgentSDK.Log.Debug($"Reading => {printerDevice.Manufacturer}, {printerDevice.Model}, {printerDevice.IpAddressResolved}");
    }

    #endregion

    #region - Overriden ========================================================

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

    public override string GetFirmwareVersion()
    {
        // Neither read is wrapped in a try/catch, so a failure propagates. The result is the two
        // values joined by a single space.
        var firmware = SnmpHelper.GetResponse(@".1.3.6.1.4.1.1248.1.2.2.2.1.1.2.1.1", printerDevice).ToString();
        var firmLetter = SnmpHelper.GetResponse(@".1.3.6.1.4.1.1248.1.2.2.2.1.1.2.1.3", printerDevice).ToString();

        return firmware + " " + firmLetter;
    }

    public override string GetSerialNumber()
    {
        // A failed read throws here before ClearSerialNumber is reached.
        var serialNumber = SnmpHelper.GetResponse(@".1.3.6.1.4.1.1248.1.2.2.1.1.1.5.1", printerDevice).ToString();
        serialNumber = ClearSerialNumber(serialNumber);

        return serialNumber;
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
        // The engine has to run first, so the loop below can find and drop its BLACKIMG counter.
        _epsonDefaultEngine.LoadCountersList();

        // Removes only the first engine BLACKIMG counter, working on a copy of the list.
        foreach (Counter cnt in printerDevice.CountersList.ToList())
        {
            if (cnt.Type == CounterType.BLACKIMG)
            {
                printerDevice.CountersList.Remove(cnt);
                break;
            }
        }

        //BlackImages Process                
        Counter blackImagesCounter = new Counter();
        // The type is assigned after the parameterless constructor runs, which gives the same
        // result as passing the type to the constructor.
        blackImagesCounter.Type = CounterType.BLACKIMG;
        // Unlike the sibling models, only row .1 is read for Total and Color, with no second row
        // added. Convert.ToInt32 throws on non-numeric responses.
        blackImagesCounter.Total = Convert.ToInt32(SnmpHelper.GetResponse(@".1.3.6.1.4.1.1248.1.4.2.6.1.1.4.3.1", printerDevice).ToString());

        blackImagesCounter.Color = Convert.ToInt32(SnmpHelper.GetResponse(@".1.3.6.1.4.1.1248.1.4.2.6.1.1.7.3.1", printerDevice).ToString());

        // Worked example: Total 800 and Color 300 give Mono 500.
        blackImagesCounter.Mono = blackImagesCounter.Total - blackImagesCounter.Color;

        Statistic.AddCounter(printerDevice, blackImagesCounter);
    }

    #endregion
}
