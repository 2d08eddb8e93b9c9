/*
 * Reports another colour model: fixed capability flags, firmware and serial number from vendor
 * SNMP values, seven supplies from the Printer MIB supplies table, and counters built on the base
 * class. Firmware and serial reads are wrapped so a failure yields an empty string, but supply and
 * counter reads are not. Supply levels are turned into percentages by GetStatus from each row's
 * maximum and current values. Counter loading relies on the base class filling CountersList first
 * and then adjusts that list and adds a duplex counter.
 */
using dalvaLin.Monitor.Business;
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels;

public class EpsonSCT5200 : EpsonStatistics
{
    /// <summary>
    /// Stores the device that every later read uses and logs the device being read.
    /// </summary>
    public EpsonSCT5200(PrinterDevice printerDevice)
    {
        _printerDevice = printerDevice;
        AgentSDK.Log.Debug($"Reading => {_printerDevice.Manufacturer}, {_printerDevice.Model}, {_printerDevice.IpAddressResolved}");
    }

    /// <summary>
    /// These capability setters read nothing from the device; they write this model's fixed
    /// answers.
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

    public override void GetIsFax()
    {
        _printerDevice.IsFax = false;
    }

    public override void GetIsScan()
    {
        _printerDevice.IsScan = false;
    }

    public override string GetFirmwareVersion()
    {
        // Three vendor values are read in turn; if any one throws, the catch drops all three and
        // returns an empty string, never a partial version.
        try
        {
            var firmwareVersionEng = SnmpHelper.GetResponse(".1.3.6.1.4.1.1248.1.2.2.2.1.1.2.1.1", _printerDevice)
                .ToString();
            var firmwareVersionSys = SnmpHelper.GetResponse(".1.3.6.1.4.1.1248.1.2.2.2.1.1.2.1.4", _printerDevice)
                .ToString();
            var firmwareVersionCtrl = SnmpHelper.GetResponse(".1.3.6.1.4.1.1248.1.2.2.2.1.1.2.1.5", _printerDevice)
                .ToString();
            // The three parts are joined with ¬, so a value of "A¬B¬C" keeps engine, system and
            // controller parts apart for whoever splits it later.
            return
                $"{firmwareVersionEng}¬{firmwareVersionSys}¬{firmwareVersionCtrl}";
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
            // Only the vendor serial number is read here; an empty reply is returned as is, with
            // no second source tried.
            return SnmpHelper.GetResponse(".1.3.6.1.4.1.1248.1.2.2.1.1.1.5.1", _printerDevice).ToString();
        }
        catch
        {
            return string.Empty;
        }
    }

