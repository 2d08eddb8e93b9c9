/*
 * Reads the iPF510 with a serial number from one SNMP OID and no exception handling. Counters are
 * a single Replacements counter whose Total is the inherited OidGeneral value, and the base
 * counter loader is not called. Supplies come from the base loader and are then retyped and given
 * colorants according to their description text; every supply's MaxCapacity is set to -2.
 */
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels;

public class CanoniPF510 : CanonStatistics
{
    public CanoniPF510(Monitor.Business.PrinterDevice printerDevice)
    {
        _printerDevice = printerDevice;
        AgentSDK.Log.Debug($"Reading => {_printerDevice.Manufacturer}, {_printerDevice.Model}, {_printerDevice.IpAddressResolved}");
    }
    
    public override string GetSerialNumber()
    {
        return SnmpHelper.GetResponse(".1.3.6.1.4.1.1602.1.2.1.8.1.3.1.1", _printerDevice).ToString();
    }

    public override void LoadCountersList()
    {
        var counter = new Counter(CounterType.Replacements);
        counter.Total = SnmpHelper.GetResponseInt32(OidGeneral, _printerDevice);
        Statistic.AddCounter(_printerDevice, counter);
    }

    public override void LoadSuppliesList()
    {
        base.LoadSuppliesList();

        // The numbering starts at 1 and counts only matte black inks, in list order.
        int mattBlackIndex = 1;
        
        foreach (var supply in _printerDevice.SuppliesList)
        {
            // The checks run one after another, so a description that contains both "cartridge"
            // and "waste" ends up as WasteTank.
            if (supply.Description.ToLower().Contains("cartridge"))
            {
                supply.Type = SupplyType.Ink;
            }

            if (supply.Description.ToLower().Contains("waste"))
            {
                supply.Type = SupplyType.WasteTank;
            }

            // Only entries that are Ink at this point get a ColorantValue, whether the base set
            // that type or the check above did.
            if (supply.Type == SupplyType.Ink)
            {
                if (supply.Description.ToLower().Contains("mattblack"))
                {
                    supply.ColorantValue = "MatteBlack";
                    // The suffix is " 0" plus the counter, so two matte black entries become "...
                    // 01" and "... 02", and a tenth would become "... 010".
                    supply.Description = supply.Description + " 0" + mattBlackIndex;
                    mattBlackIndex++;
                }
                else
                {
                    // Replace is case-sensitive, so "CyanInkCartridge" gives "Cyan", but a
                    // description whose case differs keeps its full text as the colorant.
                    supply.ColorantValue = supply.Description.Replace("InkCartridge", "");
                }
            }

            // This is applied to every supply, ink or not, and overwrites whatever capacity the
            // base loader set.
            supply.MaxCapacity = -2;
            
        }
    }
}
