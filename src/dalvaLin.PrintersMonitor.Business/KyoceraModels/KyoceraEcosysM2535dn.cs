/*
 * Builds the usage counters for one multifunction printer model from SNMP reads, patches supply
 * part numbers after the base loader, and writes both onto the PrinterDevice stored by the
 * constructor. Each counter is filled from one or more reads, combined by addition or by falling
 * back from Mono to Total when the mono read is 0. Each finished counter is handed to
 * Statistic.AddCounter in a fixed order. Capability flags and firmware are not overridden here, so
 * they come from the base class.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using FensaTra.SDK.Setup;
using static dalvaLin.PrintersMonitor.Business.SnmpHelpers.SnmpHelper;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KyoceraModels;

public class KyoceraEcosysM2535dn : KyoceraStatistics
{
    public KyoceraEcosysM2535dn(PrinterDevice printerDevice)
    {
        // Stores the device that every method below reads and writes; the constructor only logs a
        // debug line.
        this.printerDevice = printerDevice;

        AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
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
        // Color is the sum of two reads and Total is Mono plus Color. For example, Mono 900 with
        // reads of 40 and 10 gives Color 50 and Total 950.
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
        // Mono falls back to Total only when its own read is 0. For example, Total 70 with Mono 0
        // gives Mono 70. A nonzero Mono is kept even if it differs from Total.
        if (counterImageSendTotal.Mono == 0) 
            counterImageSendTotal.Mono = counterImageSendTotal.Total;
        Statistic.AddCounter(printerDevice, counterImageSendTotal);

        // ImageSendFax
        var counterImageSendFax = new Counter(CounterType.ImageSend_Fax)
        {
            Total = GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.2", printerDevice)
        };
        counterImageSendFax.Mono = counterImageSendFax.Total;
        // Replaces the Mono just copied from Total with its own read. The copied value returns
        // only through the zero check, so Total 25 with a mono read of 0 ends as Mono 25.
        counterImageSendFax.Mono = GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.2", printerDevice);
        counterImageSendFax.Color = GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.2", printerDevice);
        if (counterImageSendFax.Mono == 0) counterImageSendFax.Mono = counterImageSendFax.Total;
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

        // Copy
        var counterCopy = new Counter(CounterType.Copy)
        {
            Total = GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.4", printerDevice)
        };
        counterCopy.Mono = counterCopy.Total;
        // Uses the same overwrite-then-fallback sequence as the fax counter above.
        counterCopy.Mono = GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.4", printerDevice);
        counterCopy.Color = GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.4", printerDevice);
        if (counterCopy.Mono == 0) counterCopy.Mono = counterCopy.Total;
        Statistic.AddCounter(printerDevice, counterCopy);

        // ImageSendEmailSend
        var counterImageSendEmailSend = new Counter(CounterType.ImageSend_EmailSend)
        {
            Mono = GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.6", printerDevice)
        };
        // The first read goes into Mono and is moved into Total before Mono is read again. Total
        // keeps that first read and Mono gets the second. For example, reads of 30 and 0 end as
        // Total 30 and, after the fallback, Mono 30.
        counterImageSendEmailSend.Total = counterImageSendEmailSend.Mono;
        counterImageSendEmailSend.Mono = GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.6", printerDevice);
        counterImageSendEmailSend.Color = GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.6", printerDevice);
        if (counterImageSendEmailSend.Mono == 0) counterImageSendEmailSend.Mono = counterImageSendEmailSend.Total;
        Statistic.AddCounter(printerDevice, counterImageSendEmailSend);

        // ImageSendScan
        var counterImageSendScan = new Counter(CounterType.ImageSend_Scan)
        {
            Mono = GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.7", printerDevice)
        };
        // Uses the same move from Mono into Total as the e-mail counter above.
        counterImageSendScan.Total = counterImageSendScan.Mono;
        counterImageSendScan.Mono = GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.7", printerDevice);
        counterImageSendScan.Color = GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.7", printerDevice);
        if (counterImageSendScan.Mono == 0) counterImageSendScan.Mono = counterImageSendScan.Total;
        Statistic.AddCounter(printerDevice, counterImageSendScan);

        // CopyFull
        var counterCopyFull = new Counter(CounterType.Copy_Full)
        {
            Total = GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.8", printerDevice)
        };
        counterCopyFull.Mono = counterCopyFull.Total;
        // Same overwrite-then-fallback sequence: the column read replaces Mono, and Total returns
        // only if that read is 0.
        counterCopyFull.Mono = GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.8", printerDevice);
        counterCopyFull.Color = GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.8", printerDevice);
        if (counterCopyFull.Mono == 0) counterCopyFull.Mono = counterCopyFull.Total;
        Statistic.AddCounter(printerDevice, counterCopyFull);

        // FaxPrintReceiving
        var counterFaxPrintReceiving = new Counter(CounterType.Fax_PrintReceiving)
        {
            Total = GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.10", printerDevice),
        };
        counterFaxPrintReceiving.Mono = counterFaxPrintReceiving.Total;
        counterFaxPrintReceiving.Mono = GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.10", printerDevice);
        counterFaxPrintReceiving.Color = GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.10", printerDevice);
        if (counterFaxPrintReceiving.Mono == 0) counterFaxPrintReceiving.Mono = counterFaxPrintReceiving.Total;
        Statistic.AddCounter(printerDevice, counterFaxPrintReceiving);

        // Fax_Receiving
        var counterFaxReceiving = new Counter(CounterType.Fax_Receiving)
        {
            Total = GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.11", printerDevice) +
        GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.12", printerDevice)
        };

        // Total is already the sum of two reads from the initializer. Mono and Color are each
        // built from the matching two reads, so mono reads of 8 and 2 give Mono 10.
        counterFaxReceiving.Mono = GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.11", printerDevice);
        counterFaxReceiving.Color = GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.11", printerDevice);
        counterFaxReceiving.Mono += GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.12", printerDevice);
        counterFaxReceiving.Color += GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.12", printerDevice);
        // If both mono reads are 0, the summed Total is used, so a Total of 14 gives Mono 14.
        if (counterFaxReceiving.Mono == 0) counterFaxReceiving.Mono = counterFaxReceiving.Total;
        Statistic.AddCounter(printerDevice, counterFaxReceiving);
    }

    public override void LoadSuppliesList()
    {
        // Supplies come from the base loader; only missing part numbers are filled in afterwards.
        base.LoadSuppliesList();

        // A supply with "tk" anywhere in its description, in any letter case, and a null or empty
        // part number takes the full description as its part number. Other supplies are untouched.
        foreach (var supply in printerDevice.SuppliesList)
            if (supply.Description.ToLower().Contains("tk") && string.IsNullOrEmpty(supply.PartNumber))
                supply.PartNumber = supply.Description;
    }
}
