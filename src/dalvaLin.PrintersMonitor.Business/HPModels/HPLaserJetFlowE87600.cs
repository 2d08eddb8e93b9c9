/*
 * Describes a colour model with fixed copier, fax, duplex and scan capabilities and delegates all
 * counters to the HPFutureSmartDefault engine. After the inherited supply load, it fills in the
 * colorant of supplies still marked "NoApply" from keywords in their description.
 */
using System.Linq;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels;

public class HPLaserJetFlowE87600 : HPStatistics
{
    public HPLaserJetFlowE87600(PrinterDevice printerDevice)
    {
        Device = printerDevice;
        FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {Device.Manufacturer}, {Device.Model}, {Device.IpAddressResolved}");
    }

    public override void GetIsCopier()
    {
        Device.IsCopier = true;
    }

    public override void GetIsFax()
    {
        Device.IsFax = true;
    }

    public override void GetIsColor()
    {
        Device.IsColor = true;
    }

    public override void GetIsDuplex()
    {
        Device.IsDuplex = true;
    }

    public override void GetIsScan()
    {
        Device.IsScan = true;
    }

    public override void LoadSuppliesList()
    {
        base.LoadSuppliesList();

        foreach (var supply in Device.SuppliesList)
        {
            // Only entries whose colorant is exactly "NoApply" are changed; the case-sensitive
            // Equals leaves any other spelling alone.
            if (supply.ColorantValue.Equals("NoApply"))
            {
                // Checks run black, cyan, magenta, then yellow on the lowercased description, with
                // English, Spanish and Portuguese words, and the first match wins, so "Toner
                // Black/Cyan" becomes "black". No match writes "NoApply" back, leaving the entry
                // unchanged.
                if (supply.Description.ToLower().IndexOf("black") > -1
                    || supply.Description.ToLower().Contains("negro")
                    || supply.Description.ToLower().Contains("preto"))
                {
                    supply.ColorantValue = "black";
                }
                else if (supply.Description.ToLower().IndexOf("cyan") > -1
                    || supply.Description.ToLower().Contains("ciano")
                    || supply.Description.ToLower().Contains("cian"))
                {
                    supply.ColorantValue = "cyan";
                }
                else if (supply.Description.ToLower().IndexOf("magenta") > -1)
                {
                    supply.ColorantValue = "magenta";
                }
                else if (supply.Description.ToLower().IndexOf("yellow") > -1
                    || supply.Description.ToLower().Contains("amarillo")
                    || supply.Description.ToLower().Contains("amarelo"))
                {
                    supply.ColorantValue = "yellow";
                }
                else
                {
                    supply.ColorantValue = "NoApply";
                }
            }
        }
    }

    /// <summary>
    /// The engine alone supplies counters; no model-specific counters are added.
    /// </summary>
    public override void LoadCountersList()
    {
        var engineHpDefaultModel = new HPFutureSmartDefault(Device);
        engineHpDefaultModel.LoadCountersList();
    }
}
