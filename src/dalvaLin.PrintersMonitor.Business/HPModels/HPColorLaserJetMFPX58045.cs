/*
 * Builds the HP Color LaserJet MFP X58045 statistics on top of the shared HPStatistics reader.
 * Capability flags are fixed constants rather than queried, and firmware comes from two HP SNMP
 * values joined with "¬". Supplies are loaded by the base class and then re-typed, given part
 * numbers and given colorants. Two extra supplies are read from rows 15 and 16 of the Printer MIB
 * supplies table. Counters come from two engine classes that write into the same device object.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels;
public class HPColorLaserJetMFPX58045 : HPStatistics
{
    /// <summary>
    /// The device handed in here is the object every later SNMP read and every
    /// Statistic.AddSupply/AddCounter call targets; the constructor itself sends no queries.
    /// </summary>
    public HPColorLaserJetMFPX58045(PrinterDevice printerDevice)
    {
        device = printerDevice;

        AgentSDK.Log.Debug($"Reading => {device.Manufacturer}, {device.Model}, {device.IpAddressResolved}");
    }

    /// <summary>
    /// Copier, fax, color, duplex and scan are all reported as true for this model without asking
    /// the device.
    /// </summary>
    public override void GetIsCopier()
    {
        device.IsCopier = true;
    }

    public override void GetIsFax()
    {
        device.IsFax = true;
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
        device.IsScan = true;
    }

    public override string GetFirmwareVersion()
    {
        try
        {
            // Each SNMP value goes through HexToString and loses its first two characters, and the
            // two results are joined with "¬". Any failure, including a string shorter than two
            // characters, yields an empty firmware string.
            return HexToString(SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.5.0", device)).Remove(0, 2) + "¬" + HexToString(SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.6.0", device)).Remove(0, 2);
        }
        catch
        {
            return string.Empty;
        }
    }

    public override void LoadSuppliesList()
    {
        // The base class must fill device.SuppliesList first, because the loop below only corrects
        // entries that already exist.
        base.LoadSuppliesList();

        //Correction of type, part number and colorant of supplies
        foreach (var supply in device.SuppliesList)
        {
            // Each branch maps one reported type to the type used for this model. Types not
            // listed, such as TonerCartridge, pass through unchanged.
            if (supply.Type == SupplyType.inkCartridge)
            {
                supply.Type = SupplyType.TonerCartridge;
                supply.PartNumber = GetPartnumber(supply.Description);
            }
            else if (supply.Type == SupplyType.unknown)
            {
                supply.Type = SupplyType.wasteBin;
            }
            else if (supply.Type == SupplyType.transferUnit)
            {
                supply.Type = SupplyType.transferKit;
                supply.PartNumber = GetPartNumberFromDescription(supply.Description);
            }
            else if (supply.Type == SupplyType.ink)
            {
                supply.PartNumber = GetPartNumberFromDescription(supply.Description);
                // The colorant is taken from Portuguese color words in the description, checked in
                // order, so "toner preto" becomes "Black". A description with none of these words
                // keeps the colorant the base class gave it.
                var descriptionLower = supply.Description.ToLower();

                if (descriptionLower.Contains("preto"))
                {
                    supply.ColorantValue = "Black";
                }
                else if (descriptionLower.Contains("ciano"))
                {
                    supply.ColorantValue = "Cyan";
                }
                else if (descriptionLower.Contains("magenta"))
                {
                    supply.ColorantValue = "Magenta";
                }
                else if (descriptionLower.Contains("amarelo"))
                {
                    supply.ColorantValue = "Yellow";
                }
            }
            else if (supply.Type == SupplyType.staples)
            {
                supply.PartNumber = GetPartNumberFromDescription(supply.Description);
            }
        }

        // Row 15 of the supplies table: the description and level columns give the drum unit's
        // text and level, and its part number is cut from that description.
        var unidadeCilindroPrincipal = new Supply(SupplyType.other) //Unidade de Cilindro Principal
        {
            Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.15", device).ToString()
        };
        unidadeCilindroPrincipal.PartNumber = GetPartNumberFromDescription(unidadeCilindroPrincipal.Description);
        unidadeCilindroPrincipal.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.15", device);
        // The remaining value mirrors the raw level, and MaxCapacity is fixed at -2 for both extra
        // supplies.
        unidadeCilindroPrincipal.StatusRemain = unidadeCilindroPrincipal.Level;
        unidadeCilindroPrincipal.MaxCapacity = -2;
        unidadeCilindroPrincipal.ColorantValue = "NoApply";
        Statistic.AddSupply(device, unidadeCilindroPrincipal);

        // Row 16 gets the same treatment as the drum, except that no part number is derived for
        // it.
        var unidadeFusora = new Supply(SupplyType.other) //Unidade Fusora
        {
            Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.16", device).ToString(),
            Level = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.16", device)
        };
        unidadeFusora.StatusRemain = unidadeFusora.Level;
        unidadeFusora.MaxCapacity = -2;
        unidadeFusora.ColorantValue = "NoApply";
        Statistic.AddSupply(device, unidadeFusora);
    }

    public override void LoadCountersList()
    {
        // The default model adds its counters first and the duplex engine adds its own afterwards,
        // both on the same device.
        new HPDefaultModel(device).LoadCountersList();
        new HPDuplexEngine(device).LoadCountersList();
    }

    /// <summary>
    /// Returns the last space-separated word of the description, or the text inside parentheses
    /// when there is one. Any exception gives an empty string.
    /// </summary>
    private static string GetPartnumber(string description)
    {
        try
        {

            // A description without a space gives -1 here, Remove then throws, and the catch
            // returns an empty string.
            var optionalPartnumber = description.LastIndexOf(" ");

            // Define the initial output
            var partnumber = description.Remove(0, optionalPartnumber).Trim();

            // If the device saves a new version that HP released, the partnumber will be saved inside ()
            if (description.Contains('('))
            {
                // For "Toner (W1234X) novo" the substring spans "(W1234X", and removing "(" leaves
                // "W1234X". A ')' missing or placed before '(' makes the length negative, which
                // lands in the catch.
                var startIndex = description.IndexOf('(');
                var endIndex = description.LastIndexOf(')');

                partnumber = description.Substring(startIndex, endIndex - startIndex).Replace("(", "");
            }

            return partnumber;
        }
        catch
        {
            return String.Empty;
        }


    }

}
