/*
 * Reads statistics for a color, duplex Epson laser model over SNMP, building on the shared Epson
 * reader. The constructor stores the device, and every later call reads from it and writes into
 * it. The capability methods set fixed flags without querying the printer. Counters and supplies
 * first run the base loaders and then adjust what those left on the device: print and page
 * counters are added and the engine mono value is cleared. Each supply already in the list is
 * refreshed from the slot that matches its list position.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels;

public class EpsonAcuLaserC3900: EpsonStatistics
{
    public EpsonAcuLaserC3900(PrinterDevice printerDevice)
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
        printerDevice.IsColor = true;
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

        //Bloco padrão para Dispositivos da Epson (OIDs específicos)
        Counter countPrints = new Counter(CounterType.PRINT);
        // Mono and color come from separate vendor-specific entries, and Total is their sum; for
        // example, 4000 mono and 1500 color give 5500.
        countPrints.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.1.1", printerDevice);
        countPrints.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.2.1", printerDevice);
        countPrints.Total = countPrints.Mono + countPrints.Color;
        Statistic.AddCounter(printerDevice, countPrints);


        Counter countPagesPrinted = new Counter(CounterType.PAGES_PRINTED);
        countPagesPrinted.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.4", printerDevice);
        Statistic.AddCounter(printerDevice, countPagesPrinted);

        // Only the first ENGINEPAGES counter in the list gets its Mono set to 0, and its Total is
        // kept; if the list has none, nothing changes.
        foreach (Counter count in printerDevice.CountersList)
        {
            if (count.Type == CounterType.ENGINEPAGES)
            {
                count.Mono = 0;
                break;
            }
        }
    }

    public override void LoadSuppliesList()
    {
        //Adiciona a lista de Suprimentos 
        base.LoadSuppliesList();

        //Bloco padrão para Dispositivos da Epson (OIDs específicos)
        int i = 1;
        // The index i follows list position, so the supply at position k is read from slot k, and
        // the list order has to match the device's slot numbering. Convert.ToInt32 throws a
        // FormatException if the capacity reply is not numeric.
        foreach (Supply supply in base.printerDevice.SuppliesList)
        {
            supply.MaxCapacity = Convert.ToInt32(SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.8.1." + i.ToString(), printerDevice).ToString());
            supply.Description = SnmpHelper.GetResponse(OidDescriptionInitial + i.ToString(), printerDevice).ToString();
            supply.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1." + i.ToString(), printerDevice);
            // Integer percentage; for example level 3000 with capacity 6000 gives 50. A capacity
            // of 0 gives -3, which is handled as an out-of-range result.
            int value = supply.MaxCapacity != 0 ? Convert.ToInt32((supply.Level * 100) / supply.MaxCapacity) : -3;
            // Integer division truncates toward zero, so a level of -2 over a capacity of 6000
            // gives 0 and is accepted, while 7000 over 6000 gives 116 and is rejected. A rejected
            // value is not stored, so StatusRemain keeps whatever it held before.
            if (value > 100 || value < 0)
            { //Tratamento para levels inválidos
              //79127349;79127344;79127349;-2;-3
                value = -3;
            }
            else
            {
                supply.StatusRemain = value;
            }
            // The match ignores case, so a description such as "Transfer Belt" turns the supply
            // into a transfer kit whatever type it had before.
            if (supply.Description.ToLower().Contains("belt"))
            {
                supply.Type = SupplyType.TransferKit;
            }
            i++;
        }
    }

    public override string GetSerialNumber()
    {
        return SnmpHelper.GetResponse(".1.3.6.1.2.1.43.5.1.1.17.1", printerDevice).ToString();
    }
}
