/*
 * Specialises the shared statistics reader for another colour multifunction model. The constructor
 * stores the device in the inherited field `tormeTroerDevice`, and each override then reads or
 * updates it. Firmware is parsed out of the SNMP system description by a private helper, and any
 * failure returns an empty string. `LoadSuppliesList` runs the base loader first, then walks the
 * supplies. It matches colour words in several languages to set part numbers, max capacities by
 * supply row and, for drums, a colorant. Finally it re-types roller supplies.
 */
using System.Linq;
using dalvaLin.Monitor.Business;
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels;

public class XeroxVersaLinkC7025 : XeroxStatistics
{
    /// <summary>
    /// Sets `tormeTroerDevice` first, since every override reads it, and logs which device is being
    /// read.
    /// </summary>
    public XeroxVersaLinkC7025(PrinterDevice printerDevice)
    {
        tormeTroerDevice = printerDevice;
        
        AgentSDK.Log.Debug(
            $"Reading => {tormeTroerDevice.Manufacturer}, {tormeTroerDevice.Model}, {tormeTroerDevice.IpAddressResolved}");
    }
    
    /// <summary>
    /// The capability flags are set to true outright rather than read from the device.
    /// </summary>
    public override void GetIsCopier() => tormeTroerDevice.IsCopier = true;

    public override void GetIsFax() => tormeTroerDevice.IsFax = true;

    public override void GetIsColor() => tormeTroerDevice.IsColor = true;

    public override void GetIsDuplex() => tormeTroerDevice.IsDuplex = true;

    public override void GetIsScan() => tormeTroerDevice.IsScan = true;

    public override string GetFirmwareVersion()
    {
        // The try also covers `GetFirmwareValue`, so its out-of-range substring failures end up
        // here and return an empty string.
        try
        {
            var versionLine = SnmpHelper.GetResponse(".1.3.6.1.2.1.1.1.0", tormeTroerDevice).ToString();
            return GetFirmwareValue(versionLine);
        }
        catch
        {
            return string.Empty;
        }
    }

