/*
 * Sets this model's flags as a mono copier with fax, scanning and duplex, and adds its own
 * firmware and supplies readers. GetFirmwareVersion reads four SNMP text values and joins them
 * into one string. LoadSuppliesList parses the same private byte payload as DCP7065DN, removes
 * toner/ink, laser unit and fuser unit entries, and sets Level from StatusRemain, and for some
 * entries Type, by matching description words in several languages. LoadCountersList uses the
 * inherited loader and then clears the first scan counter's Mono and Color.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels;

public class DCP8112DN : BrotherStatistics
{
    public DCP8112DN(PrinterDevice printerDevice)
    {
        Printer = printerDevice;
        AgentSDK.Log.Debug($"Reading => {Printer.Manufacturer}, {Printer.Model}, {Printer.IpAddressResolved}");
    }

    public override void GetIsCopier()
    {
        Printer.IsCopier = true;
    }

    public override void GetIsFax()
    {
        Printer.IsFax = true;
    }

    public override void GetIsColor()
    {
        Printer.IsColor = false;
    }

    public override void GetIsDuplex()
    {
        Printer.IsDuplex = true;
    }

    public override void GetIsScan()
    {
        Printer.IsScan = true;
    }

    public override string GetFirmwareVersion()
    {
        try
        {
            // Each of the four values goes through the inherited HexToString. The code then keeps
            // what follows the first '=', skipping that character and one more, turns quotes into
            // spaces and trims. For example, NAME = "ABC" gives ABC.
            string firmwareVersionHex =
                HexToString(SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.4.3.99.3.1.6.1.2.5", Printer));
            // With no '=', IndexOf returns -1 and only the first character is dropped. A '=' as
            // the very last character makes Substring throw, and the catch turns that into an
            // empty result.
            firmwareVersionHex = firmwareVersionHex
                .Substring(firmwareVersionHex.IndexOf('=') + 2)
                .Replace('"', ' ')
                .Trim();

            string firmwareCodeHex =
                HexToString(SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.4.3.99.3.1.6.1.2.6", Printer));
            firmwareCodeHex = firmwareCodeHex
                .Substring(firmwareCodeHex.IndexOf('=') + 2)
                .Replace('"', ' ')
                .Trim();

            string mainFirmwareVersionHex =
                HexToString(SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.4.3.99.3.1.6.1.2.7", Printer));
            mainFirmwareVersionHex = mainFirmwareVersionHex
                .Substring(mainFirmwareVersionHex.IndexOf('=') + 2)
                .Replace('"', ' ')
                .Trim();

            string mainFirmwareCodeHex =
                HexToString(SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.4.3.99.3.1.6.1.2.8", Printer));
            mainFirmwareCodeHex = mainFirmwareCodeHex
                .Substring(mainFirmwareCodeHex.IndexOf('=') + 2)
                .Replace('"', ' ')
                .Trim();

            // The result has the form "version code¬mainVersion mainCode", with '¬' dividing the
            // two pairs.
            return $"{firmwareVersionHex} {firmwareCodeHex}¬{mainFirmwareVersionHex} {mainFirmwareCodeHex}";

        }
        catch
        {
            // A failure in any one of the four reads makes the whole value empty rather than
            // partial.
            return string.Empty;
        }
    }
    
    public override void LoadSuppliesList()
    {
        // Parses the payload the same way as DCP7065DN. A blank response uses the inherited loader
        // and returns early, so none of the filtering below runs on that path.
        string binary = SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.8.0", Printer).ToString();
        if (binary.Trim() == string.Empty)
        {
            base.LoadSuppliesList();
            return;
        }

        try
        {
            string[] stringBinaries = null;
            if (!binary.ToLower().Contains(" ff") && !binary.ToLower().Contains("-ff"))
            {
                // The longest runs of 20 are replaced first, so the shorter patterns cannot split
                // them.
                binary = BitConverter.ToString(SnmpHelper.GetResponseArray(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.8.0", Printer) as byte[]).Trim();
                binary = binary.Replace("01-04-20-20-20", "01-04-00-00-00")
                    .Replace("01-04-20-20", "01-04-00-00")
                    .Replace("01-04-20", "01-04-00");
                binary = binary.Replace("01-03-20-20", "01-03-00-00")
                    .Replace("01-03-20", "01-03-00");
                binary = binary.Replace("01-02-20", "01-02-00");
            }

            // Hyphen-separated tokens are expected; if the text has no hyphen, it is split on
            // spaces.
            stringBinaries = binary.Trim().Split('-');
            if (stringBinaries.Length == 1)
            {
                stringBinaries = binary.Trim().Split(' ');
            }

            List<Byte> bytes = new List<Byte>();

            foreach (var currentByte in stringBinaries)
            {
                bytes.Add(Byte.Parse(currentByte, NumberStyles.HexNumber));
            }

            var pmim = new Engines.PrivateMibInfoMaintenance(bytes);
            pmim.DoParser();
            Printer.SuppliesList = pmim.SuppliesList;
        }
        catch
        {
            throw;
        }

        // The loop enumerates a ToList snapshot, so removing from Printer.SuppliesList does not
        // disturb it. A removed supply still goes through the later tests, which only change that
        // detached object.
        foreach (var supply in Printer.SuppliesList.ToList())
        {
            if (supply.Description.ToLower().Contains("toner/ink")
                || supply.Description.ToLower().Contains("laser unit")
                || supply.Description.ToLower().Contains("fuser unit"))
            {
                Printer.SuppliesList.Remove(supply);
            }

            // Drum, toner, fuser and laser words are matched in lower case in several languages,
            // and any match copies StatusRemain into Level.
            if (supply.Description.ToLower().Contains("drum")
                || supply.Description.ToLower().Contains("tambor")
                || supply.Description.ToLower().Contains("trommel")
                || supply.Description.ToLower().Contains("bęben")
                || supply.Description.ToLower().Contains("tamburo")
                || supply.Description.ToLower().Contains("tambouriner")
                || supply.Description.ToLower().Contains("druma"))
            {
                supply.Level = supply.StatusRemain;
            }

            if (supply.Description.ToLower().Contains("toner")
                || supply.Description.ToLower().Contains("virador")
                || supply.Description.ToLower().Contains("tòner"))
            {
                supply.Level = supply.StatusRemain;
            }

            if (supply.Description.ToLower().Contains("fuser")
                || supply.Description.ToLower().Contains("fusor")
                || supply.Description.ToLower().Contains("utrwalacz")
                || supply.Description.ToLower().Contains("fusore"))
            {
                supply.Level = supply.StatusRemain;
            }

            // A description can match several blocks, and each assignment overwrites the previous
            // one, so a PF kit block below decides Type when it also matches.
            if (supply.Description.ToLower().Contains("laser")
                || supply.Description.ToLower().Contains("láser")
                || supply.Description.ToLower().Contains("léasair"))
            {
                supply.Type = SupplyType.Laser;
                supply.Level = supply.StatusRemain;
            }

            // "pf kit mp" and "kit pf mp" cover both word orders of the same label.
            if (supply.Description.ToLower().Contains("pf kit mp")
                || supply.Description.ToLower().Contains("kit pf mp"))
            {
                supply.Type = SupplyType.PF_Kit_MP;
                supply.Level = supply.StatusRemain;
            }
            
            // PF kit 1 entries, the paper feed kit of tray 1, are given the type PF_KIT.
            if (supply.Description.ToLower().Contains("pf kit 1")
                || supply.Description.ToLower().Contains("kit pf 1"))
            {
                supply.Type = SupplyType.PF_KIT;
                supply.Level = supply.StatusRemain;
            }
        }
    }

    public override void LoadCountersList()
    {
        // Only the first TotalScannedMono counter is changed: its Mono and Color are set to zero
        // and its Total is kept.
        base.LoadCountersList();

        /* Retirando o CounterType que traz o contador de scaneamentos, até entendermos o por quê de ele estar trazendo a contagem de "Páginas Impressas" */
        foreach (var counter in Printer.CountersList.ToList())
        {
            if (counter.Type == CounterType.TotalScannedMono)
            {
                counter.Mono = 0;
                counter.Color = 0;
                break;
            }
        }
    }
}
