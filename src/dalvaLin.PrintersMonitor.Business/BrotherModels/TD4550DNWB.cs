/*
 * Reports a monochrome device with no copy, fax, duplex or scan support and reads two firmware
 * strings. It parses the maintenance byte string into supplies and collects total, A4 and
 * printed-area counters. Supplies go through PrivateMibInfoMaintenance after the raw bytes are
 * normalised, and the base loader is used when the device returns nothing. The area counter comes
 * from BrotherHexInfo.Split run over the .10.0 maintenance string.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels.Engines;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels.Parsers;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System;
using System.Collections.Generic;
using System.Text;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels;

public class TD4550DNWB : BrotherStatistics
{
    #region  Constructors
    public TD4550DNWB(PrinterDevice printerDevice)
    {
        PrinterDevice = printerDevice;
        AgentSDK.Log.Debug($"Reading => {PrinterDevice.Manufacturer}, {PrinterDevice.Model}, {PrinterDevice.IpAddressResolved}");
    }
    #endregion

    #region public override methods
    public override void GetIsCopier()
        => PrinterDevice.IsCopier = false;

    public override void GetIsFax()
        => PrinterDevice.IsFax = false;

    public override void GetIsColor()
        => PrinterDevice.IsColor = false;

    public override void GetIsDuplex()
        => PrinterDevice.IsDuplex = false;

    public override void GetIsScan()
        => PrinterDevice.IsScan = false;

    public override string GetFirmwareVersion()
    {
        var firmwareText1 = SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.4.3.99.3.1.6.1.2.5", PrinterDevice).ToString();

        // Keeps the text starting two characters past the first '=', turns quotes into spaces and
        // trims, so a response such as x = "1.05" yields 1.05.
        var statusFm1 = firmwareText1.Substring(firmwareText1.IndexOf('=') + 2).Replace('\"', ' ').Trim();

        var firmwareText2 = SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.4.3.99.3.1.6.1.2.7", PrinterDevice).ToString();

        var statusFm2 = firmwareText2.Substring(firmwareText2.IndexOf('=') + 2).Replace('\"', ' ').Trim();

        // The two firmware parts are joined with '¬' as the separator.
        return statusFm1 + "¬" + statusFm2;
    }

    public override void LoadSuppliesList()
    {
        string brInfoMaintenance = SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.8.0", PrinterDevice).ToString();

        // An empty or blank response falls back to the base class loader.
        if (brInfoMaintenance.Trim() == string.Empty)
        {
            base.LoadSuppliesList();
            return;
        }

        try
        {
            // When the text contains no ff byte in either space or hyphen form, the value is
            // re-read as a raw byte array and rendered hyphenated, e.g. 01-04-20-20.
            if (!brInfoMaintenance.ToLower().Contains(" ff") && !brInfoMaintenance.ToLower().Contains("-ff"))
            {
                brInfoMaintenance = BitConverter.ToString(SnmpHelper.GetResponseArray(
                ".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.8.0", PrinterDevice) as byte[]).Trim();
                // 20 bytes right after the 01-04, 01-03 and 01-02 prefixes become 00. The longest
                // pattern is replaced first, so a shorter pattern cannot change only the first 20
                // of a longer run.
                brInfoMaintenance = brInfoMaintenance.Replace("01-04-20-20-20", "01-04-00-00-00")
                .Replace("01-04-20-20", "01-04-00-00")
                .Replace("01-04-20", "01-04-00");
                brInfoMaintenance = brInfoMaintenance.Replace("01-03-20-20", "01-03-00-00")
                .Replace("01-03-20", "01-03-00");
                brInfoMaintenance = brInfoMaintenance.Replace("01-02-20", "01-02-00");
            }

            // ReadbyteInfoMaintenace turns the separated text into bytes. Any failure in this
            // block is rethrown with the raw maintenance string in the message.
            var parser = new PrivateMibInfoMaintenance(ReadbyteInfoMaintenace(brInfoMaintenance));
            parser.DoParser();
            PrinterDevice.SuppliesList = parser.SuppliesList;
        }
        catch (Exception ex)
        {
            throw new Exception($"brInfoMaintenance = {brInfoMaintenance}" + $"\r\nFalha ao realizar parser do info maintenance: {ex.Message} Stack trace: {ex.StackTrace}");
        }

        // Only the first Fuser or LiquidInk supply is relabelled Thermal; the break leaves any
        // later one unchanged.
        foreach (var supply in PrinterDevice.SuppliesList)
        {
            if (supply.Type == SupplyType.Fuser || supply.Type == SupplyType.LiquidInk)
            {
                supply.Description = "Thermal";
                supply.Type = SupplyType.Thermal;
                break;
            }
        }
    }

    public override void LoadCountersList()
    {
        var counterGeneral = new Counter(CounterType.PrintedTotal);
        counterGeneral.Total = SnmpHelper.GetResponseInt32(OidGeneral, PrinterDevice);
        Statistic.AddCounter(PrinterDevice, counterGeneral);


        var counterA4 = new Counter(CounterType.PrintedA4);
        // A4 is counted as all mono: Total and Mono get the same reading.
        counterA4.Total = counterA4.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.3.3.9.1.7.2.1", PrinterDevice);
        Statistic.AddCounter(PrinterDevice, counterA4);

        var counterTotalSquareMeters = new Counter(CounterType.TotalAreaPrinted);

        var tmpInfoMaintenance = SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.10.0", PrinterDevice).ToString();
        // Encoding the text as ISO-8859-1 maps each character back to one byte, and
        // BitConverter.ToString renders the bytes hyphenated.
        var brInfoMaintenance = Encoding.GetEncoding("iso-8859-1").GetBytes(tmpInfoMaintenance.Trim());
        var hexInfo_IM = BitConverter.ToString(brInfoMaintenance);


        // Split reads groups of 7 fields: id, tag, length, then that many value bytes joined as
        // hex. So id-01-04-00-00-01-F4 gives Value 500 before any status remapping. The '-' retry
        // runs when the space split returns null or fewer than two items.
        var parser = BrotherHexInfo.Split(hexInfo_IM, ' ', 7);

        if (parser == null || parser.Count < 2)
        {
            parser = BrotherHexInfo.Split(hexInfo_IM, '-', 7);
        }

        // If both splits fail, no area counter is added.
        if (parser == null)
        {
            return;
        }

        // Only the first TotalSquareMeters item is added, with Mono equal to Total. When none is
        // present, no area counter is reported.
        foreach (var item in parser)
        {
            if (item.Id == Enums.BrotherHexId.TotalSquareMeters)
            {
                counterTotalSquareMeters.Total = item.Value;
                counterTotalSquareMeters.Mono = counterTotalSquareMeters.Total;
                Statistic.AddCounter(PrinterDevice, counterTotalSquareMeters);
                break;
            }
        }

    }
    #endregion

    #region private methods
    /// <summary>
    /// Splits on '-' and falls back to spaces when that leaves a single piece. Every piece must be
    /// a hex byte, or byte.Parse throws.
    /// </summary>
    private static List<byte> ReadbyteInfoMaintenace(string brInfoMaintenance)
    {
        var bytes = new List<byte>();
        var values = brInfoMaintenance.Trim().Split('-');
        if (values.Length == 1)
        {
            values = brInfoMaintenance.Trim().Split(' ');
        }
        foreach (var value in values)
        {
            bytes.Add(byte.Parse(value, System.Globalization.NumberStyles.HexNumber));
        }
        return bytes;
    }
    #endregion
}
