using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels;

/// <summary>
/// Reader for the AL-M300: base counters and supplies, then a single print counter, and a fixed
/// toner plus waste box in place of the drum and collector entries.
/// </summary>
public class EpsonALM300 : EpsonStatistics
{
    public EpsonALM300(PrinterDevice printerDevice)
    {
        this.printerDevice = printerDevice;
        AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
    }

    public override void LoadCountersList()
    {
        base.LoadCountersList();

        //Modelos Laser não possuem COLOR
        foreach (Counter count in printerDevice.CountersList)
        {
            if (count.Type == CounterType.ENGINEPAGES)
            {
                // Print equals the engine total, all of it mono.
                Counter countAll = new Counter(CounterType.PRINT);
                countAll.Mono = count.Total;
                countAll.Total = count.Total;
                Statistic.AddCounter(printerDevice, countAll);
                break;
            }
        }

        //Inventado pois o equipamento estava trazendo apenas esse counter, mesmo sem copiar as vezes. Mantem aqui para facilitar a investigação quando chegar o mesmo problema que FM provisorio.
        foreach (var counter in new System.Collections.Generic.List<Counter>(printerDevice.CountersList))
        {
            if (counter.Type == CounterType.IMAGEMERGEPAGES)
            {
                printerDevice.CountersList.Remove(counter);
            }
        }
    }

    public override void LoadSuppliesList()
    {
        base.LoadSuppliesList();
        //Removendo a list de suprimentos do SNMP - RODOU VIA SNMP, pois ele identificava 1 drum e 1 servico, fazendo a leitura errada do descritivo, removemos, e tratamos como instrução principal
        foreach (var supply in new System.Collections.Generic.List<Supply>(printerDevice.SuppliesList))
        {
            if (supply.Type == SupplyType.Drum || supply.Type == SupplyType.Collectorpack)
            {
                printerDevice.SuppliesList.Remove(supply);
            }
        }
        //Adicionando o Toner
        Supply tonerAl = new Supply();
        tonerAl.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.2", printerDevice).ToString();
        int maxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.2", printerDevice);
        tonerAl.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.2", printerDevice);
        // MaxCapacity is reported as -2, while the real slot 2 capacity is used only to work out
        // the percentage.
        tonerAl.MaxCapacity = -2;
        // A capacity of 0 leaves it 0; for example level 4000 of 8000 gives 50.
        tonerAl.StatusRemain = maxCapacity != 0 ? (tonerAl.Level * 100) / maxCapacity : 0;
        tonerAl.Type = SupplyType.TonerCatridges;
        tonerAl.ColorantValue = "Black";

        Statistic.AddSupply(printerDevice, tonerAl);

        //Copiando o Collector
        Supply wasteTonerbox0 = new Supply();
        wasteTonerbox0.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.3", printerDevice).ToString();
        wasteTonerbox0.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.3", printerDevice);
        wasteTonerbox0.MaxCapacity=-2;
        // The waste box percentage is divided by its own slot 3 capacity.
        int wasteMaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.3", printerDevice);
        wasteTonerbox0.StatusRemain = wasteMaxCapacity != 0 ? wasteTonerbox0.Level * 100 / wasteMaxCapacity : 0;
        wasteTonerbox0.Type = SupplyType.Collectorpack;//15
        wasteTonerbox0.ColorantValue = "NoApply";
       
        Statistic.AddSupply(printerDevice, wasteTonerbox0);

    }
    public override string GetSerialNumber()
    {
        return SnmpHelper.GetResponse(".1.3.6.1.2.1.43.5.1.1.17.1", printerDevice).ToString();
    }
}
