/*
 * Collects statistics for one printer model, using one EpsonDefaultEngine for supplies and
 * counters and reporting every capability flag as true. The serial number is read from a single
 * OID rather than from the engine. After the engine loads supplies, each supply gets a reversed
 * serial number read by its list position, and black ink entries get a position tag in their
 * description.
 */
using System;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using PrinterDevice = dalvaLin.Monitor.Business.PrinterDevice;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels;

public class EpsonWFC20590 : EpsonStatistics
{
    private EpsonDefaultEngine _defaultEngine;

    public EpsonWFC20590(PrinterDevice printerDevice)
    {
        this.printerDevice = printerDevice;
        _defaultEngine = new EpsonDefaultEngine(this.printerDevice);
        FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
    }

    public override void GetIsCopier()
    {
        this.printerDevice.IsCopier = true;
    }

    public override void GetIsFax()
    {
        this.printerDevice.IsFax = true;
    }

    public override void GetIsColor()
    {
        this.printerDevice.IsColor = true;
    }

    public override void GetIsDuplex()
    {
        this.printerDevice.IsDuplex = true;
    }

    public override void GetIsScan()
    {
        this.printerDevice.IsScan = true;
    }

    public override void LoadSuppliesList()
    {
        _defaultEngine.LoadSuppliesList();

        // count is the 1-based list position and advances for every supply, so it sets both the
        // serial index and the tag.
        var count = 1;
        foreach (var supply in this.printerDevice.SuppliesList)
        {
            supply.SerialNumber = GetSerialNumberSupplies(count);

            if (supply.Type == SupplyType.Ink && supply.ColorantValue.ToLower().Contains("black"))
            {
                // The tag is the supply's list position, not a count of black inks: a black ink
                // third in the list becomes [K3].
                supply.Description += " [K" + count + "]";
            }

            count++;
        }
    }

    public override void LoadCountersList()
    {
        _defaultEngine.LoadCountersList();
    }

    public override string GetSerialNumber()
    {
        return SnmpHelper.GetResponse(".1.3.6.1.2.1.43.5.1.1.17.1", this.printerDevice).ToString();
    }

    private string GetSerialNumberSupplies(int index)
    {
        // Returns the response string reversed, e.g. "Q7R" becomes "R7Q".
        var serialNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.1248.1.2.2.28.1.1.9.1." + index, this.printerDevice).ToString();
        
        char[] charArray = serialNumber.ToCharArray();
        serialNumber = String.Empty;

        for (int x = charArray.Length - 1; x >= 0; x--)
        {
            serialNumber += charArray[x];
        }
        
        return serialNumber;
    }
}
