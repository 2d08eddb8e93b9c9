/*
 * Specialises the shared statistics reader for a fourth colour multifunction model. The
 * constructor stores the device in the inherited field `tormeTroerDevice`, which the overrides
 * read and update. Firmware is the part of the SNMP system description after the first ";".
 * `LoadSuppliesList` runs the base loader first and then classifies each supply with
 * first-match-wins logic. Roller and belt kits are re-typed and skipped, toner and drum capacities
 * are read by colour row, and the fuser gets row 5.
 */
using dalvaLin.Monitor.Business;
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels;

public class XeroxVersaLinkC7125 : XeroxStatistics
{
    /// <summary>
    /// Stores the device first, because every override reads it, and logs which device is being
    /// read.
    /// </summary>
    public XeroxVersaLinkC7125(PrinterDevice printerDevice)
    {
        tormeTroerDevice = printerDevice;
        
        AgentSDK.Log.Debug(
            $"Reading => {tormeTroerDevice.Manufacturer}, {tormeTroerDevice.Model}, {tormeTroerDevice.IpAddressResolved}");
    }

    /// <summary>
    /// All five capability flags are set to true without querying the device.
    /// </summary>
    public override void GetIsCopier() => tormeTroerDevice.IsCopier = true;

    public override void GetIsDuplex() => tormeTroerDevice.IsDuplex = true;

    public override void GetIsColor() => tormeTroerDevice.IsColor = true;

    public override void GetIsFax() => tormeTroerDevice.IsFax = true;

    public override void GetIsScan() => tormeTroerDevice.IsScan = true;

    public override string GetFirmwareVersion()
    {
        try
        {
            var firmware = SnmpHelper.GetResponse(".1.3.6.1.2.1.1.1.0", tormeTroerDevice).ToString();
            // For "Name; a, b", the text after ";" is " a, b". TrimStart and the comma replacement
            // turn it into "a¬b". With no ";", IndexOf returns -1 and the whole description is
            // kept.
            return firmware.Substring(firmware.IndexOf(";") + 1).TrimStart().Replace(", ", "¬");
        }
        catch 
        {
            return string.Empty;
        }
    }

    public override void LoadSuppliesList()
    {
        base.LoadSuppliesList();
        
        foreach (var supply in tormeTroerDevice.SuppliesList)
        {
            // Roller and belt checks come first and `continue`, so a re-typed supply skips the
            // capacity handling below.
            if (supply.Description.ToLower().Contains("transfer roller"))
            {
                supply.Type = SupplyType.transferRollerKit;
                continue;
            }
            
            if (supply.Description.ToLower().Contains("transfer belt"))
            {
                supply.Type = SupplyType.transferKit;
                continue;
            }
            
            if (supply.Type == SupplyType.tonerCartridge)
            {
                // The first colour found wins through `continue`. Toner rows 1 to 4 are black,
                // yellow, magenta and cyan. A toner with no matching colour falls through to the
                // fuser and drum checks.
                if (supply.Description.ToLower().Contains("black"))
                {
                    supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.1", tormeTroerDevice);
                    continue;
                }
                if (supply.Description.ToLower().Contains("yellow"))
                {
                    supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.2", tormeTroerDevice);
                    continue;
                }
                if (supply.Description.ToLower().Contains("magenta"))
                {
                    supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.3", tormeTroerDevice);
                    continue;
                }
                if (supply.Description.ToLower().Contains("cyan"))
                {
                    supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.4", tormeTroerDevice);
                    continue;
                }
            }

            // The fuser reads row 5. Drum rows 6 to 9 follow the toner colour order and also set a
            // capitalised colorant.
            if (supply.Type == SupplyType.fuserCartridge)
            {
                supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.5", tormeTroerDevice);
            }
            else if (supply.Type == SupplyType.drumCartridge)
            {
                if (supply.Description.ToLower().Contains("black"))
                {
                    supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.6", tormeTroerDevice);
                    supply.ColorantValue = "Black";
                }
                else if (supply.Description.ToLower().Contains("yellow"))
                {
                    supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.7", tormeTroerDevice);
                    supply.ColorantValue = "Yellow";
                }
                else if (supply.Description.ToLower().Contains("magenta"))
                {
                    supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.8", tormeTroerDevice);
                    supply.ColorantValue = "Magenta";
                }
                else if (supply.Description.ToLower().Contains("cyan"))
                {
                    supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.9", tormeTroerDevice);
                    supply.ColorantValue = "Cyan";
                }
            }
        }
    }
}
