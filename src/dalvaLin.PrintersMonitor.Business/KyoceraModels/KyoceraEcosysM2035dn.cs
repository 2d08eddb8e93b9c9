/*
 * Reads usage counters and firmware identification for one monochrome multifunction printer model
 * over SNMP, patches supply part numbers, and writes all of it onto the PrinterDevice given to the
 * constructor. The capability flags are fixed values and are not queried. Each counter is built
 * from one reading or from a sum of readings, then passed to Statistic.AddCounter in a fixed
 * order. Supplies come from the base loader and are adjusted afterwards. Every method reads or
 * writes the printerDevice field set by the constructor.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using FensaTra.SDK.Setup;
using static dalvaLin.PrintersMonitor.Business.SnmpHelpers.SnmpHelper;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KyoceraModels;

public class KyoceraEcosysM2035dn : KyoceraStatistics
{
    public KyoceraEcosysM2035dn(PrinterDevice printerDevice)
    {
        // Stores the device in the inherited field that every override below reads and writes.
        // Nothing is queried here; the constructor only logs a debug line with manufacturer, model
        // and resolved address.
        this.printerDevice = printerDevice;

        AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
    }

    /// <summary>
    /// The capability flags are constants for this model, with no SNMP query, so they stay the same
    /// whatever the device reports: copier, duplex, fax and scan are true, and color is false.
    /// </summary>
    public override void GetIsCopier() => printerDevice.IsCopier = true;

    public override void GetIsDuplex() => printerDevice.IsDuplex = true;

    public override void GetIsColor() => printerDevice.IsColor = false;

    public override void GetIsFax() => printerDevice.IsFax = true;

    public override void GetIsScan() => printerDevice.IsScan = true;

    public override string GetFirmwareVersion()
    {
        try
        {
            // Joins four reads with '¬' between them, in OID order, so a caller that splits on '¬'
            // gets four parts. For example, reads A, B, C and D give "A¬B¬C¬D".
            var firmware = GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.1", printerDevice).ToString() + "¬" +
                           GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.2", printerDevice).ToString() + "¬" +
                           GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.3", printerDevice).ToString() + "¬" +
                           GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.4", printerDevice).ToString();
            return firmware;
        }
        catch
        {
            // An exception from any of the four reads, or from their ToString calls, throws away
            // the parts already read and returns an empty string instead of a partial value.
            return string.Empty;
        }
    }

    public override void LoadCountersList()
    {
        // PagesTotal
        var counter = new Counter(CounterType.Page_Total)
        {
            Total = GetResponseInt32(OidGeneral, printerDevice)
        };
        Statistic.AddCounter(printerDevice, counter);

        // Copier_All
        var counterCopierAll = new Counter(CounterType.Copier_All)
        {
            Total = GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.2", printerDevice)
        };
        // Mono mirrors Total, which matches IsColor being false. The other single-read counters
        // below use the same copy.
        counterCopierAll.Mono = counterCopierAll.Total;
        Statistic.AddCounter(printerDevice, counterCopierAll);

        // CopierMono
        var counterCopierMono = new Counter(CounterType.Copier_Mono)
        {
            Total = GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.1", printerDevice)
        };
        counterCopierMono.Mono = counterCopierMono.Total;
        Statistic.AddCounter(printerDevice, counterCopierMono);

        // TotalColor
        var counterTotalColor = new Counter(CounterType.Total_Color)
        {
            Mono = GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.3.1", printerDevice),
            Color = GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.3.3", printerDevice)
        };
        // Color is the sum of two reads and Total is Mono plus Color. For example, Mono 500 with
        // reads of 20 and 30 gives Color 50 and Total 550.
        counterTotalColor.Color += GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.3.2", printerDevice);
        counterTotalColor.Total = counterTotalColor.Mono + counterTotalColor.Color;
        Statistic.AddCounter(printerDevice, counterTotalColor);

        // FaxTotal
        var counterfaxTotal = new Counter(CounterType.Fax_Total)
        {
            Total = GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.3.1.1.2", printerDevice)
        };
        Statistic.AddCounter(printerDevice, counterfaxTotal);

        // ImageSendScanTotal
        var counterImageSendScanTotal = new Counter(CounterType.ImageSend_Scan_Total)
        {
            Total = GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.4.1.1.1", printerDevice)
        };
        Statistic.AddCounter(printerDevice, counterImageSendScanTotal);

        // ImageSendTotal
        var counterImageSendTotal = new Counter(CounterType.ImageSend_Total)
        {
            Total = GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.1", printerDevice),
            Mono = GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.1", printerDevice),
            Color = GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.1", printerDevice)
        };
        // Mono falls back to Total only when its own read is 0. For example, Total 80 with Mono 0
        // gives Mono 80, while a read of Mono 60 is kept. The other image-send counters below
        // repeat this rule.
        if (counterImageSendTotal.Mono == 0)
            counterImageSendTotal.Mono = counterImageSendTotal.Total;
        Statistic.AddCounter(printerDevice, counterImageSendTotal);

        // ImageSendFax
        var counterImageSendFax = new Counter(CounterType.ImageSend_Fax)
        {
            Total = GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.2", printerDevice)
        };
        counterImageSendFax.Mono = counterImageSendFax.Total;
        // Overwrites the Mono just copied from Total with its own read. The copied value comes
        // back only through the zero check below, so Total 40 with a mono read of 0 ends as Mono
        // 40.
        counterImageSendFax.Mono = GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.2", printerDevice);
        counterImageSendFax.Color = GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.2", printerDevice);
        if (counterImageSendFax.Mono == 0)
            counterImageSendFax.Mono = counterImageSendFax.Total;
        Statistic.AddCounter(printerDevice, counterImageSendFax);

        // ImageSendPrintSend
        var counterImageSendPrintSend = new Counter(CounterType.ImageSend_PrintSend)
        {
            Total = GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.3", printerDevice),
            Mono = GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.3", printerDevice),
            Color = GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.3", printerDevice)
        };
        if (counterImageSendPrintSend.Mono == 0)
            counterImageSendPrintSend.Mono = counterImageSendPrintSend.Total;
        Statistic.AddCounter(printerDevice, counterImageSendPrintSend);

        // ImageSendEmailSend
        var counterImageSendEmailSend = new Counter(CounterType.ImageSend_EmailSend)
        {
            Total = GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.6", printerDevice),
            Mono = GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.6", printerDevice),
            Color = GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.6", printerDevice)
        };
        if (counterImageSendEmailSend.Mono == 0)
            counterImageSendEmailSend.Mono = counterImageSendEmailSend.Total;
        Statistic.AddCounter(printerDevice, counterImageSendEmailSend);

        // ImageSendScan
        var counterImageSendScan = new Counter(CounterType.ImageSend_Scan)
        {
            Total = GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.7", printerDevice),
            Mono = GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.7", printerDevice),
            Color = GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.7", printerDevice)
        };
        if (counterImageSendScan.Mono == 0)
            counterImageSendScan.Mono = counterImageSendScan.Total;
        Statistic.AddCounter(printerDevice, counterImageSendScan);

        // Copy
        var counterCopy = new Counter(CounterType.Copy)
        {
            Total = GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.2", printerDevice)
        };
        counterCopy.Mono = counterCopy.Total;
        Statistic.AddCounter(printerDevice, counterCopy);

        // CopyFull
        var counterCopyFull = new Counter(CounterType.CopyFull)
        {
            Total = GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.4", printerDevice)
        };
        counterCopyFull.Mono = counterCopyFull.Total;
        Statistic.AddCounter(printerDevice, counterCopyFull);

        // FaxPrintReceiving
        var counterFaxPrintReceiving = new Counter(CounterType.Fax_PrintReceiving)
        {
            Total = GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.7", printerDevice)
        };
        counterFaxPrintReceiving.Mono = counterFaxPrintReceiving.Total;
        Statistic.AddCounter(printerDevice, counterFaxPrintReceiving);

        // FaxReceiving
        var counterFaxReceiving = new Counter(CounterType.Fax_Receiving)
        {
            Total = GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.8", printerDevice)
        };
        // Total is the sum of two reads, and Mono then takes that sum. For example, reads of 12
        // and 3 give 15 for both.
        counterFaxReceiving.Total += GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.9", printerDevice);
        counterFaxReceiving.Mono = counterFaxReceiving.Total;
        Statistic.AddCounter(printerDevice, counterFaxReceiving);
    }

    public override void LoadSuppliesList()
    {
        // The base loader fills SuppliesList first; the loop after it only fills in missing part
        // numbers.
        base.LoadSuppliesList();

        // A supply whose description contains "tk" in any letter case, and whose part number is
        // null or empty, gets its whole description as the part number. For example, "Toner TK-1"
        // becomes the part number. Existing part numbers are left untouched.
        foreach (var supply in printerDevice.SuppliesList)
            if (supply.Description.ToLower().Contains("tk") &&
                string.IsNullOrEmpty(supply.PartNumber))
                supply.PartNumber = supply.Description;
    }
}
