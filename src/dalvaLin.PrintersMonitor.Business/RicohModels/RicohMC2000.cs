/*
 * Reports status for one Ricoh colour multifunction model. The capability getters set every flag
 * to true, firmware comes from a Ricoh-specific SNMP OID, and counter loading is handed to
 * RicohDefaultEngine. Supply loading starts from the inherited list, then replaces StatusRemain on
 * toner entries using Ricoh OIDs chosen by colour words in each description, in several languages.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels.Engines;

using FensaTra.SDK.Setup;

using System.Linq;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels;

public class RicohMC2000 : RicohStatistics
{
    public RicohMC2000(PrinterDevice printerDevice)
    {
        _printerDevice = printerDevice;

        AgentSDK.Log.Debug($@"Reading => {_printerDevice.Manufacturer}, {_printerDevice.Model}, {_printerDevice.IpAddressResolved}");
    }

    public override void GetIsColor()
    {
        _printerDevice.IsColor = true;
    }

    public override void GetIsCopier()
    {
        _printerDevice.IsCopier = true;
    }

    public override void GetIsDuplex()
    {
        _printerDevice.IsDuplex = true;
    }

    public override void GetIsFax()
    {
        _printerDevice.IsFax = true;
    }

    public override void GetIsScan()
    {
        _printerDevice.IsScan = true;
    }

    public override string GetFirmwareVersion()
    {
        try
        {
            // Any exception from the query or from ToString gives an empty string. A successful
            // value is returned without trimming.
            return SnmpHelper.GetResponse(".1.3.6.1.4.1.367.3.2.1.1.1.2.0", _printerDevice).ToString();
        }
        catch
        {
            return string.Empty;
        }
    }

    public override void LoadSuppliesList()
    {
        base.LoadSuppliesList();

        // Loops over a ToList copy of the inherited entries. Descriptions are lower-cased and
        // searched for colour names. Only StatusRemain is replaced, so Level keeps whatever the
        // inherited loader set.
        foreach (var supply in _printerDevice.SuppliesList.ToList())
        {
            // Black matching also requires the Toner type, while cyan, magenta and yellow match on
            // the description alone. The OID index is 4 for black, 1 for cyan, 2 for magenta and 3
            // for yellow.
            if (supply.Type == SupplyType.Toner && (
                    supply.Description.ToLower().Contains("black") ||
                    supply.Description.ToLower().Contains("negro") ||
                    supply.Description.ToLower().Contains("preto") ||
                    supply.Description.ToLower().Contains("czarny") ||
                    supply.Description.ToLower().Contains("svart") ||
                    supply.Description.ToLower().Contains("sort") ||
                    supply.Description.ToLower().Contains("negre") ||
                    supply.Description.ToLower().Contains("nero") ||
                    supply.Description.ToLower().Contains("noir")
                   ))
            {
                supply.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.24.1.1.5.4", _printerDevice);
            }

            // The colour checks are separate ifs, so a description that matches more than one
            // group ends up with the last matching reading. For example, a description containing
            // both cyan and magenta gets the magenta value.
            if (supply.Description.ToLower().Contains("cyan") ||
                    supply.Description.ToLower().Contains("cyjan") ||
                    supply.Description.ToLower().Contains("ciano") ||
                    supply.Description.ToLower().Contains("cian"))
            {
                supply.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.24.1.1.5.1", _printerDevice);
            }

            if (supply.Description.ToLower().Contains("magenta"))
            {
                supply.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.24.1.1.5.2", _printerDevice);
            }

            if (supply.Description.ToLower().Contains("yellow") ||
                    supply.Description.ToLower().Contains("amarillo") ||
                    supply.Description.ToLower().Contains("amarelo") ||
                    supply.Description.ToLower().Contains("żółty") ||
                    supply.Description.ToLower().Contains("gul") ||
                    supply.Description.ToLower().Contains("groc") ||
                    supply.Description.ToLower().Contains("giallo") ||
                    supply.Description.ToLower().Contains("jaune"))
            {
                supply.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.24.1.1.5.3", _printerDevice);
            }

            // Waste toner entries keep their values, but their ColorantValue is set to NoApply.
            if (supply.Type == SupplyType.WasteToner)
            {
                supply.ColorantValue = "NoApply";
            }
        }
    }

    /// <summary>
    /// Counter loading is handed entirely to a RicohDefaultEngine built for the same device.
    /// </summary>
    public override void LoadCountersList() => new RicohDefaultEngine(_printerDevice).LoadCountersList();
}
