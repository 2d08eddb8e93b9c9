/*
 * Reads a printer's private SNMP supply table and adds one Supply per row to the device.
 * LoadSuppliesList walks one column with get-next requests. It takes each row index from the last
 * arc of the returned key and reads the row's other columns with plain gets at that index. Two
 * helpers map the raw type code and colorant text.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels.Engines;

public class LexmarkGetPrivateSupplies: LexmarkStatistics
{
    public LexmarkGetPrivateSupplies(PrinterDevice printerDevice)
    {
        this.printerDevice = printerDevice;

        AgentSDK.Log.Debug("Engine: Lexmark 3 requested from printer => " + this.printerDevice.Model + " with ip => " + this.printerDevice.IpAddressResolved);
    }
    
    public override void LoadSuppliesList()
    {
        // The list is replaced rather than appended to, so supplies from an earlier call are
        // dropped before the walk starts.
        printerDevice.SuppliesList = new List<Supply>();

        string suppliesKey = ".1.3.6.1.4.1.641.6.4.4.1.1.5.1";

        while (true)
        {
            var supply = new Supply();

            // GetNextResponse updates suppliesKey by reference to the key it answered. The check
            // below tests that updated key, so the supply read from outside the column is
            // discarded.
            supply.Description = SnmpHelper.GetNextResponse(ref suppliesKey, printerDevice).ToString();
            
            if(!suppliesKey.Contains("1.3.6.1.4.1.641.6.4.4.1.1.5.1."))
                break;

            // The row index is the last dotted arc; a key ending in .5.1.3 gives 3, which
            // addresses the same row in the other columns.
            var suppIndex = Convert.ToInt32(suppliesKey.Substring(suppliesKey.LastIndexOf(".") + 1));

            supply.Type         = ConvertSupplyType(SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.641.6.4.4.1.1.3.1." + suppIndex, printerDevice));
            supply.ColorantValue = ConvertToColorantValue(SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.4.4.1.1.4.1." + suppIndex, printerDevice).ToString());
            supply.SerialNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.4.4.1.1.6.1." + suppIndex, printerDevice).ToString();
            supply.MaxCapacity  = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.641.6.4.4.1.1.14.1." + suppIndex, printerDevice);
            supply.Level        = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.641.6.4.4.1.1.16.1." + suppIndex, printerDevice);
            
            // Status is computed before a "0" serial is cleared.
            supply.CalcStatusSupply();
        
            if (supply.SerialNumber.Equals("0")) 
            {
                supply.SerialNumber = String.Empty;
            }
            
            Statistic.AddSupply(printerDevice, supply);
        }
    }
    
    private string ConvertToColorantValue(string colorantValue)
    {
        // Any text containing "none" in any case, such as "None", becomes "noApply"; other text
        // passes through unchanged.
        if (colorantValue.ToLower().Contains("none"))
            return "noApply";
        return colorantValue;
    }

    private SupplyType ConvertSupplyType(int supplyTypeId)
    {
        // Codes 2, 5 and 12 all map to Toner; 1 and any unlisted code map to OtherSupply.
        switch (supplyTypeId)
        {
            case 1: return SupplyType.OtherSupply;
            case 2: return SupplyType.Toner;
            case 3: return SupplyType.WasteTank;
            case 4: return SupplyType.Developer;
            case 5: return SupplyType.Toner;
            case 6: return SupplyType.WasteWriteTapeCartridge;
            case 7: return SupplyType.Photoconductor;
            case 8: return SupplyType.InkCartridge;
            case 9: return SupplyType.InkRibbon;
            case 10: return SupplyType.Drum;
            case 11: return SupplyType.ClickingUnit;
            case 12: return SupplyType.Toner;
            default: return SupplyType.OtherSupply;
        }
    }
}
