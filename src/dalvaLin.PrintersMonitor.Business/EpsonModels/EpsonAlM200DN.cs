/*
 * Reads a monochrome, duplex Epson laser model over SNMP. The capability flags are fixed. Counters
 * extend the base list by clearing the engine mono value and copying the engine total into a print
 * counter. Supplies are a single toner built from slot 1, without calling the base loader.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels;

public class EpsonALM200DN : EpsonStatistics
{
    public EpsonALM200DN(PrinterDevice printerDevice)
    {
        this.printerDevice = printerDevice;
        AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
    }

    public override void GetIsCopier()
    {
        printerDevice.IsCopier = false;
    }
    public override void GetIsFax()
    {
        printerDevice.IsFax = false;
    }
    public override void GetIsColor()
    {
        printerDevice.IsColor = false;
    }
    public override void GetIsDuplex()
    {
        printerDevice.IsDuplex = true;
    }
    public override void GetIsScan()
    {
        printerDevice.IsScan = false;
    }
    public override void LoadCountersList()
    {
        //Adiciona / Busca Contador Total 
        base.LoadCountersList();

        //Modelos Laser não possuem COLOR
        foreach (Counter count in printerDevice.CountersList)
        {
            // Only the first ENGINEPAGES counter is used, and if the base call left none, no PRINT
            // counter is added. For example, an engine total of 12000 gives a PRINT counter with
            // Mono and Total both set to 12000.
            if (count.Type == CounterType.ENGINEPAGES)
            {
                count.Mono = 0;

                Counter countAll = new Counter(CounterType.PRINT);
                countAll.Mono = count.Total;
                countAll.Total = count.Total;
                Statistic.AddCounter(printerDevice, countAll);
                break;
            }
        }
    }

    public override void LoadSuppliesList()
    {
        Supply tonerAl = new Supply();
        // Convert.ToInt32 throws a FormatException when the capacity reply is not numeric, which
        // ends the method before the supply is added.
        tonerAl.MaxCapacity = Convert.ToInt32(SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.8.1.1", printerDevice).ToString());
        // The integer reply is cast straight to SupplyType, so a value with no named member still
        // becomes the supply type.
        tonerAl.Type = (SupplyType)(SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.5.1.1", printerDevice));
        tonerAl.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.1", printerDevice).ToString();
        tonerAl.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.1", printerDevice);
        // Percentage from level and capacity; for example 1500 of 3000 gives 50. A capacity of 0
        // leaves it 0, and a negative level gives a negative percentage.
        tonerAl.StatusRemain = tonerAl.MaxCapacity != 0 ? Convert.ToInt32((tonerAl.Level * 100) / tonerAl.MaxCapacity) : 0;
        tonerAl.ColorantValue = "Black";

        Statistic.AddSupply(printerDevice, tonerAl);
    }
    public override string GetSerialNumber()
    {
        return SnmpHelper.GetResponse(".1.3.6.1.2.1.43.5.1.1.17.1", printerDevice).ToString();
    }

    public override string GetFirmwareVersion()
    {
        return SnmpHelper.GetResponse(".1.3.6.1.4.1.26266.886.300.369.8531.1.2.1.0", printerDevice).ToString();
    }
}
