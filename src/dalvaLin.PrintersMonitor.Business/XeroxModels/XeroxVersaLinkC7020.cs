/*
 * Specialises the shared statistics reader for one colour multifunction model by reading its SNMP
 * data and correcting what the base class reports. The constructor stores the device in the
 * inherited field `tormeTroerDevice`, which every override then reads and updates.
 * `LoadSuppliesList` runs the base loader first and then adjusts each supply: it reads maximum
 * capacities by supply row, re-types supplies that match Portuguese description text, and extracts
 * part numbers. Counters are not loaded by the base class here; they come from a separate engine
 * object.
 */
using dalvaLin.Monitor.Business;
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels;

public class XeroxVersaLinkC7020 : XeroxStatistics
{
    /// <summary>
    /// Sets `tormeTroerDevice` before anything else, because every other member reads it; the debug
    /// line logs manufacturer, model and resolved address.
    /// </summary>
    public XeroxVersaLinkC7020(PrinterDevice printerDevice)
    {
        tormeTroerDevice = printerDevice;
        
        AgentSDK.Log.Debug(
            $"Reading => {tormeTroerDevice.Manufacturer}, {tormeTroerDevice.Model}, {tormeTroerDevice.IpAddressResolved}");
    }
    
    /// <summary>
    /// These five capability overrides set their flags to true without querying the device.
    /// </summary>
    public override void GetIsCopier() => tormeTroerDevice.IsCopier = true;

    public override void GetIsFax() => tormeTroerDevice.IsFax = true;

    public override void GetIsColor() => tormeTroerDevice.IsColor = true;

    public override void GetIsDuplex() => tormeTroerDevice.IsDuplex = true;

    public override void GetIsScan() => tormeTroerDevice.IsScan = true;

    public override string GetFirmwareVersion()
    {
       
        // Any exception from the SNMP read or from the string handling returns an empty string
        // instead.
        try
        {
            // Works on the SNMP system description. For a reply like "Name Model; a, b", commas
            // become "¬" ("Name Model; a¬b"), the text is lower-cased, "; " becomes a space ("name
            // model a¬b"), the model-name text is stripped and the result is trimmed. If the model
            // text does not match exactly, it stays in the result.
            var source = SnmpHelper.GetResponse(".1.3.6.1.2.1.1.1.0", tormeTroerDevice).ToString().Replace(", ", "¬");
            return source.Trim().ToLower().Replace("; ", " ").Replace("xerox versalink c7020", "").Trim();
        } catch 
        {
            return string.Empty;
        }
    }

    /// <summary>
    /// XEROX VERSALINK sometimes reveals the fuser combined with the waste toner
    /// The waste toner value appears correct
    /// For this reason we change the max capacity from the supply waste toner
    /// </summary>
    public override void LoadSuppliesList()
    {
        base.LoadSuppliesList();
        foreach (var supply in tormeTroerDevice.SuppliesList)
        {
            // Matches both the spelling "waster toner" and "waste toner", so either description
            // gets the capacity override.
            if (supply.Description.ToLower().Contains("waster toner") || supply.Description.ToLower().Contains("waste toner"))
            {
                // The last OID component picks supply row 5 of the printer supplies max-capacity
                // column. That value replaces whatever capacity the base loader set.
                supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.5", tormeTroerDevice);
            }

            // Re-typing happens before the type checks below. A supply changed to a roller or belt
            // kit here no longer matches the toner or drum branches.
            if (supply.Description.ToLower().Contains("rolo de transfer"))
            {
                supply.Type = SupplyType.transferRollerKit;
            }
            
            if (supply.Description.ToLower().Contains("correia de transfer"))
            {
                supply.Type = SupplyType.transferKit;
            }
            
            if (supply.Type == SupplyType.tonerCartridge)
            {
                // Toner rows 1 to 4 are black, yellow, magenta and cyan, matched on the Portuguese
                // cartridge description. Each match also extracts the part number from that
                // description.
                if (supply.Description.ToLower().Contains("cartucho de toner preto"))
                {
                    supply.PartNumber = GetPartNumberOnSupply(supply.Description);
                    supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.1", tormeTroerDevice);
                }
                if (supply.Description.ToLower().Contains("cartucho de toner amarelo"))
                {
                    supply.PartNumber = GetPartNumberOnSupply(supply.Description);
                    supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.2", tormeTroerDevice);
                }
                if (supply.Description.ToLower().Contains("cartucho de toner magenta"))
                {
                    supply.PartNumber = GetPartNumberOnSupply(supply.Description);
                    supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.3", tormeTroerDevice);
                }
                if (supply.Description.ToLower().Contains("cartucho de toner ciano"))
                {
                    supply.PartNumber = GetPartNumberOnSupply(supply.Description);
                    supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.4", tormeTroerDevice);
                }
            }

            if (supply.Type == SupplyType.drumCartridge)
            {
                // Drum rows 6 to 9 follow the same colour order. The colorant is stored in lower
                // case, and no part number is extracted.
                if (supply.Description.ToLower().Contains("cartucho do fotorreceptor preto"))
                {
                    supply.ColorantValue = "black";
                    supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.6", tormeTroerDevice);
                }
                if (supply.Description.ToLower().Contains("cartucho do fotorreceptor amarelo"))
                {
                    supply.ColorantValue = "yellow";
                    supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.7", tormeTroerDevice);
                }
                if (supply.Description.ToLower().Contains("cartucho do fotorreceptor magenta"))
                {
                    supply.ColorantValue = "magenta";
                    supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.8", tormeTroerDevice);
                }
                if (supply.Description.ToLower().Contains("cartucho do fotorreceptor ciano"))
                {
                    supply.ColorantValue = "cyan";
                    supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.9", tormeTroerDevice);
                }
            }
        }
    }

    private string GetPartNumberOnSupply(string description)
    {
        // The check is case-insensitive and uses the first "pn" found anywhere in the text. For
        // example, "Toner X PN ABC1" yields " ABC1" after the two letters, trimmed to "ABC1". A
        // description without "pn" returns an empty string.
        return description.ToLower().Contains("pn") ? description.Substring(description.IndexOf("PN", System.StringComparison.OrdinalIgnoreCase) + 2).Trim() : string.Empty;
    }

    public override void LoadCountersList()
    {
        // Counters are read entirely by the engine for this device; the base counter loader is not
        // called.
        var engine = new XeroxVersaLinkEngine(tormeTroerDevice);
        engine.LoadCountersList();
    }
    
}
