/*
 * Reads page and usage counters over SNMP for the device in PrinterDevice and reports each one
 * through Statistic.AddCounter. Supplies are delegated to an HL3040CN loader, and the device is
 * marked as fax, copier and scanner. Every counter value is read as text and parsed with
 * int.TryParse, so an unreadable or non-numeric response leaves that field unset instead of
 * throwing.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels;

public class MFC_J6510DW : BrotherStatistics
{
    public MFC_J6510DW(PrinterDevice printerDevice)
    {
        PrinterDevice = printerDevice;

        AgentSDK.Log.Debug($"Reading => {PrinterDevice.Manufacturer}, {PrinterDevice.Model}, {PrinterDevice.IpAddressResolved}");
    }

    public override void LoadSuppliesList()
    {
        AgentSDK.Log.Debug(PrinterDevice.Model + " using HL3040CN's supplies loader");

        // Supplies are loaded by an HL3040CN instance that shares this PrinterDevice.
        var hl3040CN = new HL3040CN(PrinterDevice);

        hl3040CN.LoadSuppliesList();
    }

    public override void LoadCountersList()
    {
        var printerCounter = new Counter(CounterType.PrintedTotal);
        // value is reused for every TryParse below. Each assignment sits inside its own if, so a
        // failed parse never copies an earlier reading into a field.
        int value;
        if (int.TryParse(SnmpHelper.GetResponse(OidGeneral, PrinterDevice).ToString(), out value))
        {
            printerCounter.Total = value;
        }
        Statistic.AddCounter(PrinterDevice, printerCounter);

        var counterA4 = new Counter(CounterType.PrintedA4);
        if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.1", PrinterDevice).ToString(), out value))
        {
            counterA4.Total = value;
        }

        // Mono and Color are each read from their own OID (.3 and .2 here) rather than derived, so
        // Total need not equal their sum.
        if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.3", PrinterDevice).ToString(), out value))
        {
            counterA4.Mono = value;
        }

        if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.2", PrinterDevice).ToString(), out value))
        {
            counterA4.Color = value;
        }
        Statistic.AddCounter(PrinterDevice, counterA4);

        var counterLetter = new Counter(CounterType.PrintedLetter);
        if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.4", PrinterDevice).ToString(), out value))
        {
            counterLetter.Total = value;
        }

        if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.6", PrinterDevice).ToString(), out value))
        {
            counterLetter.Mono = value;
        }

        if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.5", PrinterDevice).ToString(), out value))
        {
            counterLetter.Color = value;
        }
        Statistic.AddCounter(PrinterDevice, counterLetter);

        var counterLegal = new Counter(CounterType.PrintedLegal);
        if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.7", PrinterDevice).ToString(), out value))
        {
            counterLegal.Total = value;
        }

        // Legal reads only Total and Mono; its Color is never set.
        if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.9", PrinterDevice).ToString(), out value))
        {
            counterLegal.Mono = value;
        }
        Statistic.AddCounter(PrinterDevice, counterLegal);

        // The next two counters read indexes 1 to 4 of the .52.1.1.3 column as fixed positions and
        // compute Total as Mono + Color, so 40 and 60 give 100. A side that fails to parse keeps
        // its initial value in the sum.
        var counterMain = new Counter(CounterType.BeltLifeTotal);
        if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3.1", PrinterDevice).ToString(), out value))
        {
            counterMain.Mono = value;
        }

        if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3.2", PrinterDevice).ToString(), out value))
        {
            counterMain.Color = value;
        }
        counterMain.Total = counterMain.Mono + counterMain.Color;
        Statistic.AddCounter(PrinterDevice, counterMain);

        var counterWasteL1 = new Counter(CounterType.WasteMonoL1);
        if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3.3", PrinterDevice).ToString(), out value))
        {
            counterWasteL1.Mono = value;
        }

        if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3.4", PrinterDevice).ToString(), out value))
        {
            counterWasteL1.Color = value;
        }
        counterWasteL1.Total = counterWasteL1.Mono + counterWasteL1.Color;
        Statistic.AddCounter(PrinterDevice, counterWasteL1);
    }

    /// <summary>
    /// The three capability overrides set their flags unconditionally, without querying the device.
    /// </summary>
    public override void GetIsFax()
    {
        PrinterDevice.IsFax = true;
    }

    public override void GetIsCopier()
    {
        PrinterDevice.IsCopier = true;
    }

    public override void GetIsScan()
    {
        PrinterDevice.IsScan = true;
    }
}
