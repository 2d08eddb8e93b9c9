/*
 * Fills a PrinterDevice for a monochrome multifunction model. Capability flags are constants,
 * firmware is joined from four SNMP replies, and supplies reuse the base list with a part-number
 * fill-in. Counters are read through SnmpHelper and passed, together with the device, to
 * Statistic.AddCounter. All methods act on the printerDevice field that the constructor assigns.
 * The counter method first probes one entry of a copy table and, depending on whether its reply
 * parses as an integer, maps table indices to counter types in one of two layouts, so the same
 * counter type can come from different indices on different devices.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KyoceraModels;

/// <summary>
/// Statistics reader for this model, overriding the base hooks; it adds no fields, and everything
/// it reads or writes goes through printerDevice.
/// </summary>
public class KyoceraEcosysM3550idn : KyoceraStatistics
{
    /// <summary>
    /// printerDevice must be set before the log line and before any other method runs, since all of them read
    /// and write the device through it.
    /// </summary>
    public KyoceraEcosysM3550idn(PrinterDevice printerDevice)
    {
        this.printerDevice = printerDevice;
        FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
    }

    /// <summary>
    /// Each capability method stores a constant on printerDevice and makes no SNMP call: copier,
    /// duplex, fax and scan are true, and color is false.
    /// </summary>
    public override void GetIsCopier()
    {
        printerDevice.IsCopier = true;
    }

    public override void GetIsDuplex()
    {
        printerDevice.IsDuplex = true;
    }

    public override void GetIsColor()
    {
        printerDevice.IsColor = false;
    }

    public override void GetIsFax()
    {
        printerDevice.IsFax = true;
    }

    public override void GetIsScan()
    {
        printerDevice.IsScan = true;
    }

    public override string GetFirmwareVersion()
    {
        // Four replies, indices 1 to 4 of the same table, are joined with "¬" between them and
        // none after the last, so no trimming is needed: replies A, B, C and D give "A¬B¬C¬D".
        string firmwareRaw1 = SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.1", printerDevice).ToString() + "¬" + SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.2", printerDevice).ToString() + "¬" + SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.3", printerDevice).ToString() + "¬" + SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.4", printerDevice).ToString();
        return firmwareRaw1;
    }

    public override void LoadSuppliesList()
    {
        // Realizar as tarefas do método da classe base
        base.LoadSuppliesList();

        // Realizar Tarefas Particulares do Modelo
        foreach (var supply in printerDevice.SuppliesList)
        {
            // This runs after the base call has filled SuppliesList. A supply whose description
            // contains "tk" in any case, and whose part number is null or empty, gets the full
            // description, in its original case, as its part number; for example, "Black Tk-1"
            // becomes the part number as is. Supplies that already carry a part number are left
            // alone.
            if (supply.Description.ToLower().Contains("tk") && string.IsNullOrEmpty(supply.PartNumber))
            {
                supply.PartNumber = supply.Description;
            }
        }
    }

    public override void LoadCountersList()
    {
        // Total Printed
        var counter = new Counter(CounterType.TotalPrinted);
        // The overall total uses OidGeneral, which this class does not define; the remaining
        // counters use literal OIDs.
        counter.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
        // Each block builds a new Counter before assigning to it, so an object already passed to
        // AddCounter is not changed by later blocks.
        Statistic.AddCounter(printerDevice, counter);

        // PrintTotalBW
        counter = new Counter(CounterType.PrintTotalBlackWhite);
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.2", printerDevice);
        // For the print totals, Mono copies Total, consistent with GetIsColor reporting false.
        counter.Mono = counter.Total;
        Statistic.AddCounter(printerDevice, counter);
        // Total Printed Mono
        counter = new Counter(CounterType.TotalPrintedMono);
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.1", printerDevice);
        counter.Mono = counter.Total;
        Statistic.AddCounter(printerDevice, counter);
        // TotalPrintedDuplex
        counter = new Counter(CounterType.TotalPrintedDuplex);
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.4", printerDevice);
        counter.Mono = counter.Total;
        Statistic.AddCounter(printerDevice, counter);
        // TotalUsage
        counter = new Counter(CounterType.TotalUsage);
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.5.1.1.2.1", printerDevice);
        Statistic.AddCounter(printerDevice, counter);

        // SENT FAXES
        counter = new Counter(CounterType.FaxSent);
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.3.1.1.2", printerDevice);
        Statistic.AddCounter(printerDevice, counter);
        // BILLABLE SENT FAXES
        counter = new Counter(CounterType.FaxBilledSent);
        // Billed sent faxes come from index 3 of a different fax table than the one used for the
        // plain sent count above.
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.4.1.1.3", printerDevice);
        Statistic.AddCounter(printerDevice, counter);
        // FAXES PRINTED
        counter = new Counter(CounterType.PrintFaxBlackWhite);
        // The printed-fax total is the sum of two entries in the same table, indices 4 and 1;
        // replies of 30 and 12 give a Total of 42.
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.4.1.1.4", printerDevice);
        counter.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.4.1.1.1", printerDevice);
        Statistic.AddCounter(printerDevice, counter);
        // RECEIVED FAXES
        counter = new Counter(CounterType.FaxReceived);
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.3.1.1.4", printerDevice);
        Statistic.AddCounter(printerDevice, counter);

        //// if some model not contain [.1.3.6.1.4.1.1347.42.2.1.1.1.6.1.11] [Print_Total_Copier] in OID send this oids:
        // PrintTotalCopier
        if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.11", printerDevice).ToString(), out int value))
        {
            // PRINT TOTAL ADF
            counter = new Counter(CounterType.CopyTotalADF);
            // This layout is chosen when the index-11 reply parses as an integer; a non-numeric
            // reply sends control to the else layout. Here each counter ends with Total from the
            // 6.1 table, Mono from the 7.1 table and Color from the 8.1 table, all at the same
            // index n. ADF uses n = 1, and the index rises by one per block up to 10.
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.1", printerDevice);
            counter.Mono = counter.Total;
            // Print Copy Total Mono
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.1", printerDevice);
            // print Copy Total Color
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.1", printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            // PRINT Box 1
            counter = new Counter(CounterType.CopyTotalPlainB1);
            // Box 1 reads index 2 in this layout; the else layout produces no Box 1 counter at
            // all.
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.2", printerDevice);
            counter.Mono = counter.Total;
            // Print Copy Total Mono
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.2", printerDevice);
            // print Copy Total Color
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.2", printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            // PRINT Box 2
            counter = new Counter(CounterType.CopyTotalPlainB2);
            // Box 2 reads index 3 here but index 1 in the else layout, so its source entry depends
            // on the probe result.
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.3", printerDevice);
            counter.Mono = counter.Total;
            // Print Copy Total Mono
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.3", printerDevice);
            // print Copy Total Color
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.3", printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            // THIRD BOX
            counter = new Counter(CounterType.CopyTotalThirdBox);
            // The third box reads index 4 here and index 2 in the else layout.
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.4", printerDevice);
            counter.Mono = counter.Total;
            // Print Copy Total Mono
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.4", printerDevice);
            // print Copy Total Color
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.4", printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            // Jobtype
            counter = new Counter(CounterType.CopyTotalOriginDoc);
            // Origin documents read index 5 here and index 3 in the else layout.
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.5", printerDevice);
            counter.Mono = counter.Total;
            // Print Copy Total Mono
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.5", printerDevice);
            // print Copy Total Color
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.5", printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            // Print Mail Box
            counter = new Counter(CounterType.CopyTotalMailBox);
            // The mail box reads index 6 here and index 4 in the else layout.
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.6", printerDevice);
            counter.Mono = counter.Total;
            // Print Copy Total Mono
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.6", printerDevice);
            // print Copy Total Color
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.6", printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            // Output Sorter
            counter = new Counter(CounterType.CopyTotalSorter);
            // The sorter counter exists only in this layout, at index 7.
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.7", printerDevice);
            counter.Mono = counter.Total;
            // Print Copy Total Mono
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.7", printerDevice);
            // print Copy Total Color
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.7", printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            // Print Copy Total
            counter = new Counter(CounterType.PrintCopyTotal);
            // The copy total reads index 8 here and index 5 in the else layout.
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.8", printerDevice);
            counter.Mono = counter.Total;
            // Print Copy Total Mono
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.8", printerDevice);
            // print Copy Total Color
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.8", printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            //It prints copies made of fax images. Adf Total + Tray 1 + Tray 2 + Tray 3 + Basic
            counter = new Counter(CounterType.PrintReports);
            // Reports read index 9 here and index 6 in the else layout.
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.9", printerDevice);
            counter.Mono = counter.Total;
            // Print Copy Total Mono
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.9", printerDevice);
            // print Copy Total Color
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.9", printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            // Print This is all of the things that are done inside of the printer.
            // So "basic" + "job box" + "USB printing - save".
            // It prints copies made of fax images.
            // Adf Total + Tray 1 + Tray 2 + Tray 3 + Sorter + Tray 4
            counter = new Counter(CounterType.PrintCopyTotalMagazine);
            // The magazine total reads index 10 here and index 7 in the else layout.
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.10", printerDevice);
            counter.Mono = counter.Total;
            // Print Copy Total Mono
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.10", printerDevice);
            // print Copy Total Color
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.10", printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            // Copy Total PLAIN
            counter = new Counter(CounterType.CopyTotalPlain);
            // Plain copies sum indices 11 and 12, which includes the probed entry read again.
            // Totals of 100 and 20 give a Total of 120, and Mono and Color are summed the same way
            // from their own tables.
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.11", printerDevice);
            counter.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.12", printerDevice);
            counter.Mono = counter.Total;
            // Print Copy Total Mono
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.11", printerDevice);
            counter.Mono += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.12", printerDevice);
            // print Copy Total Color
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.11", printerDevice);
            counter.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.12", printerDevice);
            // By this point the layout has added eleven copy counters, from ADF through plain.
            Statistic.AddCounter(printerDevice, counter);
        }
        else
        {
            // PRINT Box 2
            counter = new Counter(CounterType.CopyTotalPlainB2);
            // This layout has no ADF, Box 1 or sorter counter and starts the same three tables at
            // Box 2 with index 1. Total, Mono and Color are each read once, from the 6.1, 7.1 and
            // 8.1 tables at the same index, and Total is never copied into Mono.
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.1", printerDevice);
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.1", printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.1", printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            // THIRD BOX
            counter = new Counter(CounterType.CopyTotalThirdBox);
            // From here each counter type sits at a lower index than in the other layout: third
            // box 2, origin documents 3, mail box 4, copy total 5, reports 6 and magazine 7.
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.2", printerDevice);
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.2", printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.2", printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            // Jobtype
            counter = new Counter(CounterType.CopyTotalOriginDoc);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.3", printerDevice);
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.3", printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.3", printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            // Print Mail Box
            counter = new Counter(CounterType.CopyTotalMailBox);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.4", printerDevice);
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.4", printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.4", printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            // Print Copy Total
            counter = new Counter(CounterType.PrintCopyTotal);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.5", printerDevice);
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.5", printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.5", printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            // Print Reports
            counter = new Counter(CounterType.PrintReports);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.6", printerDevice);
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.6", printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.6", printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            // Print Copy Total Magazine
            counter = new Counter(CounterType.PrintCopyTotalMagazine);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.7", printerDevice);
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.7", printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.7", printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            // Copy Total PLAIN
            counter = new Counter(CounterType.CopyTotalPlain);
            // Plain copies sum indices 8 and 9 here instead of 11 and 12, for Total, Mono and
            // Color alike. For example, totals of 80 and 5 give a Total of 85, and the index-11
            // entry is not read again in this branch.
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.8", printerDevice);
            counter.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.9", printerDevice);
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.8", printerDevice);
            counter.Mono += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.9", printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.8", printerDevice);
            counter.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.9", printerDevice);
            // This layout ends with eight copy counters, from Box 2 through plain.
            Statistic.AddCounter(printerDevice, counter);
        }
    }
}