    /// <summary>
    /// Rows 1 to 7 map to cyan, yellow, magenta, matte black, photo black, then two maintenance
    /// items. This order differs from the other models. No try/catch is used, so a failed read
    /// throws out of the method.
    /// </summary>
    public override void LoadSuppliesList()
    {
        var suppliesCyan = new Supply(SupplyType.TonerCartridge);
        suppliesCyan.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.1", _printerDevice).ToString();
        suppliesCyan.MaxCapacity = -2;
        suppliesCyan.ColorantValue = "Cyan";
        // Column 8 holds the row's maximum capacity and column 9 its current level; both feed
        // GetStatus instead of storing the raw level.
        var tonerMaxCapacityCyan = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.1", _printerDevice);
        var tonerCurrentCyan = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.1", _printerDevice);
        // The same computed percentage goes into StatusRemain and Level, so both always match for
        // these rows.
        suppliesCyan.Level = suppliesCyan.StatusRemain = GetStatus(tonerMaxCapacityCyan, tonerCurrentCyan);
        Statistic.AddSupply(_printerDevice, suppliesCyan);

        var suppliesYellow = new Supply(SupplyType.TonerCartridge);
        suppliesYellow.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.2", _printerDevice).ToString();
        // The stored capacity stays -2 even though the real maximum was just read; that maximum is
        // used only inside the percentage.
        suppliesYellow.MaxCapacity = -2;
        suppliesYellow.ColorantValue = "Yellow";
        var tonerMaxCapacityYellow = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.2", _printerDevice);
        var tonerCurrentYellow = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.2", _printerDevice);
        suppliesYellow.Level = suppliesYellow.StatusRemain = GetStatus(tonerMaxCapacityYellow, tonerCurrentYellow);
        Statistic.AddSupply(_printerDevice, suppliesYellow);

        var suppliesMagenta = new Supply(SupplyType.TonerCartridge);
        suppliesMagenta.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.3", _printerDevice)
            .ToString();
        suppliesMagenta.MaxCapacity = -2;
        suppliesMagenta.ColorantValue = "Magenta";
        var tonerMaxCapacityMagenta = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.3", _printerDevice);
        var tonerCurrentMagenta = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.3", _printerDevice);
        suppliesMagenta.Level = suppliesMagenta.StatusRemain =
            GetStatus(tonerMaxCapacityMagenta, tonerCurrentMagenta);
        Statistic.AddSupply(_printerDevice, suppliesMagenta);

        var suppliesBlackMatte = new Supply(SupplyType.TonerCartridge);
        suppliesBlackMatte.Description =
            SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.4", _printerDevice).ToString();
        suppliesBlackMatte.MaxCapacity = -2;
        suppliesBlackMatte.ColorantValue = "MatteBlack";
        var tonerMaxCapacityBlackMatte = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.4", _printerDevice);
        var tonerCurrentBlackMatte = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.4", _printerDevice);
        suppliesBlackMatte.Level = suppliesBlackMatte.StatusRemain =
            GetStatus(tonerMaxCapacityBlackMatte, tonerCurrentBlackMatte);
        Statistic.AddSupply(_printerDevice, suppliesBlackMatte);

        var suppliesBlackPhoto = new Supply(SupplyType.TonerCartridge);
        suppliesBlackPhoto.Description =
            SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.5", _printerDevice).ToString();
        suppliesBlackPhoto.MaxCapacity = -2;
        suppliesBlackPhoto.ColorantValue = "PhotoBlack";
        var tonerMaxCapacityBlackPhoto = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.5", _printerDevice);
        var tonerCurrentBlackPhoto = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.5", _printerDevice);
        suppliesBlackPhoto.Level = suppliesBlackPhoto.StatusRemain =
            GetStatus(tonerMaxCapacityBlackPhoto, tonerCurrentBlackPhoto);
        Statistic.AddSupply(_printerDevice, suppliesBlackPhoto);

        // Rows 6 and 7 are recorded as photoconductor supplies with no colourant, still scaled to
        // a percentage the same way.
        var suppliesMaintenance1 = new Supply(SupplyType.PhotoConductor);
        suppliesMaintenance1.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.6", _printerDevice)
            .ToString();
        suppliesMaintenance1.MaxCapacity = -2;
        suppliesMaintenance1.ColorantValue = "NoApply";
        var tonerMaxCapacitySupply1 = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.6", _printerDevice);
        var tonerCurrentSupply1 = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.6", _printerDevice);
        suppliesMaintenance1.Level = suppliesMaintenance1.StatusRemain =
            GetStatus(tonerMaxCapacitySupply1, tonerCurrentSupply1);
        Statistic.AddSupply(_printerDevice, suppliesMaintenance1);

        var suppliesMaintenance2 = new Supply(SupplyType.PhotoConductor);
        suppliesMaintenance2.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.7", _printerDevice)
            .ToString();
        suppliesMaintenance2.MaxCapacity = -2;
        suppliesMaintenance2.ColorantValue = "NoApply";
        var tonerMaxCapacitySupply2 = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.7", _printerDevice);
        var tonerCurrentSupply2 = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.7", _printerDevice);
        suppliesMaintenance2.Level = suppliesMaintenance2.StatusRemain =
            GetStatus(tonerMaxCapacitySupply2, tonerCurrentSupply2);
        Statistic.AddSupply(_printerDevice, suppliesMaintenance2);
    }

    /// <summary>
    /// Integer percentage of current over max. Multiplying first keeps precision: 350 of 700 gives
    /// 350*100/700 = 50, while 349 of 700 gives 49, truncated. A maxCapacity of 0 gives -2,
    /// the Printer MIB's "unknown". Negative sentinel readings produce negative or odd results.
    /// </summary>
    private static int GetStatus(int maxCapacity, int mlStatusPercent)
    {
        return maxCapacity != 0 ? (mlStatusPercent * 100 / maxCapacity) : -2;
    }

    public override void LoadCountersList()
    {
        // The base class must fill CountersList first, because the loop below only edits counters
        // that already exist.
        base.LoadCountersList();

        // Only the first Lifetime counter is changed; break stops the scan, and if there is none,
        // nothing is changed here.
        foreach (var counter in _printerDevice.CountersList)
        {
            if (counter.Type == CounterType.Lifetime)
            {
                // Mono is forced to 0 on that counter; its Total is kept as the base class set it.
                counter.Mono = 0;
                break;
            }
        }

        // A Duplex counter is always added, with its total read from the inherited OidGeneral
        // value.
        var counterDuplex = new Counter(CounterType.Duplex);
        counterDuplex.Total = SnmpHelper.GetResponseInt32(OidGeneral, _printerDevice);
        Statistic.AddCounter(_printerDevice, counterDuplex);
    }
}
