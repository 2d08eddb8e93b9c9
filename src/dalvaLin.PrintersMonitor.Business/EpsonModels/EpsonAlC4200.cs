/*
 * Reads a non-duplex Epson laser model over SNMP without using the base counter or supply loaders.
 * Counters are built from scratch: an engine-pages total from the shared general entry, and a
 * print counter summed from separate mono and color entries. Supplies are built as seven fixed
 * slots: four toners whose colorants are set by slot order, then a drum, a waste toner box and a
 * transfer kit. Each one is added to the device, and then label words are removed from the part
 * numbers. The capability flags other than duplex are left to the base class.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels;

public class EpsonALC4200 : EpsonStatistics
{
    public EpsonALC4200(PrinterDevice printerDevice)
    {
        this.printerDevice = printerDevice;
        AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
    }
    public override string GetSerialNumber()
    {
        // The raw reply from the vendor entry goes through ClearSerialNumber before it is
        // returned.
        string serialNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.1248.1.2.2.1.1.1.5.1", printerDevice).ToString();
        serialNumber = ClearSerialNumber(serialNumber);
        return serialNumber;
    }

    public override void GetIsDuplex()
    {
        printerDevice.IsDuplex = false;
    }

    /// <summary>
    /// This override does not call base.LoadCountersList, so the counters come only from the two
    /// AddCounter calls below.
    /// </summary>
    public override void LoadCountersList()
    {
        //Adiciona / Busca Contador Total 
        Counter countGeneral = new Counter(CounterType.ENGINEPAGES)
        {
            Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice),
            Mono = 0,
            Color = 0
        };
        // Mono and Color are fixed at 0, so this counter carries only the total read from
        // OidGeneral.
        Statistic.AddCounter(printerDevice, countGeneral);

        //Bloco padrão para Dispositivos da Epson (OIDs específicos)
        Counter countPrints = new Counter(CounterType.PRINT)
        {
            Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.27.1.1.3.1.1", printerDevice),
            Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.27.1.1.4.1.1", printerDevice)
        };
        // Total is the sum of the two reads; for example, 3000 mono and 1200 color give 4200.
        countPrints.Total = countPrints.Mono + countPrints.Color;
        Statistic.AddCounter(printerDevice, countPrints);

    }

    public override void LoadSuppliesList()
    {
        //Iniciando SupplyList caso a eletrônica não iniciou o mesmo.
        if (printerDevice.SuppliesList == null)
        {
            // Creating the list when it is null lets the AddSupply calls and the clean-up loop
            // below work on a device whose list was never set.
            printerDevice.SuppliesList = new System.Collections.Generic.List<Supply>();
        }
        // Slots 1 to 4 are taken as yellow, magenta, cyan and black in that order, so the colorant
        // is fixed by position and not read from the device. Description and PartNumber come from
        // the same reply, and StatusRemain repeats the level read, so the raw level is used
        // directly as the remaining value.
        Supply toner = new Supply
        {
            Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.1", printerDevice).ToString(),
            Level = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.1", printerDevice),
            //Epson não envia capacidade de consumiveis máximo
            StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.1", printerDevice),
            Type = SupplyType.Toner,
            ColorantValue = "yellow",
            MaxCapacity = -2,
            PartNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.1", printerDevice).ToString()
        };
        Statistic.AddSupply(printerDevice, toner);
        Supply toner2 = new Supply
        {
            Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.2", printerDevice).ToString(),
            Level = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.2", printerDevice),
            //Epson não envia capacidade de consumiveis máximo
            StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.2", printerDevice),
            Type = SupplyType.Toner,
            ColorantValue = "magenta",
            MaxCapacity = -2,
            PartNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.2", printerDevice).ToString()
        };
        Statistic.AddSupply(printerDevice, toner2);
        Supply toner3 = new Supply
        {
            Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.3", printerDevice).ToString(),
            Level = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.3", printerDevice),
            //Epson não envia capacidade de consumiveis máximo
            StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.3", printerDevice),
            Type = SupplyType.Toner,
            ColorantValue = "cyan",
            MaxCapacity = -2,
            PartNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.3", printerDevice).ToString()
        };
        Statistic.AddSupply(printerDevice, toner3);
        Supply toner4 = new Supply
        {
            Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.4", printerDevice).ToString(),
            Level = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.4", printerDevice),
            //Epson não envia capacidade de consumiveis máximo
            StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.4", printerDevice),
            Type = SupplyType.Toner,
            ColorantValue = "black",
            MaxCapacity = -2,
            PartNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.4", printerDevice).ToString()
        };
        Statistic.AddSupply(printerDevice, toner4);

        // Slot 5 is typed TonerCatridges with no colorant, like the two non-toner slots after it.
        Supply drum0 = new Supply
        {
            Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.5", printerDevice).ToString(),
            Level = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.5", printerDevice),
            //Epson não envia capacidade de consumiveis máximo
            StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.5", printerDevice),
            Type = SupplyType.TonerCatridges,
            ColorantValue = "NoApply",
            MaxCapacity = -2,
            PartNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.5", printerDevice).ToString()
        };
        Statistic.AddSupply(printerDevice, drum0);
        // Slot 6 is recorded as the waste toner collector, with no colorant.
        Supply wasteTonerbox0 = new Supply
        {
            Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.6", printerDevice).ToString(),
            Level = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.6", printerDevice),
            //Epson não envia capacidade de consumiveis máximo
            StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.6", printerDevice),
            Type = SupplyType.Collectorpack,//15
            ColorantValue = "NoApply",
            MaxCapacity = -2,
        };
        Statistic.AddSupply(printerDevice, wasteTonerbox0);
        Supply TransferKit = new Supply
        {
            Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.7", printerDevice).ToString(),
            Level = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.7", printerDevice),
            //Epson não envia capacidade de consumiveis máximo
            StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.7", printerDevice),
            Type = SupplyType.TransferKit, //103
            ColorantValue = "NoApply",
            MaxCapacity = -2,
            PartNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.7", printerDevice).ToString()
        };
        Statistic.AddSupply(printerDevice, TransferKit);

        // This loop runs over every supply in the list, including any that were there before this
        // method ran. When a label phrase is found, the whole part number is upper-cased and the
        // phrase removed; for example, "Toner Cartridge abc" becomes "ABC". A part number with
        // none of the phrases keeps its original case.
        foreach (var supply in printerDevice.SuppliesList)
        {
            if (supply.PartNumber.ToUpper().Contains("TONER CARTRIDGE"))
            {
                supply.PartNumber = supply.PartNumber.ToUpper().Replace("TONER CARTRIDGE", "").Trim();
            }
            // Each check is independent, so a part number that contains more than one phrase has
            // each of them removed in turn.
            if (supply.PartNumber.ToUpper().Contains("OPC"))
            {
                supply.PartNumber = supply.PartNumber.ToUpper().Replace("OPC", "").Trim();
            }
            if (supply.PartNumber.ToUpper().Contains("TRANSFER UNIT"))
            {
                supply.PartNumber = supply.PartNumber.ToUpper().Replace("TRANSFER UNIT", "").Trim();
            }
        }
    }
}
