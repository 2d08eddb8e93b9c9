/*
 * Adjusts base-loaded supplies and counters for a colour multifunction model with fixed capability
 * flags. Supplies get colorant names from keywords in their descriptions, and entries typed Other
 * become photoconductor units. The input counter keeps only its total.
 */
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels;

public class XeroxWorkCenter7775 : XeroxStatistics
{
    public XeroxWorkCenter7775(PrinterDevice printerDevice)
    {
        this.printerDevice = printerDevice;
        AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
    }

    public override void LoadSuppliesList()
    {
        base.LoadSuppliesList();

        foreach (var supply in printerDevice.SuppliesList)
        {
            // The colour checks are not exclusive: all eight run in order and the last match wins,
            // so the r1 to r4 tags override colour words. Example: a description containing
            // "black" and "r3" ends as Magenta. Matching is by substring, so "r1" also matches
            // inside longer tokens.
            if (supply.Description.ToLower().Contains("black"))
            {
                supply.ColorantValue = "Black";
            }
            if (supply.Description.ToLower().Contains("cyan"))
            {
                supply.ColorantValue = "Cyan";
            }

            if (supply.Description.ToLower().Contains("magenta"))
            {
                supply.ColorantValue = "Magenta";
            }
            if (supply.Description.ToLower().Contains("yellow"))
            {
                supply.ColorantValue = "Yellow";
            }
            if (supply.Description.ToLower().Contains("r1"))
            {
                supply.ColorantValue = "Black";
            }

            if (supply.Description.ToLower().Contains("r2"))
            {
                supply.ColorantValue = "Cyan";
            }
            if (supply.Description.ToLower().Contains("r3"))
            {
                supply.ColorantValue = "Magenta";
            }

            if (supply.Description.ToLower().Contains("r4"))
            {
                supply.ColorantValue = "Yellow";
            }
            // Any entry the base left as Other becomes a photoconductor, whatever its description
            // says.
            if (supply.Type == SupplyType.Other)
            {
                supply.Type = SupplyType.PhotoconductorUnit;
            }
        }
    }

    public override void LoadCountersList()
    {
        base.LoadCountersList();

        foreach (var counter in printerDevice.CountersList)
        {
            // Zeroes the input counter's mono and colour parts and leaves its total.
            if (counter.Type == CounterType.MachineInput)
            {
                counter.Mono = 0;
                counter.Color = 0;
            }
        }
    }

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
}
