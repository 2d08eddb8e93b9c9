/*
 * Gathers statistics for one printer model through a single EpsonDefaultEngineV2, built in the
 * constructor and reused for firmware, serial number, counters and supplies. After the engine
 * loads supplies, each supply gets a reversed serial number read by its list position and a part
 * number with leading spaces removed. After the engine loads counters, a complete-impressions
 * counter is appended.
 */
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using PrinterDevice = dalvaLin.Monitor.Business.PrinterDevice;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels;

public class EpsonWF6090 : EpsonStatistics
{
    /// <summary>
    /// This shared engine is bound to the same PrinterDevice and is used by every override, so it
    /// must be set before any of them runs.
    /// </summary>
    private EpsonDefaultEngineV2 _engineV2;

    public EpsonWF6090(PrinterDevice printerDevice)
    {
        this.printerDevice = printerDevice;
        _engineV2 = new EpsonDefaultEngineV2(this.printerDevice);
        FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
    }

    public override string GetFirmwareVersion()
    {
        return _engineV2.GetFirmwareVersion();
    }

    public override string GetSerialNumber()
    {
        return _engineV2.GetSerialNumber();
    }

    public override void LoadSuppliesList()
    {
        _engineV2.LoadSuppliesList();

        var countSupplies = 1;

        foreach (var supply in this.printerDevice.SuppliesList)
        {
            // The index is the 1-based list position, so the first supply reads index 1.
            supply.SerialNumber = GetSerialNumberSupplies(countSupplies);
            countSupplies++;
            // Only leading whitespace is stripped; trailing characters stay as the engine read
            // them.
            supply.PartNumber = supply.PartNumber.TrimStart();
        }
    }

    public override void LoadCountersList()
    {
        _engineV2.LoadCountersList();

        Counter counter = new Counter(CounterType.CompleteImpressions);
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.8", this.printerDevice);

        Statistic.AddCounter(this.printerDevice, counter);
    }

    private string GetSerialNumberSupplies(int index)
    {
        // Returns the serial reversed, e.g. "X9Y" becomes "Y9X".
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
