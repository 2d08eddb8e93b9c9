/*
 * Passes firmware, serial and counters to one EpsonDefaultEngine, then adds an ImpPrinted counter
 * read from a single vendor row. After the engine loads supplies, each supply gets a serial number
 * from a vendor table by its position. Each supply's part number also loses its leading
 * whitespace.
 */
using System;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels;

public class EpsonWFR5190 : EpsonStatistics
{
    private EpsonDefaultEngine _epsonDefaultEngine;

    public EpsonWFR5190(PrinterDevice printerDevice)
    {
        this.printerDevice = printerDevice;
        AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");

        _epsonDefaultEngine = new EpsonDefaultEngine(this.printerDevice);
    }

    public override string GetFirmwareVersion() => _epsonDefaultEngine.GetFirmwareVersion();

    public override string GetSerialNumber() => _epsonDefaultEngine.GetSerialNumber();

    public override void LoadCountersList()
    {
        _epsonDefaultEngine.LoadCountersList();
        var counter = new Counter(CounterType.ImpPrinted);
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.8", printerDevice);
        Statistic.AddCounter(printerDevice, counter);
    }

    public override void LoadSuppliesList()
    {
        _epsonDefaultEngine.LoadSuppliesList();
        // j is a 1-based row number tied to list position, so the first supply reads row 1, the
        // second reads row 2, and so on.
        var j = 1;
        foreach (var supply in printerDevice.SuppliesList)
        {
            supply.SerialNumber = GetSerialNumberSupplies(j);

            j += 1;
            supply.PartNumber = supply.PartNumber.TrimStart();
        }
    }

    private string GetSerialNumberSupplies(int index)
    {
        var sNumber =
            SnmpHelper.GetResponse(".1.3.6.1.4.1.1248.1.2.2.28.1.1.9.1." + index.ToString(), printerDevice).ToString();
        // A reply equal to "epson" in any letter case counts as no serial. Any other reply is
        // returned with its characters reversed, so "AB12" becomes "21BA".
        if (sNumber.ToLower().Equals("epson")) return string.Empty;
        var charArray = sNumber.ToCharArray();
        sNumber = "";
        for (var i = charArray.Length - 1; i >= 0; i--) sNumber += charArray[i];

        return sNumber;
    }
}
