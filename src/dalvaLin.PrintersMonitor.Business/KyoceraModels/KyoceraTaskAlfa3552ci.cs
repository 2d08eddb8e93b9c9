/*
 * Fills in a PrinterDevice's capability flags, firmware string, toner part numbers and page
 * counters for one Kyocera colour model, building on what KyoceraStatistics reads. The capability
 * flags are set to true without asking the device. Everything else comes from SNMP reads through
 * SnmpHelper against the device stored by the constructor. Each Load method first lets the base
 * class fill its list, then edits, removes or adds entries, so callers see the base entries plus
 * these model-specific changes.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System;
using System.Linq;


namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KyoceraModels;

public class KyoceraTaskAlfa3552ci : KyoceraStatistics
{
    public KyoceraTaskAlfa3552ci(PrinterDevice printerDevice)
    {
        this.printerDevice = printerDevice;
        // Lets a debug trace tie the readings that follow to a manufacturer, model and resolved
        // address.
        AgentSDK.Log.Debug("Reading => " + this.printerDevice.Manufacturer + ", " + this.printerDevice.Model + ", " + this.printerDevice.IpAddressResolved);
    }

    /// <summary>
    /// The five capability flags are fixed for this model: each override sets true and sends no
    /// SNMP request.
    /// </summary>
    public override void GetIsCopier()
    {
        this.printerDevice.IsCopier = true;
    }
    public override void GetIsDuplex()
    {
        this.printerDevice.IsDuplex = true;
    }
    public override void GetIsColor()
    {
        this.printerDevice.IsColor = true;
    }
    public override void GetIsFax()
    {
        this.printerDevice.IsFax = true;
    }
    public override void GetIsScan()
    {
        this.printerDevice.IsScan = true;
    }
    public override string GetFirmwareVersion()
    {
        try
        {
            // Seven values, from indexes 1 to 6 and 8 of one OID branch, are joined with '¬'
            // between them, giving six separators. Any exception in a read or ToString jumps to
            // the catch, so the caller gets an empty string rather than a partial one.
            return $"{SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.1", this.printerDevice).ToString()}¬" +
                    $"{SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.2", this.printerDevice).ToString()}¬" +
                    $"{SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.3", this.printerDevice).ToString()}¬" +
                    $"{SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.4", this.printerDevice).ToString()}¬" +
                    $"{SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.5", this.printerDevice).ToString()}¬" +
                    $"{SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.6", this.printerDevice).ToString()}¬" +
                    $"{SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.8", this.printerDevice).ToString()}";
        }
        catch
        {
            return string.Empty;
        }
    }
    public override void LoadSuppliesList()
    {
        // Base readings come first; the loop below only overwrites PartNumber on toner entries the
        // base already created.
        base.LoadSuppliesList();

        // The copy holds the same supply objects, so setting PartNumber on them changes the
        // entries in the device's list.
        var suppliesList = this.printerDevice.SuppliesList.ToList();
        foreach (var s in suppliesList)
        {
            if (s.Type == SupplyType.TonerCartridge)
            {
                // The colorant must match the whole word, ignoring case, so a value such as 'Black
                // Toner' matches no branch and keeps the base part number. Each colour reads its
                // own index under one OID column: black 4, cyan 1, magenta 2, yellow 3.
                if (s.ColorantValue.Equals("black", StringComparison.InvariantCultureIgnoreCase))
                    s.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.4", this.printerDevice).ToString();
                else if (s.ColorantValue.Equals("cyan", StringComparison.InvariantCultureIgnoreCase))
                    s.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.1", this.printerDevice).ToString();
                else if (s.ColorantValue.Equals("magenta", StringComparison.InvariantCultureIgnoreCase))
                    s.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.2", this.printerDevice).ToString();
                else if (s.ColorantValue.Equals("yellow", StringComparison.InvariantCultureIgnoreCase))
                    s.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.3", this.printerDevice).ToString();
            }
        }
    }
    public override void LoadCountersList()
    {
        base.LoadCountersList();

        // Loops over a copy because entries are removed from CountersList inside the loop;
        // removing while enumerating the live list would throw.
        foreach (var item in this.printerDevice.CountersList.ToList())
        {
            if (item.Type == CounterType.TotalPrintedPages)
            {
                // The base total-pages entry stays, but its Mono and Color split is cleared to 0.
                item.Mono = item.Color = 0;
            }
            else if (item.Type == CounterType.BlackAndWhitePrints || item.Type == CounterType.TotalColorPrintedImages)
            {
                // The base versions of these two counter types are dropped and added again below
                // with values read from the Kyocera branch.
                this.printerDevice.CountersList.Remove(item);
            }
        }

        //total impresiones
        Counter counter = new Counter(CounterType.TotalImageImpressionsCounter);
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.5.1.1.2.1", this.printerDevice);
        Statistic.AddCounter(this.printerDevice, counter);

        //blanco y negro total
        var blackAndWhitePrints = new Counter(CounterType.BlackAndWhitePrints);
        blackAndWhitePrints.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.3.1.1.3", this.printerDevice);
        Statistic.AddCounter(this.printerDevice, blackAndWhitePrints);

        var colorImagePrintCounter = new Counter(CounterType.TotalColorPrintedImages);
        colorImagePrintCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.4.1.1.1", this.printerDevice);
        Statistic.AddCounter(this.printerDevice, colorImagePrintCounter);

        counter = new Counter(CounterType.TotalBlackPrintCount);
        // Sums three reads, two of which repeat the OIDs used for the two counters just above, so
        // those values are queried again rather than taken from their Totals; reads of 100, 20 and
        // 5 give 125.
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.3.1.1.3", this.printerDevice)+ SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.4.1.1.1", this.printerDevice)+ SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.3.1.1.2", this.printerDevice);
        Statistic.AddCounter(this.printerDevice, counter);


        // Each remaining counter is a single read from one Kyocera table, differing only in the
        // last two OID indexes, and only Total is set.
        counter = new Counter(CounterType.TotalNegroCopy);
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.10.1.1", this.printerDevice);
        Statistic.AddCounter(this.printerDevice, counter);

        counter = new Counter(CounterType.TotalImagenesNegroPrint);
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.11.1.1", this.printerDevice);
        Statistic.AddCounter(this.printerDevice, counter);

        counter = new Counter(CounterType.TotalColorCopy);
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.12.1.1", this.printerDevice);
        Statistic.AddCounter(this.printerDevice, counter);

        counter = new Counter(CounterType.TotalImagenesColorPrint);
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.10.1.3", this.printerDevice);
        Statistic.AddCounter(this.printerDevice, counter);

        //Total trabajos negro
        counter = new Counter(CounterType.TotalTrabajosnegrdoCopy);
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.11.1.3", this.printerDevice);
        Statistic.AddCounter(this.printerDevice, counter);

        //Total Trabajos color
        counter = new Counter(CounterType.TotalTrabajosColorCopy);
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.12.1.3", this.printerDevice);
        Statistic.AddCounter(this.printerDevice, counter);
    }
}
