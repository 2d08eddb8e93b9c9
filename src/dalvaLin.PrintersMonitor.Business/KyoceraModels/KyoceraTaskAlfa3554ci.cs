/*
 * Reads another Kyocera colour model: fixed capability flags, a four-part firmware string, toner
 * capacity and part numbers, and an adjusted counter list. It keeps the base class's supply and
 * counter entries and edits them in place instead of removing any, then appends one counter read
 * over SNMP.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KyoceraModels;

public class KyoceraTaskAlfa3554ci : KyoceraStatistics
{
    public KyoceraTaskAlfa3554ci(PrinterDevice printerDevice)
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
            // Four values from indexes 1 to 4, with '¬' between them; any failing read or ToString
            // makes the whole result empty.
            return $"{SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.1", this.printerDevice).ToString()}¬" +
                    $"{SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.2", this.printerDevice).ToString()}¬" +
                    $"{SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.3", this.printerDevice).ToString()}¬" +
                    $"{SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.4", this.printerDevice).ToString()}";
        }
        catch
        {
            return string.Empty;
        }
    }
    public override void LoadSuppliesList()
    {
        base.LoadSuppliesList();

        // The live list is enumerated directly because entries are only edited here, never added
        // or removed.
        foreach (var supply in this.printerDevice.SuppliesList)
        {
            if (supply.Type == SupplyType.TonerCartridge)
            {
                // Lower-casing plus Contains accepts colorant texts that merely include the colour
                // word: 'Cyan Toner' becomes 'cyan toner' and takes the cyan branch.
                string colorValue = supply.ColorantValue.ToLower();

                // Checks run cyan, magenta, yellow, then black, and the first match wins; a toner
                // whose colorant has none of these words keeps its base values.
                if (colorValue.Contains("cyan"))
                {
                    // Capacity and part number come from the same table index for each colour:
                    // cyan 1, magenta 2, yellow 3, black 4.
                    supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.1", this.printerDevice);
                    supply.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.1", this.printerDevice).ToString();
                }
                else if (colorValue.Contains("magenta"))
                {
                    supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.2", this.printerDevice);
                    supply.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.2", this.printerDevice).ToString();
                }
                else if (colorValue.Contains("yellow"))
                {
                    supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.3", this.printerDevice);
                    supply.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.3", this.printerDevice).ToString();
                }
                else if (colorValue.Contains("black"))
                {
                    supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.4", this.printerDevice);
                    supply.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.4", this.printerDevice).ToString();
                }
            }
        }
    }
    public override void LoadCountersList()
    {
        base.LoadCountersList();


        foreach (var c in this.printerDevice.CountersList)
        {
            if (c.Type == CounterType.TotalPrintedPages)
            {
                // Total is kept while the Mono and Color split is cleared to 0.
                c.Mono = c.Color = 0;
            }
            else if (c.Type == CounterType.BlackAndWhitePrints)
            {
                // The base black-and-white entry is kept but relabelled, so its Total is reported
                // under TotalColorPrintedImages.
                c.Type = CounterType.TotalColorPrintedImages;               
            }
        }

        //total impresiones
        Counter counter = new Counter(CounterType.TotalImageImpressionsCounter);
        // Added after the loop, so the loop above only sees the base entries.
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.5.1.1.2.1", this.printerDevice);
        Statistic.AddCounter(this.printerDevice, counter);                     
    }
}
