using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using FensaTra.SDK.Setup;
using static dalvaLin.PrintersMonitor.Business.SnmpHelpers.SnmpHelper;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KyoceraModels;

/// <summary>
/// ECOSYS M2535dn reader: like the M2035dn but reads per-column mono and colour OIDs (.7 and .8)
/// for most image-send counters.
/// </summary>
public class KyoceraEcosysM2535dn : KyoceraStatistics
{
    public KyoceraEcosysM2535dn(PrinterDevice printerDevice)
    {
        bx = printerDevice;

        AgentSDK.Log.Debug($"Reading => {bx.Manufacturer}, {bx.Model}, {bx.IpAddressResolved}");
    }

    /// <summary>
    /// Feature flags and firmware come from KyoceraStatistics; only counters and supplies are
    /// overridden here.
    /// </summary>
    public override void LoadCountersList()
    {
        // PagesTotal
        var counter = new Counter(CounterType.Page_Total)
        {
            Total = GetResponseInt32(OidGeneral, bx)
        };
        Statistic.AddCounter(bx, counter);

        // Copier_All
        var counterCopierAll = new Counter(CounterType.Copier_All)
        {
            Total = GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.2", bx)
        };
        counterCopierAll.Mono = counterCopierAll.Total;
        Statistic.AddCounter(bx, counterCopierAll);

        // CopierMono
        var counterCopierMono = new Counter(CounterType.Copier_Mono)
        {
            Total = GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.1", bx)
        };
        counterCopierMono.Mono = counterCopierMono.Total;
        Statistic.AddCounter(bx, counterCopierMono);

        // TotalColor
        var counterTotalColor = new Counter(CounterType.Total_Color)
        {
            Mono = GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.3.1", bx),
            Color = GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.3.3", bx)
        };
        // Color sums the .3.3 and .3.2 sub-counters, and Total is Mono plus that sum, so 200, 4
        // and 1 give Total 205.
        counterTotalColor.Color += GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.3.2", bx);
        counterTotalColor.Total = counterTotalColor.Mono + counterTotalColor.Color;
        Statistic.AddCounter(bx, counterTotalColor);

        // FaxTotal
        var counterfaxTotal = new Counter(CounterType.Fax_Total) 
        { 
            Total = GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.3.1.1.2", bx) 
        };
        Statistic.AddCounter(bx, counterfaxTotal);

        // ImageSendScanTotal
        var counterImageSendScanTotal = new Counter(CounterType.ImageSend_Scan_Total)
        {
            Total = GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.4.1.1.1", bx)
        };
        Statistic.AddCounter(bx, counterImageSendScanTotal);

        // ImageSendTotal
        var counterImageSendTotal = new Counter(CounterType.ImageSend_Total)
        {
            Total = GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.1", bx),
            Mono = GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.1", bx),
            Color = GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.1", bx)
        };
        if (counterImageSendTotal.Mono == 0) 
            counterImageSendTotal.Mono = counterImageSendTotal.Total;
        Statistic.AddCounter(bx, counterImageSendTotal);

        // ImageSendFax
        var counterImageSendFax = new Counter(CounterType.ImageSend_Fax)
        {
            Total = GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.2", bx)
        };
        counterImageSendFax.Mono = counterImageSendFax.Total;
        // The .7 mono column replaces the Total copy above and falls back to Total only when it
        // reads zero.
        counterImageSendFax.Mono = GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.2", bx);
        counterImageSendFax.Color = GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.2", bx);
        if (counterImageSendFax.Mono == 0) counterImageSendFax.Mono = counterImageSendFax.Total;
        Statistic.AddCounter(bx, counterImageSendFax);

        // ImageSendPrintSend
        var counterImageSendPrintSend = new Counter(CounterType.ImageSend_PrintSend)
        {
            Total = GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.3", bx),
            Mono = GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.3", bx),
            Color = GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.3", bx)
        };
        if (counterImageSendPrintSend.Mono == 0)
            counterImageSendPrintSend.Mono = counterImageSendPrintSend.Total;
        Statistic.AddCounter(bx, counterImageSendPrintSend);

        // Copy
        var counterCopy = new Counter(CounterType.Copy)
        {
            Total = GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.4", bx)
        };
        counterCopy.Mono = counterCopy.Total;
        // Same pattern as the fax counter: per-column Mono overrides the Total copy, and zero
        // falls back to Total.
        counterCopy.Mono = GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.4", bx);
        counterCopy.Color = GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.4", bx);
        if (counterCopy.Mono == 0) counterCopy.Mono = counterCopy.Total;
        Statistic.AddCounter(bx, counterCopy);

        // ImageSendEmailSend
        var counterImageSendEmailSend = new Counter(CounterType.ImageSend_EmailSend)
        {
            Mono = GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.6", bx)
        };
        // The .6 total is first read into Mono, then copied into Total before Mono is overwritten
        // by the .7 column; these steps must stay in this order.
        counterImageSendEmailSend.Total = counterImageSendEmailSend.Mono;
        counterImageSendEmailSend.Mono = GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.6", bx);
        counterImageSendEmailSend.Color = GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.6", bx);
        if (counterImageSendEmailSend.Mono == 0) counterImageSendEmailSend.Mono = counterImageSendEmailSend.Total;
        Statistic.AddCounter(bx, counterImageSendEmailSend);

        // ImageSendScan
        var counterImageSendScan = new Counter(CounterType.ImageSend_Scan)
        {
            Mono = GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.7", bx)
        };
        // Same order dependency: Total must be captured from Mono before the .7 read replaces it.
        counterImageSendScan.Total = counterImageSendScan.Mono;
        counterImageSendScan.Mono = GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.7", bx);
        counterImageSendScan.Color = GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.7", bx);
        if (counterImageSendScan.Mono == 0) counterImageSendScan.Mono = counterImageSendScan.Total;
        Statistic.AddCounter(bx, counterImageSendScan);

        // CopyFull
        var counterCopyFull = new Counter(CounterType.Copy_Full)
        {
            Total = GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.8", bx)
        };
        counterCopyFull.Mono = counterCopyFull.Total;
        counterCopyFull.Mono = GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.8", bx);
        counterCopyFull.Color = GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.8", bx);
        if (counterCopyFull.Mono == 0) counterCopyFull.Mono = counterCopyFull.Total;
        Statistic.AddCounter(bx, counterCopyFull);

        // FaxPrintReceiving
        var counterFaxPrintReceiving = new Counter(CounterType.Fax_PrintReceiving)
        {
            Total = GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.10", bx),
        };
        counterFaxPrintReceiving.Mono = counterFaxPrintReceiving.Total;
        counterFaxPrintReceiving.Mono = GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.10", bx);
        counterFaxPrintReceiving.Color = GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.10", bx);
        if (counterFaxPrintReceiving.Mono == 0) counterFaxPrintReceiving.Mono = counterFaxPrintReceiving.Total;
        Statistic.AddCounter(bx, counterFaxPrintReceiving);

        // Fax_Receiving
        var counterFaxReceiving = new Counter(CounterType.Fax_Receiving)
        {
            Total = GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.11", bx) +
        GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.12", bx)
        };

        // Mono and Color each sum the .11 and .12 columns to match Total, which sums the same two
        // rows.
        counterFaxReceiving.Mono = GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.11", bx);
        counterFaxReceiving.Color = GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.11", bx);
        counterFaxReceiving.Mono += GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.12", bx);
        counterFaxReceiving.Color += GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.12", bx);
        // The fallback compares the summed Mono, so it applies only when both mono columns read
        // zero.
        if (counterFaxReceiving.Mono == 0) counterFaxReceiving.Mono = counterFaxReceiving.Total;
        Statistic.AddCounter(bx, counterFaxReceiving);
    }

    public override void LoadSuppliesList()
    {
        base.LoadSuppliesList();

        // A description containing "tk" fills the part number only when the base left it empty.
        foreach (var supply in bx.SuppliesList)
            if (supply.Description.ToLower().Contains("tk") && string.IsNullOrEmpty(supply.PartNumber))
                supply.PartNumber = supply.Description;
    }
}
