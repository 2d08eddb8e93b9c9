/*
 * Adapts the generic HP statistics reader to one colour laser model. Capability flags are fixed
 * values rather than queried ones, while firmware, supply part numbers and counters are read over
 * SNMP for the device set in the constructor. LoadSuppliesList lets the base class build the
 * supply list first, then patches part numbers and types in place. LoadCountersList hands off to
 * two engine helpers that write into the same device.
 */
using System;
using System.Collections.Generic;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System.Linq;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels;

public class HPColorLaserJetCP4020 : HPStatistics
{
    public HPColorLaserJetCP4020(PrinterDevice printerDevice)
    {
        device = printerDevice;
        AgentSDK.Log.Debug($"Reading => {device.Manufacturer}, {device.Model}, {device.IpAddressResolved}");
    }

    public override string GetFirmwareVersion()
    {
        try
        {
            var firmware = SnmpHelper
                .GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.5.0", device)
                .ToString()
                .Replace(" ", "")
                .Remove(0, 2);

            // A response containing this marker is returned as is. Any other response is treated
            // as hex pairs, decoded by HexStringToString, and loses its first two decoded
            // characters. Any exception along the way, such as a failed read or bad hex, gives an
            // empty string.
            if (!firmware.Contains("20140127"))
                firmware = HexStringToString(firmware).Remove(0, 2);

            return firmware;
        }
        catch
        {
            return string.Empty;
        }
    }

    public override void GetIsCopier()
    {
        device.IsCopier = false;
    }

    public override void GetIsFax()
    {
        device.IsFax = false;
    }

    public override void GetIsColor()
    {
        device.IsColor = true;
    }

    public override void GetIsDuplex()
    {
        device.IsDuplex = true;
    }

    public override void GetIsScan()
    {
        device.IsScan = false;
    }

    public override void LoadSuppliesList()
    {
        base.LoadSuppliesList();

        // Toners are matched on colorant name, ignoring case. Each colour reads its part number
        // from its own index of the standard Printer MIB supply description column, from black at
        // 1 to yellow at 4.
        foreach (var supply in device.SuppliesList)
        {
            if (supply.Type == SupplyType.Toner && supply.ColorantValue.ToLower().Equals("black"))
                supply.PartNumber =
                    SnmpHelper
                        .GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.1", device)
                        .ToString();

            if (supply.Type == SupplyType.Toner && supply.ColorantValue.ToLower().Equals("cyan"))
                supply.PartNumber =
                    SnmpHelper
                        .GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.2", device)
                        .ToString();

            if (supply.Type == SupplyType.Toner && supply.ColorantValue.ToLower().Equals("magenta"))
                supply.PartNumber =
                    SnmpHelper
                        .GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.3", device)
                        .ToString();

            if (supply.Type == SupplyType.Toner && supply.ColorantValue.ToLower().Equals("yellow"))
                supply.PartNumber =
                    SnmpHelper
                        .GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.4", device)
                        .ToString();

            // Transfer and collection entries are matched on description, not type, and a
            // fixed-length prefix of 22 or 25 characters is cut off their text. The fuser kit is
            // only retyped and keeps whatever part number the base class gave it.
            if (supply.Description.ToLower().Contains("image transfer kit"))
            {
                supply.PartNumber =
                    SnmpHelper
                        .GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.5", device)
                        .ToString()
                        .Remove(0, 22);

                supply.Type = SupplyType.Transfer;
            }

            if (supply.Description.ToLower().Contains("image fuser kit"))
            {
                supply.Type = SupplyType.FuserKit;
            }

            if (supply.Description.ToLower().Contains("toner collection unit"))
            {
                supply.PartNumber =
                    SnmpHelper
                        .GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.7", device)
                        .ToString()
                        .Remove(0, 25);

                supply.Type = SupplyType.MixCollector;
            }
        }
    }

    public override void LoadCountersList()
    {
        new HPNewA4Units(device).LoadCountersList();
        new HPFutureSmartDefault(device).LoadCountersList();
    }

    /// <summary>
    /// A regex splits the text after every second character but not at the end, and each chunk is
    /// parsed as a hex byte and cast to a char, so "4142" becomes "AB". An odd-length input leaves
    /// a one-digit last chunk, which still parses.
    /// </summary>
    private string HexStringToString(string hexString)
    {
        var helper =
            from t in System.Text.RegularExpressions.Regex.Split(hexString, "(?<=\\G..)(?!$)")
            select (char)Convert.ToByte(t, 16);

        return string.Join(string.Empty, helper);
    }
}
