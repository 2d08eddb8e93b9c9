/*
 * Reports one colour device model by answering capability questions with fixed values and reading
 * firmware, serial number and supplies over SNMP through SnmpHelper, always against the device
 * stored in _printerDevice. The constructor must store the device before any other method runs,
 * since every reading and every flag is written onto that same object. Supplies come from the
 * standard Printer MIB supplies table, rows 1 to 5, and are added one by one through
 * Statistic.AddSupply. Counters are handed off to EpsonDefaultEngine.
 */
using dalvaLin.Monitor.Business;
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels.Engines;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels;

public class EpsonSCT5100 : EpsonStatistics
{
    /// <summary>
    /// Keeps the device in the inherited field every override reads and writes, then logs which
    /// device is being read.
    /// </summary>
    public EpsonSCT5100(PrinterDevice printerDevice)
    {
        _printerDevice = printerDevice;
        AgentSDK.Log.Debug($"Reading => {_printerDevice.Manufacturer}, {_printerDevice.Model}, {_printerDevice.IpAddressResolved}");
    }

    /// <summary>
    /// This and the following four capability methods query nothing; each writes a constant flag
    /// for this model onto the device.
    /// </summary>
    public override void GetIsCopier()
    {
        _printerDevice.IsCopier = false;
    }

    public override void GetIsFax()
    {
        _printerDevice.IsFax = false;
    }

    public override void GetIsColor()
    {
        _printerDevice.IsColor = true;
    }

    public override void GetIsDuplex()
    {
        _printerDevice.IsDuplex = false;
    }

    public override void GetIsScan()
    {
        _printerDevice.IsScan = false;
    }

    public override string GetFirmwareVersion()
    {
        // Joins two vendor-subtree values with one space. Neither read is guarded, so a failed
        // SNMP read leaves this method as an exception.
        return SnmpHelper.GetResponse(".1.3.6.1.4.1.1248.1.2.2.2.1.1.2.1.1", _printerDevice).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.1248.1.2.2.2.1.1.2.1.3", _printerDevice).ToString();
    }

    public override string GetSerialNumber()
    {
        var serialnumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.1248.1.2.2.1.1.1.5.1", _printerDevice).ToString();

        // Only an exact empty string triggers the fallback to the standard Printer MIB serial
        // number column, so the vendor value wins whenever it has any text.
        if (serialnumber == string.Empty)
            serialnumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.5.1.1.17.1", _printerDevice).ToString();
        return serialnumber;
    }

    public override void LoadSuppliesList()
    {
        // Each supply takes its description from column 6 and its remaining amount from column 9
        // of the same row. Level is copied from StatusRemain unscaled, so whatever the device
        // reports is stored as is.
        var suppliesBlack = new Supply(SupplyType.TonerCartridge);
        suppliesBlack.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.1", _printerDevice).ToString();
        suppliesBlack.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.1", _printerDevice);
        suppliesBlack.Level = suppliesBlack.StatusRemain;
        // -2 is the Printer MIB value for an unknown capacity; the maximum is never read for this
        // model.
        suppliesBlack.MaxCapacity = -2;
        suppliesBlack.ColorantValue = "black";
        Statistic.AddSupply(_printerDevice, suppliesBlack);

        var suppliesMagenta = new Supply(SupplyType.TonerCartridge);
        suppliesMagenta.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.2", _printerDevice).ToString();
        suppliesMagenta.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.2", _printerDevice);
        suppliesMagenta.Level = suppliesMagenta.StatusRemain;
        suppliesMagenta.MaxCapacity = -2;
        suppliesMagenta.ColorantValue = "magenta";
        Statistic.AddSupply(_printerDevice, suppliesMagenta);

        var suppliesYellow = new Supply(SupplyType.TonerCartridge);
        suppliesYellow.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.3", _printerDevice).ToString();
        suppliesYellow.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.3", _printerDevice);
        suppliesYellow.Level = suppliesYellow.StatusRemain;
        suppliesYellow.MaxCapacity = -2;
        suppliesYellow.ColorantValue = "yellow";
        Statistic.AddSupply(_printerDevice, suppliesYellow);

        var suppliesCyan = new Supply(SupplyType.TonerCartridge);
        suppliesCyan.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.4", _printerDevice).ToString();
        suppliesCyan.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.4", _printerDevice);
        suppliesCyan.Level = suppliesCyan.StatusRemain;
        suppliesCyan.MaxCapacity = -2;
        suppliesCyan.ColorantValue = "cyan";
        Statistic.AddSupply(_printerDevice, suppliesCyan);

        // Row 5 is recorded as a maintenance kit, with "noApply" as its colourant because it holds
        // no colour.
        var suppliesMaintenance = new Supply(SupplyType.MaintenanceKit);
        suppliesMaintenance.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.5", _printerDevice).ToString();
        suppliesMaintenance.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.5", _printerDevice);
        suppliesMaintenance.Level = suppliesMaintenance.StatusRemain;
        suppliesMaintenance.MaxCapacity = -2;
        suppliesMaintenance.ColorantValue = "noApply";
        Statistic.AddSupply(_printerDevice, suppliesMaintenance);
    }

    public override void LoadCountersList()
    {
        // A new engine is built over the same device on each call, and it fills the counters
        // itself.
        new EpsonDefaultEngine(_printerDevice).LoadCountersList();
    }
}
