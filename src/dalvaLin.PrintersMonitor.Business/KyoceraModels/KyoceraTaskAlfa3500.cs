/*
 * Reads page and job counters from a printer over SNMP, adds them to the shared statistic, and
 * fills in missing supply part numbers after the base class has loaded the supplies. The
 * constructor stores the device in the inherited Printer property. Every later SNMP read and every
 * Statistic.AddCounter call goes through that property, so it must be set before either loader
 * runs. LoadCountersList first records an overall total and six job counters. It then probes one
 * table cell to choose between two row layouts for a per-function page table, where columns 6, 7
 * and 8 hold total, mono and color counts for the same row.
 */
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System.Runtime.CompilerServices;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KyoceraModels;
public class KyoceraTaskAlfa3500 : KyoceraStatistics
{
    /// <summary>
    /// Only stores the device and logs it; no SNMP traffic happens until LoadCountersList or
    /// LoadSuppliesList is called.
    /// </summary>
    public KyoceraTaskAlfa3500(Monitor.Business.PrinterDevice printerDevice)
    {
        Printer = printerDevice;

        // Debug-level trace naming the device about to be queried, written before any counter or
        // supply read.
        AgentSDK.Log.Debug($"Reading => {Printer.Manufacturer}, {Printer.Model}, {Printer.IpAddressResolved}");
    }

    /// <summary>
    /// Each counter type gets a fresh Counter instance, which is filled from one or more SNMP reads
    /// and then handed to Statistic.AddCounter. The job counters go through ApplyMonoAndAdd, and
    /// the page counters are added directly after their Total, Mono and Color are set. Which
    /// page-counter types appear, and which table rows feed them, depends on the probe at the if
    /// statement below.
    /// </summary>
    public override void LoadCountersList()
    {
        var counter = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.Total);

        // The overall total comes from the inherited OidGeneral and is added with only Total set,
        // so its Mono and Color keep whatever defaults Counter gives them.
        counter.Total = SnmpHelper.GetResponseInt32(OidGeneral, Printer);

        Statistic.AddCounter(Printer, counter);

