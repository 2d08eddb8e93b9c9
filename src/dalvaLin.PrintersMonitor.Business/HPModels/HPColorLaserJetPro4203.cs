/*
 * Reads the HP Color LaserJet Pro 4203 through SNMP for firmware, serial and a general counter.
 * The device's JSON supplies endpoint, read through an HPJsonHelper built once in the constructor,
 * adds cartridge serial numbers. Capability flags are fixed: color and duplex are on, and copier,
 * fax and scan are off. Counter and supply loading each start from the shared logic, the base
 * supply list or a general counter, and then add model-specific data.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.HPWebParser;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.HPWebParser.JsonObjects;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using Newtonsoft.Json;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels;

public class HPColorLaserJetPro4203 : HPStatistics
{
    /// <summary>
    /// Created once per instance in the constructor and reused by LoadSuppliesList for the JSON
    /// request.
    /// </summary>
    private readonly HPJsonHelper _hpJsonHelper;

    public HPColorLaserJetPro4203(PrinterDevice printerDevice)
    {
        device = printerDevice;
        AgentSDK.Log.Debug($"Reading => {device.Manufacturer}, {device.Model}, {device.IpAddressResolved}");
        _hpJsonHelper = new HPJsonHelper(device);

    }

    public override void GetIsCopier()
    {
        device.IsCopier = false;
    }

    public override void GetIsDuplex()
    {
        device.IsDuplex = true;
    }

    public override void GetIsColor()
    {
        device.IsColor = true;
    }

    public override void GetIsFax()
    {
        device.IsFax = false;
    }

    public override void GetIsScan()
    {
        device.IsScan = false;
    }

    public override string GetFirmwareVersion()
    {
        try
        {
            var firmwareResult = SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.1.1.7.0", device).ToString().ToLower();
            // For a response like "abc;fw:xyz12;def", startIndex lands just after "fw:" and
            // endIndex at the next ';', returning "xyz12". If no ';' follows, the negative length
            // throws and the catch returns empty.
            int startIndex = firmwareResult.IndexOf("fw:") + 3; // "fw:" is 3 characters long
            int endIndex = firmwareResult.IndexOf(';', startIndex);

            return firmwareResult.Substring(startIndex, (endIndex - startIndex));
        }
        catch
        {
            return string.Empty;
        }
    }

    public override string GetSerialNumber()
    {
        try
        {
            return SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.3.0", device).ToString();
        }
        catch
        {
            return string.Empty;
        }
    }

    public override void LoadCountersList()
    {
        // A counter of unknown type is totaled from the inherited OidGeneral value before
        // DuneEngine appends its own counters.
        var counter = new Counter(CounterType.unknown)
        {
            Total = SnmpHelper.GetResponseInt32(OidGeneral, device)
        };

        Statistic.AddCounter(device, counter);

        new DuneEngine(device).LoadCountersList();
    }

    public override void LoadSuppliesList()
    {
        base.LoadSuppliesList();

        try
        {
            // The JSON text is deserialized into SuppliesPublic. A null result or null list throws
            // and is handled by the catch below.
            var suppliesPublicResult = _hpJsonHelper.GetSuppliesPublic();
            var suppliesPublic = JsonConvert.DeserializeObject<SuppliesPublic>(suppliesPublicResult);

            foreach (var supplyPublic in suppliesPublic.SuppliesList)
            {
                // Every device supply is compared with every public entry. Part numbers are
                // recomputed on each pass, so an empty public list leaves them unset. A serial is
                // copied only when the color code k/c/m/y matches the colorant name.
                foreach (var deviceSupply in device.SuppliesList)
                {
                    deviceSupply.PartNumber = GetPartNumberFromDescription(deviceSupply.Description);
                    var supplyColorCodeLabel = supplyPublic.SupplyColorCode?.ToLower();
                    var deviceColorantValue = deviceSupply.ColorantValue.ToLower();

                    if ((supplyColorCodeLabel == "k" && deviceColorantValue == "black") ||
                        (supplyColorCodeLabel == "c" && deviceColorantValue == "cyan") ||
                        (supplyColorCodeLabel == "m" && deviceColorantValue == "magenta") ||
                        (supplyColorCodeLabel == "y" && deviceColorantValue == "yellow"))
                    {
                        deviceSupply.SerialNumber = supplyPublic.SerialNumber;
                    }
                }
            }

        }
        catch (System.Exception ex)
        {
            AgentSDK.Log.Error("Failed to parse supplies via HpJsonHelper.");
            AgentSDK.Log.Debug(ex.ToString());
        }
    }
}
