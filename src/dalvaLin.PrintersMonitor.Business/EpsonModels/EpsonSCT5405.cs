/*
 * Reports a colour model with fixed capability flags, delegating firmware, serial number and
 * counters to EpsonDefaultEngine and reading six supplies itself from the Printer MIB supplies
 * table. Each delegating method builds its own engine over the stored device, so no engine state
 * is shared between calls. Firmware and serial failures are caught and become empty strings, while
 * counter and supply reads are not guarded. Supplies are added in row order through
 * Statistic.AddSupply.
 */
using dalvaLin.Monitor.Business;
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels;

public class EpsonSCT5405 : EpsonStatistics
{
    /// <summary>
    /// The device stored here is the one every method and each engine instance reads from.
    /// </summary>
    public EpsonSCT5405(PrinterDevice printerDevice)
    {
        _printerDevice = printerDevice;
        AgentSDK.Log.Debug($"Reading => {_printerDevice.Manufacturer}, {_printerDevice.Model}, {_printerDevice.IpAddressResolved}");
    }

    /// <summary>
    /// The five capability setters read nothing; each writes a fixed flag for this model.
    /// </summary>
    public override void GetIsCopier()
    {
        _printerDevice.IsCopier = false;
    }

    public override void GetIsDuplex()
    {
        _printerDevice.IsDuplex = false;
    }

    public override void GetIsColor()
    {
        _printerDevice.IsColor = true;
    }

    public override void GetIsScan()
    {
        _printerDevice.IsScan = false;
    }

    public override void GetIsFax()
    {
        _printerDevice.IsFax = false;
    }

    public override string GetFirmwareVersion()
    {
        // A new engine is made for this call alone, over the same device.
        var firmwareVersion = new EpsonDefaultEngine(_printerDevice);

        try
        {
            // Any exception from the engine is swallowed, so callers get an empty string rather
            // than an error.
            return firmwareVersion.GetFirmwareVersion();
        }
        catch
        {
            return string.Empty;
        }
    }

    public override string GetSerialNumber()
    {
        var serialNumber = new EpsonDefaultEngine(_printerDevice);

        try
        {
            return serialNumber.GetSerialNumber();
        }
        catch
        {
            return string.Empty;
        }
    }

    public override void LoadCountersList()
    {
        // Unlike firmware and serial, counter loading is not wrapped, so an engine failure leaves
        // this method as an exception.
        var counter = new EpsonDefaultEngine(_printerDevice);

        counter.LoadCountersList();
    }

    public override void LoadSuppliesList()
    {
        // Rows 1 to 4 are yellow, magenta, cyan and black in that order; each takes its
        // description from column 6.
        var suppliesYellow = new Supply(SupplyType.TonerCartridge);
        suppliesYellow.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.1", _printerDevice)
            .ToString();
        // The column 9 reading is stored unscaled in both Level and StatusRemain; no maximum is
        // read, so the device's own value is what gets reported.
        suppliesYellow.Level = suppliesYellow.StatusRemain =
            SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.1", _printerDevice);
        // -2 marks the capacity as unknown in Printer MIB terms.
        suppliesYellow.MaxCapacity = -2;
        suppliesYellow.ColorantValue = "Yellow";
        Statistic.AddSupply(_printerDevice, suppliesYellow);

        var suppliesMagenta = new Supply(SupplyType.TonerCartridge);
        suppliesMagenta.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.2", _printerDevice)
            .ToString();
        suppliesMagenta.Level = suppliesMagenta.StatusRemain =
            SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.2", _printerDevice);
        suppliesMagenta.MaxCapacity = -2;
        suppliesMagenta.ColorantValue = "Magenta";
        Statistic.AddSupply(_printerDevice, suppliesMagenta);

        var suppliesCyan = new Supply(SupplyType.TonerCartridge);
        suppliesCyan.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.3", _printerDevice).ToString();
        suppliesCyan.Level = suppliesCyan.StatusRemain =
            SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.3", _printerDevice);
        suppliesCyan.MaxCapacity = -2;
        suppliesCyan.ColorantValue = "Cyan";
        Statistic.AddSupply(_printerDevice, suppliesCyan);

        var suppliesBlack = new Supply(SupplyType.TonerCartridge);
        suppliesBlack.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.4", _printerDevice).ToString();
        suppliesBlack.Level = suppliesBlack.StatusRemain =
            SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.4", _printerDevice);
        suppliesBlack.MaxCapacity = -2;
        suppliesBlack.ColorantValue = "Black";
        Statistic.AddSupply(_printerDevice, suppliesBlack);

        // Rows 5 and 6 are two separate maintenance kits with no colourant; both are read and
        // stored the same way as the cartridges.
        var suppliesMaintenance1 = new Supply(SupplyType.MaintenanceKit);
        suppliesMaintenance1.Description =
            SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.5", _printerDevice).ToString();
        suppliesMaintenance1.Level = suppliesMaintenance1.StatusRemain =
            SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.5", _printerDevice);
        suppliesMaintenance1.MaxCapacity = -2;
        suppliesMaintenance1.ColorantValue = "NoApply";
        Statistic.AddSupply(_printerDevice, suppliesMaintenance1);

        var suppliesMaintenance2 = new Supply(SupplyType.MaintenanceKit);
        suppliesMaintenance2.Description =
            SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.6", _printerDevice).ToString();
        suppliesMaintenance2.Level = suppliesMaintenance2.StatusRemain =
            SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.6", _printerDevice);
        suppliesMaintenance2.MaxCapacity = -2;
        suppliesMaintenance2.ColorantValue = "NoApply";
        Statistic.AddSupply(_printerDevice, suppliesMaintenance2);
    }
}
