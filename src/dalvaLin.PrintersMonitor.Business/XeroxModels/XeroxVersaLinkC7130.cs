/*
 * Provides one printer model's data: fixed capability flags, a firmware string cut from the SNMP
 * system description, and supply entries that the XeroxStatistics base loads and this class then
 * retypes and enriches. All methods read and write the inherited printerDevice assigned in the
 * constructor. LoadSuppliesList relies on base.LoadSuppliesList having filled SuppliesList. It
 * then walks that list once, setting capacities from fixed Printer MIB supply rows and part
 * numbers parsed from descriptions.
 */
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels;
public class XeroxVersaLinkC7130 : XeroxStatistics
{
    public XeroxVersaLinkC7130(PrinterDevice printerDevice)
    {
        this.printerDevice = printerDevice;
        AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
    }

    /// <summary>
    /// The capability flags are constants for this model rather than probed over SNMP, and each
    /// override here sets its flag to true.
    /// </summary>
    public override void GetIsCopier()
    {
        printerDevice.IsCopier = true;
    }

    public override void GetIsDuplex()
    {
        printerDevice.IsDuplex = true;
    }

    public override void GetIsColor()
    {
        printerDevice.IsColor = true;
    }

    public override void GetIsFax()
    {
        printerDevice.IsFax = true;
    }

    public override void GetIsScan()
    {
        printerDevice.IsScan = true;
    }

    public override string GetFirmwareVersion()
    {
        try
        {
            // Any exception, from the SNMP read or from the string handling below, ends in the
            // catch and yields an empty string.
            var firmware = SnmpHelper.GetResponse(".1.3.6.1.2.1.1.1.0", printerDevice).ToString()!;
            // Example: "Model; SS 1.2, NC 3.4" keeps the text after the first ";", trims it to "SS
            // 1.2, NC 3.4" and returns "SS 1.2¬NC 3.4". With no ";", IndexOf gives -1, so the
            // whole description is kept.
            return firmware.Substring(firmware.IndexOf(";") + 1).TrimStart().Replace(", ", "¬");
        }
        catch { return string.Empty; }       
    }

    public override void LoadSuppliesList()
    {
        // Must run first, because the loop only adjusts entries already in SuppliesList.
        base.LoadSuppliesList();

        foreach (var supply in printerDevice.SuppliesList)
        {
            // Transfer parts are matched by description before any type check and then skip the
            // rest of the loop, so their original type never matters.
            if (supply.Description.ToLower().Contains("transfer roller"))
            {
                supply.Type = SupplyType.EThermalTransfero;
                continue;
            }

            if (supply.Description.ToLower().Contains("transfer belt"))
            {
                supply.Type = SupplyType.Eitbm;
                continue;
            }

            // Colours are tested in the order black, yellow, magenta, cyan, and the first match
            // wins. Each colour reads its capacity from its own supply row, 1 to 4. A toner naming
            // no colour is left unchanged, since the later type checks cannot match it.
            if (supply.Type == SupplyType.Toner)
            {
                if (supply.Description.ToLower().Contains("black"))
                {
                    supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.1", printerDevice);
                    supply.PartNumber = GetPartNumberFromDescription(supply.Description);
                    continue;
                }

                if (supply.Description.ToLower().Contains("yellow"))
                {
                    supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.2", printerDevice);
                    supply.PartNumber = GetPartNumberFromDescription(supply.Description);
                    continue;
                }

                if (supply.Description.ToLower().Contains("magenta"))
                {
                    supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.3", printerDevice);
                    supply.PartNumber = GetPartNumberFromDescription(supply.Description);
                    continue;
                }

                if (supply.Description.ToLower().Contains("cyan"))
                {
                    supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.4", printerDevice);
                    supply.PartNumber = GetPartNumberFromDescription(supply.Description);
                    continue;
                }
            }

            if (supply.Type == SupplyType.WasteToner)
            {
                supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.5", printerDevice);
            }

            // Drum entries use rows 6 to 9 in the same colour order and also get an explicit
            // colorant name.
            if (supply.Type == SupplyType.Opc)
            {
                if (supply.Description.ToLower().Contains("black"))
                {
                    supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.6", printerDevice);
                    supply.ColorantValue = "Black";
                    continue;
                }

                if (supply.Description.ToLower().Contains("yellow"))
                {
                    supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.7", printerDevice);
                    supply.ColorantValue = "Yellow";
                    continue;
                }

                if (supply.Description.ToLower().Contains("magenta"))
                {
                    supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.8", printerDevice);
                    supply.ColorantValue = "Magenta";
                    continue;
                }

                if (supply.Description.ToLower().Contains("cyan"))
                {
                    supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.9", printerDevice);
                    supply.ColorantValue = "Cyan";
                }
            }
        }
    }

    /// <summary>
    /// Example: "Black Toner PN 006R01234 " is cut from "PN" to the end and trimmed to "PN
    /// 006R01234", then the first three characters are removed to give "006R01234". Without "pn ",
    /// IndexOf returns -1, Substring throws, and the catch returns an empty string.
    /// </summary>
    private static string GetPartNumberFromDescription(string description)
    {
        try
        {
            var startIndex = description.ToLower().IndexOf("pn ");
            var count = description.Length - startIndex;
            var result = description.Substring(startIndex, count).TrimEnd();

            // A tail that still contains "genuine xerox" is treated as having no part number.
            if (result.ToLower().Contains("genuine xerox"))
            {
                return result = string.Empty;
            }
            else if (result.ToLower().Contains("pn"))
            {
                result = result.Remove(0, 3);
            }

            return result;
        }
        catch
        {
            return "";
        }
    }
}