    public override void LoadSuppliesList()
    {
        base.LoadSuppliesList();

        // The loop walks a list built from `SuppliesList` with ToList, and changes the supplies it
        // holds.
        var supplyList = tormeTroerDevice.SuppliesList.ToList();
        
        foreach (var supply in supplyList)
        {
            #region Toner

            // The four colour tests are separate ifs, not else-ifs. A description matching words
            // from more than one list gets each match applied in turn, and the last one wins. For
            // example, text containing both "black" and "cyan" ends with row 4's capacity.
            if (supply.Type == SupplyType.tonerCartridge)
            {
                //Black
                if (supply.Description.ToLower().Contains("noir") ||
                    supply.Description.ToLower().Contains("black") ||
                    supply.Description.ToLower().Contains("negro") ||
                    supply.Description.ToLower().Contains("zwarte") ||
                    supply.Description.ToLower().Contains("czarny") ||
                    supply.Description.ToLower().Contains("negre") ||
                    supply.Description.ToLower().Contains("nero") ||
                    supply.Description.ToLower().Contains("dubh") ||
                    supply.Description.ToLower().Contains("preto"))
                {
                    supply.PartNumber = GetPartnumberFromDescription(supply.Description);
                    // Toner rows 1 to 4 of the supplies max-capacity column hold black, yellow,
                    // magenta and cyan. The same order is used for drums below, at rows 6 to 9.
                    supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.1", tormeTroerDevice);
                }

                //yellow
                if (supply.Description.ToLower().Contains("yellow") ||
                    supply.Description.ToLower().Contains("amarillo") ||
                    supply.Description.ToLower().Contains("amarelo") ||
                    supply.Description.ToLower().Contains("jaune") || 
                    supply.Description.ToLower().Contains("gul") || 
                    supply.Description.ToLower().Contains("groc") || 
                    supply.Description.ToLower().Contains("giallo") || 
                    supply.Description.ToLower().Contains("żółty") )
                {
                    supply.PartNumber = GetPartnumberFromDescription(supply.Description);
                    supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.2", tormeTroerDevice);
                }

                if (supply.Description.ToLower().Contains("magenta"))
                {
                    supply.PartNumber = GetPartnumberFromDescription(supply.Description);
                    supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.3", tormeTroerDevice);
                }

                if (supply.Description.ToLower().Contains("cyan")
                    || supply.Description.ToLower().Contains("cian")
                    || supply.Description.ToLower().Contains("ciano")
                    || supply.Description.ToLower().Contains("cyjan"))
                {
                    supply.PartNumber = GetPartnumberFromDescription(supply.Description);
                    supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.4", tormeTroerDevice);
                }
            }

            #endregion


            #region Drum Cartridge

            // The drum colour lists repeat the toner lists. Drums also get a capitalised colorant
            // name, and the last matching colour again overwrites earlier ones.
            if (supply.Type == SupplyType.drumCartridge)
            {
                //Black
                if (supply.Description.ToLower().Contains("noir") ||
                    supply.Description.ToLower().Contains("black") ||
                    supply.Description.ToLower().Contains("negro") ||
                    supply.Description.ToLower().Contains("zwarte") ||
                    supply.Description.ToLower().Contains("czarny") ||
                    supply.Description.ToLower().Contains("negre") ||
                    supply.Description.ToLower().Contains("nero") ||
                    supply.Description.ToLower().Contains("dubh") ||
                    supply.Description.ToLower().Contains("preto"))
                {
                    supply.PartNumber = GetPartnumberFromDescription(supply.Description);
                    supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.6", tormeTroerDevice);
                    supply.ColorantValue = "Black";
                }

                //yellow
                if (supply.Description.ToLower().Contains("yellow") ||
                    supply.Description.ToLower().Contains("amarillo") ||
                    supply.Description.ToLower().Contains("amarelo") ||
                    supply.Description.ToLower().Contains("jaune") || 
                    supply.Description.ToLower().Contains("gul") || 
                    supply.Description.ToLower().Contains("groc") || 
                    supply.Description.ToLower().Contains("giallo") || 
                    supply.Description.ToLower().Contains("żółty") )
                {
                    supply.PartNumber = GetPartnumberFromDescription(supply.Description);
                    supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.7", tormeTroerDevice);
                    supply.ColorantValue = "Yellow";
                }

                if (supply.Description.ToLower().Contains("magenta"))
                {
                    supply.PartNumber = GetPartnumberFromDescription(supply.Description);
                    supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.8", tormeTroerDevice);
                    supply.ColorantValue = "Magenta";
                }

                if (supply.Description.ToLower().Contains("cyan")
                    || supply.Description.ToLower().Contains("cian")
                    || supply.Description.ToLower().Contains("ciano")
                    || supply.Description.ToLower().Contains("cyjan"))
                {
                    supply.PartNumber = GetPartnumberFromDescription(supply.Description);
                    supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.9", tormeTroerDevice);
                    supply.ColorantValue = "Cyan";
                }
            }

            #endregion

            #region Transfer Roller Kit
            // This check runs for every supply type and after the colour handling. A supply whose
            // description contains one of these words keeps the capacity and part number set
            // above, but its type changes to `transferRollerKit`.
            if (supply.Description.ToLower().Contains("rolo") ||
                supply.Description.ToLower().Contains("roll") ||
                supply.Description.ToLower().Contains("rodar") ||
                supply.Description.ToLower().Contains("rolka") ||
                supply.Description.ToLower().Contains("rulle") ||
                supply.Description.ToLower().Contains("rull") ||
                supply.Description.ToLower().Contains("rotllo") ||
                supply.Description.ToLower().Contains("rouleau") ||
                supply.Description.ToLower().Contains("rotolo"))
            {
                supply.Type = SupplyType.transferRollerKit;
            }

            #endregion
        }
    }

    private string GetPartnumberFromDescription(string description)
    {
        try
        {
            // The part number is taken as the last space-separated word. "Black Toner Cartridge
            // X1" gives " X1" after Remove, which is trimmed to "X1". With no space, LastIndexOf
            // returns -1, Remove throws, and the catch returns empty.
            var indexOf = description.LastIndexOf(" ");
            return description.Remove(0, indexOf).Trim();
        }
        catch
        {
            return string.Empty;
        }
    }

    private string GetFirmwareValue(string firmware)
    {
        // Takes the text from the first ";" up to the first ",". For "Model; A B, C" the substring
        // is "; A B", and removing "; " gives "A B". If ";" is missing or comes after the ",",
        // Substring throws, and the exception goes to the caller's catch.
        var indexOfFirst = firmware.IndexOf(";");
        var indexOfLast = firmware.IndexOf(",");

        var indexOfLength = indexOfLast - indexOfFirst;

        return firmware.Substring(indexOfFirst, indexOfLength).Replace("; ", "");
    }
}
