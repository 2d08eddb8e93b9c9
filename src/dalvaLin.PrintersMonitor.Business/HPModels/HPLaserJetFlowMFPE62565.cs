/*
 * Describes a monochrome model with fixed copier, fax, duplex and scan capabilities and takes its
 * counters from the HPFutureSmartDefault engine. After the inherited supply load, it retypes two
 * supply types and sets each part number from the last word of its description.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels;

public class HPLaserJetFlowMFPE62565 : HPStatistics
{
    public HPLaserJetFlowMFPE62565(PrinterDevice printerDevice)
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
        Device.IsColor = false;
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
            if (supply.Type == SupplyType.FuserCleaningPad)
            {
                supply.Type = SupplyType.TonerCartridge;
            }

            if (supply.Type == SupplyType.Staple)
            {
                supply.Type = SupplyType.Pickup_Roller;
            }

            try
            {
                // The part number is the trimmed text after the last space: "Toner Cartridge
                // X1234A" gives n 15, length 7 and "X1234A". A word longer than nine characters
                // clears PartNumber, and a short word containing "none" keeps the old value. A
                // description without a space makes Substring throw at index -1, which the catch
                // turns into an empty part number.
                var n = supply.Description.LastIndexOf(" ");
                var l = supply.Description.Length - n;
                var pn = supply.Description.Substring(n, l).Trim();
                if (pn.Length <= 9)
                {
                    if (!pn.ToLower().Contains("none"))
                    {
                        supply.PartNumber = pn;
                    }
                }
                else
                {
                    supply.PartNumber = string.Empty;
                }
            }
            catch
            {
                supply.PartNumber = string.Empty;
            }
        }
    }

    public override void LoadCountersList()
    {
        var engineHpDefaultModel = new HPFutureSmartDefault(Device);
        engineHpDefaultModel.LoadCountersList();
    }
}
