/*
 * Specializes the HP statistics reader for one PageWide color MFP model. Capability flags are
 * fixed to true instead of being queried. Firmware, supply part numbers and extra counters are
 * read over SNMP through SnmpHelper. Supplies and counters are first loaded by the base class or
 * by shared HP engine classes, and this class then adjusts or adds entries on the same
 * PrinterDevice. Each method reads and writes printerDevice, so the constructor must run first.
 */
using System.Linq;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels;

public class HPPageWideColorMFPP77950 : HPStatistics
{
    #region Builder
    /// <summary>
    /// Stores the device that every later SNMP call and list edit works on, then logs the device's
    /// maker, model and resolved address at debug level.
    /// </summary>
    public HPPageWideColorMFPP77950(PrinterDevice printerDevice)
    {
        this.printerDevice = printerDevice;
#pragma warning disable S2629 // Logging arguments should be computed lazily
        FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
#pragma warning restore S2629 // Logging arguments should be computed lazily
    }
    #endregion

    #region Methods

    /// <summary>
    /// The copier, duplex, color, fax and scan flags are set to true without any SNMP query, so
    /// they hold for every device handled by this class.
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

    /// <summary>
    /// Reads two vendor OIDs, converts each reply from hex with HexToString and drops its first two
    /// characters. The two parts are joined with "¬" in a single string. Any exception, including a
    /// decoded string shorter than two characters, yields an empty string.
    /// </summary>
    public override string GetFirmwareVersion()
    {
        try
        {
            var first = HexToString(SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.5.0", printerDevice).ToString()).Remove(0, 2);
            var second = HexToString(SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.6.0", printerDevice).ToString()).Remove(0, 2);
            return (first + "¬" + second);
        }
        catch
        {
            return string.Empty;
        }
    }
    #region Load Suplies
    /// <summary>
    /// Runs after the base class fills SuppliesList, then edits those entries in place.
    /// </summary>
    public override void LoadSuppliesList()
    {
        base.LoadSuppliesList();
        foreach (var item in printerDevice.SuppliesList)
        {
            #region Containers  
            // Waste boxes get an empty serial number before any part-number handling below.
            if (item.Type == SupplyType.WasteBox)
            {
                item.SerialNumber = string.Empty;
            }
            #endregion

            // Matches lowercase Spanish description text. The checks are separate ifs, not
            // else-ifs, so an item that matches several phrases takes the part number of the last
            // match.
            if (item.Description.ToLower().Contains("cartucho negro"))
            {
                // Each match first stores the raw Printer MIB supply description for its fixed
                // supply index, here index 1. The next line then cuts that to the text after "HP".
                item.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.1", printerDevice).ToString();
                item.PartNumber = GetPartNumberOnSupply(item);
            }
            if (item.Description.ToLower().Contains("cartucho cian"))
            {
                item.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.2", printerDevice).ToString();
                item.PartNumber = GetPartNumberOnSupply(item);
            }
            if (item.Description.ToLower().Contains("cartucho magenta"))
            {
                item.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.3", printerDevice).ToString();
                item.PartNumber = GetPartNumberOnSupply(item);
            }
            if (item.Description.ToLower().Contains("cartucho amarillo"))
            {
                item.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.4", printerDevice).ToString();
                item.PartNumber = GetPartNumberOnSupply(item);
            }
            // This case also requires the WasteBox type, so a non-waste item whose description
            // says "contenedor" is left alone.
            if (item.Type == SupplyType.WasteBox && item.Description.ToLower().Contains("contenedor"))
            {
                item.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.5", printerDevice).ToString();
                item.PartNumber = GetPartNumberOnSupply(item);
            }
            if (item.Description.ToLower().Contains("kit alimentador"))
            {
                item.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.6", printerDevice).ToString();
                item.PartNumber = GetPartNumberOnSupply(item);
                // Feeder and roller kits are retyped as DeveloperUnit after their part number is
                // set.
                item.Type = SupplyType.DeveloperUnit;
            }
            if (item.Description.ToLower().Contains("limpiador cabezal"))
            {
                item.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.8", printerDevice).ToString();
                item.PartNumber = GetPartNumberOnSupply(item);
            }
            if (item.Description.ToLower().Contains("kit de rodillos"))
            {
                item.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.9", printerDevice).ToString();
                item.PartNumber = GetPartNumberOnSupply(item);
                item.Type = SupplyType.DeveloperUnit;
            }
            if (item.Description.ToLower().Contains("kit rodillo bandeja 2"))
            {
                item.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.10", printerDevice).ToString();
                item.PartNumber = GetPartNumberOnSupply(item);
                item.Type = SupplyType.DeveloperUnit;
            }
            // This case only retypes the item and keeps its part number.
            if (item.Description.ToLower().Contains("limpiar rodillos"))
            {
                item.Type = SupplyType.DeveloperUnit;
            }
        }
    }
    #endregion
    public override void LoadCountersList()
    {
        #region Generic Counters
        // Shared FutureSmart counters come first, so the black-and-white copy counter they add can
        // be removed below.
        new HPFutureSmartDefault(printerDevice).LoadCountersList();

        // Iterates over a ToList snapshot so that removing from CountersList does not break the
        // enumeration. The break means only the first CopyBlackAndWhite counter is removed.
        foreach (Counter c in printerDevice.CountersList.ToList())
        {
            if (c.Type.Equals(CounterType.CopyBlackAndWhite))
            {
                printerDevice.CountersList.Remove(c);
                break;
            }
        }

        // Duplex, scan and accent counters come from shared HP engines before the model-specific
        // counters below.
        new HPDuplexEngine(printerDevice).LoadCountersList();
        new HPScan(printerDevice).LoadCountersList();


        new HPAccentCountersRule(printerDevice).LoadCountersList();
        #endregion
        #region Scans
        // Each counter below is built from one integer SNMP reading and passed to
        // Statistic.AddCounter for this device.
        var scanBlackAndWhite = new Counter(CounterType.ScanBlackAndWhite)
        {
            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.2.0", printerDevice)
        };
        Statistic.AddCounter(printerDevice, scanBlackAndWhite);

        var scanColor = new Counter(CounterType.ScanColor)
        {
            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.3.0", printerDevice)
        };
        Statistic.AddCounter(printerDevice, scanColor);
        #endregion
        #region Prints
        var onesideColorPrints = new Counter(CounterType.LocalPrintsOnOneSideColor)
        {
            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.10.0", printerDevice)
        };
        Statistic.AddCounter(printerDevice, onesideColorPrints);
        #endregion
        #region Copies
        var coupyformControlledOnesideBlackAndWhite = new Counter(CounterType.CopyFormControlledOneSideBlackAndWhite)
        {
            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.25.0",printerDevice)
        };
        Statistic.AddCounter(printerDevice, coupyformControlledOnesideBlackAndWhite);

        var coupyformControlledOnesideColor = new Counter(CounterType.CopyFormControlledOneSideColor)
        {
            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.26.0",printerDevice)
        };
        Statistic.AddCounter(printerDevice, coupyformControlledOnesideColor);

        var coupyformControlledDuplexBlackAndWhite = new Counter(CounterType.CopyFormControlledDuplexBlackAndWhite)
        {
           Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.27.0", printerDevice)
        };
        Statistic.AddCounter(printerDevice, coupyformControlledDuplexBlackAndWhite);
        #endregion
        var fax = new Counter(CounterType.Faxes)
        {
            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.101.0", printerDevice)
        };
        Statistic.AddCounter(printerDevice, fax);
    }
    /// <summary>
    /// Returns the trimmed text after the first "HP". For example, "HP 991A" gives IndexOf 0,
    /// Substring(2) gives " 991A", and Trim gives "991A".
    /// </summary>
    string GetPartNumberOnSupply(Supply supply)
    {
        return supply.PartNumber.Substring(supply.PartNumber.IndexOf("HP") + 2).Trim();
    }
    #endregion
}
