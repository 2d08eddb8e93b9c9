/*
 * Specialises the shared statistics reader for a third colour multifunction model. It uses the
 * inherited device field `tormeTroerDevice` that the constructor sets. Firmware is cut from the
 * SNMP system description. `LoadSuppliesList` runs the base loader and then rewrites capacity,
 * part number, type and colorant for each supply from its description text. `LoadCountersList`
 * keeps the base counters, adds three counters read from vendor OIDs, and renames two existing
 * counter types.
 */
using dalvaLin.Monitor.Business;
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels;

public class XeroxVersaLinkC7030 : XeroxStatistics
{
    /// <summary>
    /// Sets `tormeTroerDevice` before any other call, because every override reads it.
    /// </summary>
    public XeroxVersaLinkC7030(PrinterDevice printerDevice)
    {
        tormeTroerDevice = printerDevice;
        
        AgentSDK.Log.Debug(
            $"Reading => {tormeTroerDevice.Manufacturer}, {tormeTroerDevice.Model}, {tormeTroerDevice.IpAddressResolved}");
    }

    public override void GetIsColor() => tormeTroerDevice.IsColor = true;

    public override void GetIsCopier() => tormeTroerDevice.IsCopier = true;

    public override void GetIsDuplex() => tormeTroerDevice.IsDuplex = true;

    public override void GetIsFax() => tormeTroerDevice.IsFax = true;

    public override void GetIsScan() => tormeTroerDevice.IsScan = true;

    public override string GetFirmwareVersion()
    {
        // This SNMP read sits outside the try, so an exception from it reaches the caller rather
        // than returning an empty string.
        var firmware = SnmpHelper.GetResponse(".1.3.6.1.2.1.1.1.0", tormeTroerDevice).ToString();

        try
        {
            // Drops everything before the first "; " and then the two separator characters. "Name;
            // a, b" becomes "a, b" and then "a¬b". With no "; ", IndexOf returns -1, Remove
            // throws, and the catch returns empty.
            firmware = firmware.Remove(0, firmware.IndexOf("; ")).Remove(0, 2);
            return firmware.Replace(", ", "¬");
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
            // Every non-fuser supply gets a MaxCapacity of -2. The part number is taken only when
            // the base loader marked the supply as toner, and that check runs before the roller
            // and belt re-typing on the next two lines.
            if (supply.Type != SupplyType.fuserCartridge)  supply.MaxCapacity = -2;
            if (supply.Type.Equals(SupplyType.tonerCartridge)) supply.PartNumber = GetPartNumberFromDescription(supply.Description);
            if (supply.Description.ToLower().Contains("rolo") || supply.Description.ToLower().Contains("roll")) supply.Type = SupplyType.transferRollerKit;
            if (supply.Description.ToLower().Contains("correia") || supply.Description.ToLower().Contains("belt")) supply.Type = SupplyType.transferKit;
            
            //Black
            if (supply.Description.ToLower().Contains("black") ||
                supply.Description.ToLower().Contains("preto") ||
                supply.Description.ToLower().Contains("negro") ||
                supply.Description.ToLower().Contains("svart") ||
                supply.Description.ToLower().Contains("sort") ||
                supply.Description.ToLower().Contains("negre") ||
                supply.Description.ToLower().Contains("czarny") ||
                supply.Description.ToLower().Contains("nero") ||
                supply.Description.ToLower().Contains("noir"))
            {
                supply.ColorantValue = "black";
            }

            //yellow
            if (supply.Description.ToLower().Contains("yellow") ||
                supply.Description.ToLower().Contains("amarelo") ||
                supply.Description.ToLower().Contains("amarillo") ||
                supply.Description.ToLower().Contains("gul") || 
                supply.Description.ToLower().Contains("groc") || 
                supply.Description.ToLower().Contains("żółty") ||
                supply.Description.ToLower().Contains("giallo") || 
                supply.Description.ToLower().Contains("jaune") )
            {
                supply.ColorantValue = "yellow";
            }

            if (supply.Description.ToLower().Contains("cyan") ||
                supply.Description.ToLower().Contains("ciano") ||
                supply.Description.ToLower().Contains("cian") || 
                supply.Description.ToLower().Contains("cyjan"))
            {
                supply.ColorantValue = "cyan";
            }

            if (supply.Description.ToLower().Contains("magenta"))
            {
                supply.ColorantValue = "magenta";
            }
        }  
    }
    
    public override void LoadCountersList()
    {
        // The base counters are loaded first. The two new counters are added before the renaming
        // loop and the engine counter after it, so only counters already in the list when the loop
        // runs are checked.
        base.LoadCountersList();

        var mediaCounter = new Counter(CounterType.InternalIdentityCardPrintJobsMediaSubstrate)
        {
            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.15", tormeTroerDevice),
            Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.8", tormeTroerDevice),
            Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.30", tormeTroerDevice)
        };
        Statistic.AddCounter(tormeTroerDevice, mediaCounter);


        var impressionInstalledOptions = new Counter(CounterType.InternalIdentityCardPrintImpressionsColorMode)
        {
            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.103.20.15", tormeTroerDevice),
            Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.103.20.4", tormeTroerDevice),
            Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.103.20.26", tormeTroerDevice)
        };
        Statistic.AddCounter(tormeTroerDevice, impressionInstalledOptions);
        
        
        // Renames two counter types in place; the counter values are unchanged.
        foreach (var counter in tormeTroerDevice.CountersList)
        {
            if (counter.Type.Equals(CounterType.ColdetBlackOnlyPages)) counter.Type = CounterType.MonoScanJobsScannedImpressions;
            if (counter.Type.Equals(CounterType.MonoUniqueUserNormalPrintImageImpressions)) counter.Type = CounterType.MonoScanJobsScannedSheets;
        }

        var engineCounter = new Counter(CounterType.TotalImpressions)
        {
            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.200", tormeTroerDevice),
            Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.201", tormeTroerDevice),
            Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.202", tormeTroerDevice)
        };
        Statistic.AddCounter(tormeTroerDevice, engineCounter);
    }

    private static string GetPartNumberFromDescription(string description)
    {
        try
        {
            // Finds "pn " case-insensitively and keeps the rest of the text. For "Toner Black PN
            // ABC1" this gives "PN ABC1", and removing three characters leaves "ABC1". A remainder
            // containing the brand phrase returns empty. Without "pn ", IndexOf is -1, Substring
            // throws, and the catch returns empty.
            var positionOfPn = description.ToLower().IndexOf("pn ");
            var restOfString = description.Length - positionOfPn;
            var partNumber = description.Substring(positionOfPn, restOfString).TrimEnd();

            if (partNumber.ToLower().Contains("genuine xerox"))
            {
                return partNumber = string.Empty;
            }
            else
            {
                if (partNumber.ToLower().Contains("pn")) partNumber = partNumber.Remove(0, 3);
                return partNumber;
            }
        }
        catch
        {
            return string.Empty;
        }
    }
}
