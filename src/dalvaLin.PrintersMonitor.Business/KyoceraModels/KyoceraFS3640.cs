/*
 * Reads a third printer model: it reports fixed capability flags, reads the firmware version and
 * usage counters over SNMP, and fills in missing supply part numbers. The capability overrides set
 * printerDevice flags without querying the device, so they hold for any unit handled by this
 * class. LoadCountersList follows the FS3540 reader's pattern with the same helper, plus an extra
 * FaxesTotal counter and some different fax OID choices. All methods rely on the inherited
 * printerDevice field assigned in the constructor.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KyoceraModels;
public class KyoceraFS3640 : KyoceraStatistics
{
    public KyoceraFS3640(PrinterDevice printerDevice)
    {
        this.printerDevice = printerDevice;
        AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
    }


    /// <summary>
    /// The flags are hard-coded: copier, duplex and scan are reported as present, and fax and color
    /// as absent, whatever the device would answer.
    /// </summary>
    public override void GetIsCopier()
    {
        printerDevice.IsCopier = true;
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
        printerDevice.IsScan = true;
    }

    public override string GetFirmwareVersion()
    {
        // Reads a single OID and converts the response with ToString, so the version is whatever
        // text form the result of SnmpHelper.GetResponse produces.
        return SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.1", printerDevice).ToString();
    }

    /// <summary>
    /// Works the same as the FS3540 helper: true copies Total into Mono before the add, and false
    /// adds the counter with Mono untouched.
    /// </summary>
    private void ApplyMonoAndAdd(Counter counter, bool apply)
    {
        if (apply)
        {
            counter.Mono = counter.Total;
        }

        Statistic.AddCounter(printerDevice, counter);
    }


    /// <summary>
    /// As in the FS3540 reader, TotalPrintsCount is added here with Total copied into Mono.
    /// Prints and ScanTotal also get the copy.
    /// </summary>
    public override void LoadCountersList()
    {
        var counter = new Counter(CounterType.TotalPrintsCount);
        counter.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
        ApplyMonoAndAdd(counter, true);

        counter = new Counter(CounterType.Prints);
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.1", printerDevice);
        ApplyMonoAndAdd(counter, true);

        counter = new Counter(CounterType.ScanTotal);
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.2", printerDevice);
        ApplyMonoAndAdd(counter, true);

        counter = new Counter(CounterType.CopiesTotal);
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.4", printerDevice);
        ApplyMonoAndAdd(counter, false);

        counter = new Counter(CounterType.FaxesPrintedTotal);
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.3.1.1.2", printerDevice);
        ApplyMonoAndAdd(counter, false);

        counter = new Counter(CounterType.FaxesTotal);
        // Under 1.3.6.1.4.1.1347, FaxesTotal is the one counter read from the .46 branch rather
        // than .42. It is added without a Mono copy.
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.46.10.1.1.5.3", printerDevice);
        ApplyMonoAndAdd(counter, false);

        counter = new Counter(CounterType.DispatchReportsTotal);
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.3.1.1.4", printerDevice);
        ApplyMonoAndAdd(counter, false);

        counter = new Counter(CounterType.SentTotalPages);
        // SentTotalPages takes only the .4.1.1.1 reading. The FS3140MFP reader adds the .4.1.1.4
        // reading to this same counter, and the FS3540 reader records .4.1.1.1 as FaxesSentTotal.
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.4.1.1.1", printerDevice);
        ApplyMonoAndAdd(counter, false);

        // Rows 1 to 7 and then 9 of the Total column are read here, as in the FS3540 reader. No
        // Mono or Color OIDs are queried, so each of these counters carries its Total as Mono.
        counter = new Counter(CounterType.PrintTotalCounter);
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.1", printerDevice);
        counter.Mono = counter.Total; //Quando a impressora não possui contador mono e color, soma o total de impressões no MONO
        Statistic.AddCounter(printerDevice, counter);

        counter = new Counter(CounterType.LargeTotalCounter);
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.2", printerDevice);
        counter.Mono = counter.Total;
        Statistic.AddCounter(printerDevice, counter);

        counter = new Counter(CounterType.EmailTotalCounter);
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.3", printerDevice);
        counter.Mono = counter.Total;
        Statistic.AddCounter(printerDevice, counter);

        counter = new Counter(CounterType.StarTotalCounter);
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.4", printerDevice);
        counter.Mono = counter.Total;
        Statistic.AddCounter(printerDevice, counter);

        counter = new Counter(CounterType.PcTotalCounter);
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.5", printerDevice);
        counter.Mono = counter.Total;
        Statistic.AddCounter(printerDevice, counter);

        counter = new Counter(CounterType.BookTotalCounter);
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.6", printerDevice);
        counter.Mono = counter.Total;
        Statistic.AddCounter(printerDevice, counter);

        counter = new Counter(CounterType.GrayscaleIJCatchTotalCounter);
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.7", printerDevice);
        counter.Mono = counter.Total;
        Statistic.AddCounter(printerDevice, counter);

        counter = new Counter(CounterType.LostUsedTotalCounter);
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.9", printerDevice);
        counter.Mono = counter.Total;
        Statistic.AddCounter(printerDevice, counter);
    }


    public override void LoadSuppliesList()
    {
        // The base loader runs first. The loop then sets PartNumber to the full Description for
        // any supply whose Description contains "tk" in any letter case and whose PartNumber is
        // null or empty; supplies that already have a part number are left unchanged.
        base.LoadSuppliesList();

        foreach (var supply in printerDevice.SuppliesList)
        {
            if (supply.Description.ToLower().Contains("tk") && string.IsNullOrEmpty(supply.PartNumber))
                
                supply.PartNumber = supply.Description;
            
        }
    }
}
