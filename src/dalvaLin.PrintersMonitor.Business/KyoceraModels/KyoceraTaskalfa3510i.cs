/*
 * Builds the whole counter list for a Kyocera model from SNMP reads instead of editing base
 * counters, and fills missing supply part numbers from their descriptions. Every counter except
 * total pages sets Mono equal to Total. The Kyocera table ending in .6.1 is probed at index 11 to
 * choose between two layouts: a twelve-entry one and a shorter one in which the same counter types
 * sit at lower indexes. Capability flags and firmware are left to the base class, since this class
 * overrides neither.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KyoceraModels;

public class KyoceraTaskalfa3510i : KyoceraStatistics
{
    public KyoceraTaskalfa3510i(PrinterDevice printerDevice)
    {
        this.printerDevice = printerDevice;
        AgentSDK.Log.Debug("Reading => " + this.printerDevice.Manufacturer + ", " + this.printerDevice.Model + ", " + this.printerDevice.IpAddressResolved);
    }

    /// <summary>
    /// base.LoadCountersList is not called, so only the counters added here are built by this
    /// method.
    /// </summary>
    public override void LoadCountersList()
    {
        //total impresiones
        Counter counter = new Counter(CounterType.TotalPrintedPages);
        // OidGeneral is inherited; its reading becomes the total-pages counter with no Mono split.
        counter.Total = SnmpHelper.GetResponseInt32(OidGeneral, this.printerDevice);
        Statistic.AddCounter(this.printerDevice, counter);

        //blanco y negro total
        counter = new Counter(CounterType.TotalBlackPrinted);
        // The chained assignment stores one read in both Total and Mono.
        counter.Total = counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.2", this.printerDevice);
        Statistic.AddCounter(this.printerDevice, counter);

        //copiadas blanco y negro
        counter = new Counter(CounterType.TotalBlackCopied);
        counter.Total = counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.1", this.printerDevice);
        Statistic.AddCounter(this.printerDevice, counter);

        //impresiones blanco y negro
        counter = new Counter(CounterType.TotalBlackPrintJobs);
        counter.Total = counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.4", this.printerDevice);
        Statistic.AddCounter(this.printerDevice, counter);

        // From here on Mono is copied from Total after each read.
        counter = new Counter(CounterType.TotalDuplexPages);
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.3.1.1.2", this.printerDevice);
        counter.Mono = counter.Total;
        Statistic.AddCounter(this.printerDevice, counter);

        counter = new Counter(CounterType.TotalDuplexJobTransactions);
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.4.1.1.3", this.printerDevice);
        counter.Mono = counter.Total;
        Statistic.AddCounter(this.printerDevice, counter);

        counter = new Counter(CounterType.TotalColorPrintedImages);
        // Sums two reads from the same branch; 300 and 45 give a Total and Mono of 345.
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.4.1.1.4", this.printerDevice);
        counter.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.4.1.1.1", this.printerDevice);
        counter.Mono = counter.Total;
        Statistic.AddCounter(this.printerDevice, counter);

        // paginas impresas totales
        counter = new Counter(CounterType.TotalImageImpressionsCounter);
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.5.1.1.2.1", this.printerDevice);
        counter.Mono = counter.Total;
        Statistic.AddCounter(this.printerDevice, counter);

        // Only whether the index-11 value parses as an int matters; the parsed number is
        // discarded. If it parses, indexes 1 to 12 are read in the longer layout.
        if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.11", this.printerDevice).ToString(), out _))
        {
            // In this layout index 1 feeds copied impressions, 2 images, 3 fax impressions, and so
            // on up to the one-sided sum of indexes 11 and 12.
            counter = new Counter(CounterType.TotalImpresionesCopied);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.1", this.printerDevice);
            counter.Mono = counter.Total;
            Statistic.AddCounter(this.printerDevice, counter);
            counter = new Counter(CounterType.TotalImages);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.2", this.printerDevice);
            counter.Mono = counter.Total;
            Statistic.AddCounter(this.printerDevice, counter);
            counter = new Counter(CounterType.TotalFaxImpressions);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.3", this.printerDevice);
            counter.Mono = counter.Total;
            Statistic.AddCounter(this.printerDevice, counter);

            counter = new Counter(CounterType.TotalPrintJobs);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.4", this.printerDevice);
            counter.Mono = counter.Total;
            Statistic.AddCounter(this.printerDevice, counter);

            counter = new Counter(CounterType.TotalDriverPrints);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.5", this.printerDevice);
            counter.Mono = counter.Total;
            Statistic.AddCounter(this.printerDevice, counter);

            counter = new Counter(CounterType.TotalCopyJobs);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.6", this.printerDevice);
            counter.Mono = counter.Total;
            Statistic.AddCounter(this.printerDevice, counter);

            counter = new Counter(CounterType.TotalFaxJobs);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.7", this.printerDevice);
            counter.Mono = counter.Total;
            Statistic.AddCounter(this.printerDevice, counter);

            counter = new Counter(CounterType.TotalDocsScanned);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.8", this.printerDevice);
            counter.Mono = counter.Total;
            Statistic.AddCounter(this.printerDevice, counter);

            counter = new Counter(CounterType.TotalBlackFrames);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.9", this.printerDevice);
            counter.Mono = counter.Total;
            Statistic.AddCounter(this.printerDevice, counter);

            counter = new Counter(CounterType.TotalSimplexImpressions);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.10", this.printerDevice);
            counter.Mono = counter.Total;
            Statistic.AddCounter(this.printerDevice, counter);

            counter = new Counter(CounterType.TotalOneSidedImages);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.11", this.printerDevice);
            // Two indexes add into one counter: 40 at index 11 and 60 at index 12 give 100.
            counter.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.12", this.printerDevice);
            counter.Mono = counter.Total;
            Statistic.AddCounter(this.printerDevice, counter);

            // Returning here keeps the shorter-layout block below from adding a second fax, job,
            // scan, black-frame and one-sided counter.
            return;
            
        }

        // Reached when the index-11 value is not an int: the counters shift down, with fax
        // impressions at index 1 and one-sided images the sum of 8 and 9. The copied-impressions,
        // images and fax-job counters are not added in this layout.
        counter = new Counter(CounterType.TotalFaxImpressions);
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.1", this.printerDevice);
        counter.Mono = counter.Total;
        Statistic.AddCounter(this.printerDevice, counter);

        counter = new Counter(CounterType.TotalPrintJobs);
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.2", this.printerDevice);
        counter.Mono = counter.Total;
        Statistic.AddCounter(this.printerDevice, counter);

        counter = new Counter(CounterType.TotalDriverPrints);
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.3", this.printerDevice);
        counter.Mono = counter.Total;
        Statistic.AddCounter(this.printerDevice, counter);

        counter = new Counter(CounterType.TotalCopyJobs);
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.4", this.printerDevice);
        counter.Mono = counter.Total;
        Statistic.AddCounter(this.printerDevice, counter);

        counter = new Counter(CounterType.TotalDocsScanned);
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.5", this.printerDevice);
        counter.Mono = counter.Total;
        Statistic.AddCounter(this.printerDevice, counter);

        counter = new Counter(CounterType.TotalBlackFrames);
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.6", this.printerDevice);
        counter.Mono = counter.Total;
        Statistic.AddCounter(this.printerDevice, counter);

        counter = new Counter(CounterType.TotalSimplexImpressions);
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.7", this.printerDevice);
        counter.Mono = counter.Total;
        Statistic.AddCounter(this.printerDevice, counter);

        counter = new Counter(CounterType.TotalOneSidedImages);
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.8", this.printerDevice);
        counter.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.9", this.printerDevice);
        counter.Mono = counter.Total;
        Statistic.AddCounter(this.printerDevice, counter);
    }
    public override void LoadSuppliesList()
    {
        // Base readings come first so the loop only fills gaps the base left.
        base.LoadSuppliesList();

        foreach (var supply in this.printerDevice.SuppliesList) 
        {
            // Any supply whose description contains 'tk', in any case, and has no part number yet
            // gets the whole description as its part number; an existing part number is never
            // overwritten.
            if (supply.Description.ToLower().Contains("tk") && string.IsNullOrEmpty(supply.PartNumber)) 
            {
                supply.PartNumber = supply.Description;

            }
        }
    }
}