        counter = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.Impressions);
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.1", Printer);

        // Impressions and Copies pass true, so their Mono equals Total; for example a Total of
        // 5000 gives Mono 5000 and leaves Color untouched.
        ApplyMonoAndAdd(counter, true);

        counter = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.Copies);
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.2", Printer);

        ApplyMonoAndAdd(counter, true);

        counter = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.Faxes);
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.4", Printer);

        // Faxes, both email counters and scans pass false, so only Total is set before they are
        // added.
        ApplyMonoAndAdd(counter, false);

        counter = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.EmailSentFI);
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.3.1.1.2", Printer);

        ApplyMonoAndAdd(counter, false);

        counter = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.EmailSentFO);
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.3.1.1.4", Printer);
        ApplyMonoAndAdd(counter, false);

        counter = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.Scans);
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.4.1.1.1", Printer);

        ApplyMonoAndAdd(counter, false);
        // Probes row 11 of the total column: if its response, turned to text, parses as an
        // integer, the device is read with the twelve-row layout; otherwise the nine-row layout in
        // the else branch is used. The parsed value itself is not used beyond choosing the branch.
        if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.11", Printer).ToString(), out int unless))
        {
            // In this layout rows 1 to 10 map one-to-one onto CopyPages, PrintPages,
            // FaxInputPages, FaxPrintPages, ReceivedFaxPages, FaxSendPages, FaxOutputPages,
            // FileOutputFltPages, ScanPages and FileOutputUsbPages, and rows 11 and 12 together
            // feed FilePrintPages.
            counter = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.CopyPages);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.1", Printer);
            counter.Mono = counter.Total;

            // Mono and Color come from columns 7 and 8 of the same row as Total, so the three
            // values describe one function; Total is read separately rather than computed as Mono
            // plus Color.
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.1", Printer);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.1", Printer);

            Statistic.AddCounter(Printer, counter);

            counter = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.PrintPages);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.2", Printer);
            counter.Mono = counter.Total;
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.2", Printer);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.2", Printer);

            Statistic.AddCounter(Printer, counter);

            counter = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.FaxInputPages);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.3", Printer);
            counter.Mono = counter.Total;
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.3", Printer);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.3", Printer);

            Statistic.AddCounter(Printer, counter);

            counter = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.FaxPrintPages);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.4", Printer);
            counter.Mono = counter.Total;
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.4", Printer);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.4", Printer);

            Statistic.AddCounter(Printer, counter);

            counter = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.ReceivedFaxPages);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.5", Printer);
            counter.Mono = counter.Total;
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.5", Printer);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.5", Printer);

            Statistic.AddCounter(Printer, counter);

            counter = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.FaxSendPages);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.6", Printer);
            counter.Mono = counter.Total;
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.6", Printer);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.6", Printer);

            Statistic.AddCounter(Printer, counter);

            counter = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.FaxOutputPages);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.7", Printer);
            counter.Mono = counter.Total;
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.7", Printer);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.7", Printer);

            Statistic.AddCounter(Printer, counter);

            counter = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.FileOutputFltPages);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.8", Printer);
            counter.Mono = counter.Total;
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.8", Printer);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.8", Printer);

            Statistic.AddCounter(Printer, counter);

            counter = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.ScanPages);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.9", Printer);
            counter.Mono = counter.Total;
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.9", Printer);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.9", Printer);

            Statistic.AddCounter(Printer, counter);

            counter = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.FileOutputUsbPages);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.10", Printer);
            counter.Mono = counter.Total;
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.10", Printer);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.10", Printer);

            Statistic.AddCounter(Printer, counter);

            counter = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.FilePrintPages);
            // FilePrintPages is the only counter built from two rows: each column's row 11 and row
            // 12 values are added. For example, totals of 120 and 30 give Total 150, and mono
            // values of 100 and 25 give Mono 125.
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.11", Printer);
            counter.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.12", Printer);
            counter.Mono = counter.Total;
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.11", Printer);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.11", Printer);
            counter.Mono += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.12", Printer);
            counter.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.12", Printer);

            Statistic.AddCounter(Printer, counter);
        }
        else
        {
            // Nine-row layout: there is no CopyPages, PrintPages or FaxOutputPages counter, and
            // the remaining types shift up so that FaxInputPages reads row 1 through
            // FileOutputUsbPages at row 7.
            counter = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.FaxInputPages);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.1", Printer);
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.1", Printer);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.1", Printer);

            Statistic.AddCounter(Printer, counter);

            counter = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.FaxPrintPages);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.2", Printer);
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.2", Printer);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.2", Printer);

            Statistic.AddCounter(Printer, counter);

            counter = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.ReceivedFaxPages);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.3", Printer);
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.3", Printer);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.3", Printer);

            Statistic.AddCounter(Printer, counter);

            counter = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.FaxSendPages);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.4", Printer);
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.4", Printer);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.4", Printer);

            Statistic.AddCounter(Printer, counter);

            counter = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.FileOutputFltPages);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.5", Printer);
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.5", Printer);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.5", Printer);

            Statistic.AddCounter(Printer, counter);

            counter = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.ScanPages);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.6", Printer);
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.6", Printer);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.6", Printer);

            Statistic.AddCounter(Printer, counter);

            counter = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.FileOutputUsbPages);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.7", Printer);
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.7", Printer);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.7", Printer);

            Statistic.AddCounter(Printer, counter);

            counter = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.FilePrintPages);
            // As in the other layout, FilePrintPages adds its last two rows, here 8 and 9,
            // separately for each of the Total, Mono and Color columns.
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.8", Printer);
            counter.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.9", Printer);
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.8", Printer);
            counter.Mono += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.9", Printer);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.8", Printer);
            counter.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.9", Printer);

            Statistic.AddCounter(Printer, counter);
        }




    }

    /// <summary>
    /// The base class fills Printer.SuppliesList first; this override then only edits entries
    /// already in that list and adds or removes none.
    /// </summary>
    public override void LoadSuppliesList()
    {
        base.LoadSuppliesList();

        foreach (var supply in Printer.SuppliesList)
        {
            // Lower-casing before the test makes "TK", "Tk" and "tk" all match. Only supplies with
            // a null or empty part number are changed, so an existing part number is never
            // overwritten.
            if (supply.Description.ToLower().Contains("tk") &&
               string.IsNullOrEmpty(supply.PartNumber) == true)
            {
                // The whole description becomes the part number, not just the matching fragment; a
                // description "Toner TK-X" yields part number "Toner TK-X".
                supply.PartNumber = supply.Description;
            }
        }
    }

    /// <summary>
    /// Shared tail for the job counters: when apply is true, the caller's Total must already be
    /// set, because Mono is copied from it just before the counter is added.
    /// </summary>
    private void ApplyMonoAndAdd(Monitor.Business.Counters.Counter counter, bool apply)
    {
        if (apply)
        {
            // Treats every counted unit as mono, since this path has no separate color reading;
            // Color is left as the Counter default.
            counter.Mono = counter.Total;
        }

        Statistic.AddCounter(Printer, counter);
    }
}
