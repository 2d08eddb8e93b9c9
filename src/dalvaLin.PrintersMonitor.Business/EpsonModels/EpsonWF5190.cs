/*
 * Collects statistics for one printer model by passing most SNMP reads to two Epson engine classes
 * and then adjusting what they produce. Counters and supplies come from a new
 * EpsonDefaultEngineV2, and firmware and serial number come from a new EpsonDefaultEngine. A new
 * engine is created on each call, always on the same PrinterDevice. After the engine call, this
 * class adds a complete-impressions counter and rewrites supply serial and part numbers. The
 * capability flags are fixed values, not device reads.
 */
using System;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using PrinterDevice = dalvaLin.Monitor.Business.PrinterDevice;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels;

public class EpsonWF5190 : EpsonStatistics
{
    public EpsonWF5190(PrinterDevice printerDevice)
    {
        this.printerDevice = printerDevice;
        FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
    }

    public override void LoadCountersList()
    {
        new EpsonDefaultEngineV2(this.printerDevice)
            .LoadCountersList();

        Counter counter = new Counter(CounterType.CompleteImpressions);
        // The total is one Int32 read from a vendor OID. It is added after the engine's counters,
        // so the engine call has to come first.
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.8", this.printerDevice);

        Statistic.AddCounter(this.printerDevice, counter);
    }

    public override void LoadSuppliesList()
    {
        new EpsonDefaultEngineV2(this.printerDevice)
            .LoadSuppliesList();

        // Serial numbers are looked up by list position: the first entry in SuppliesList uses
        // index 1, the second uses index 2, and so on. The list order therefore decides which
        // serial each supply receives.
        var countSupplies = 1;

        foreach (var supply in this.printerDevice.SuppliesList)
        {
            supply.SerialNumber = GetSerialNumberSupplies(countSupplies);
            countSupplies++;

            if (supply.Type == SupplyType.Ink)
            {
                // Only ink part numbers are blanked; other supply types keep the value the engine
                // set.
                supply.PartNumber = String.Empty;
            }
        }
    }

    public override string GetFirmwareVersion()
    {
        return new EpsonDefaultEngine(this.printerDevice)
            .GetFirmwareVersion();
    }

    public override string GetSerialNumber()
    {
        return new EpsonDefaultEngine(this.printerDevice)
            .GetSerialNumber();
    }

    public override void GetIsCopier()
    {
        this.printerDevice.IsCopier = false;
    }

    public override void GetIsFax()
    {
        this.printerDevice.IsFax = false;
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
        this.printerDevice.IsScan = false;
    }

    private string GetSerialNumberSupplies(int index)
    {
        // Reads the supply's serial string and returns it reversed character by character, e.g.
        // "AB12" becomes "21BA". An empty response gives an empty string.
        var serialNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.1248.1.2.2.28.1.1.9.1." + index, this.printerDevice).ToString();

        char[] charArray = serialNumber.ToCharArray();
        serialNumber = string.Empty;

        for (int x = charArray.Length - 1; x >= 0; x--)
        {
            serialNumber += charArray[x];
        }

        return serialNumber;
    }
}
