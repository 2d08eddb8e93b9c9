using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using FensaTra.SDK.Setup;
using static dalvaLin.PrintersMonitor.Business.SnmpHelpers.SnmpHelper;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KyoceraModels;

/// <summary>
/// Model-specific reader for the ECOSYS M2035dn: fixed feature flags, a four-part firmware string,
/// counters read from vendor SNMP OIDs and toner part numbers taken from supply descriptions.
/// </summary>
public class KyoceraEcosysM2035dn : KyoceraStatistics
{
    /// <summary>
    /// Only stores the device and logs it; all SNMP reads happen later in the overridden methods.
    /// </summary>
    public KyoceraEcosysM2035dn(PrinterDevice printerDevice)
    {
        bx = printerDevice;

        AgentSDK.Log.Debug($"Reading => {bx.Manufacturer}, {bx.Model}, {bx.IpAddressResolved}");
    }

    /// <summary>
    /// Feature flags are fixed for this model rather than queried, so they stay the same even when
    /// the device is unreachable.
    /// </summary>
    public override void GetIsCopier() => bx.IsCopier = true;

    public override void GetIsDuplex() => bx.IsDuplex = true;

    public override void GetIsColor() => bx.IsColor = false;

    public override void GetIsFax() => bx.IsFax = true;

    public override void GetIsScan() => bx.IsScan = true;

    public override string GetFirmwareVersion()
    {
        try
        {
            // Four vendor firmware fields joined with "¬", giving "a¬b¬c¬d"; consumers splitting
            // on "¬" should expect four parts here but three for the M2040dn.
            var firmware = GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.1", bx).ToString() + "¬" +
                           GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.2", bx).ToString() + "¬" +
                           GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.3", bx).ToString() + "¬" +
                           GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.4", bx).ToString();
            return firmware;
        }
        catch
        {
            // Any failed read or null response drops the whole firmware string to empty rather
            // than returning a partial join.
            return string.Empty;
        }
    }

    public override void LoadCountersList()
    {
        // PagesTotal
        var counter = new Counter(CounterType.Page_Total)
        {
            Total = GetResponseInt32(OidGeneral, bx)
        };
        // Page_Total uses the shared OidGeneral from the base class, not a model-specific OID.
        Statistic.AddCounter(bx, counter);

        // Copier_All
        var counterCopierAll = new Counter(CounterType.Copier_All)
        {
            Total = GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.2", bx)
        };
        // Mono mirrors Total because the device is monochrome and the OID returns a single count.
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
        // Color is the sum of two sub-counters, so with .3.1 = 100, .3.3 = 5 and .3.2 = 2, Color
        // is 7 and Total is 107.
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
        // A Mono of zero is treated as "not reported" and replaced by Total, so a genuine zero
        // mono count with a non-zero Total also becomes Total.
        if (counterImageSendTotal.Mono == 0)
            counterImageSendTotal.Mono = counterImageSendTotal.Total;
        Statistic.AddCounter(bx, counterImageSendTotal);

        // ImageSendFax
        var counterImageSendFax = new Counter(CounterType.ImageSend_Fax)
        {
            Total = GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.2", bx)
        };
        counterImageSendFax.Mono = counterImageSendFax.Total;
        // Overwrites the Total copy on the line above; the fallback below restores Total only when
        // this read returns zero.
        counterImageSendFax.Mono = GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.2", bx);
        counterImageSendFax.Color = GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.2", bx);
        if (counterImageSendFax.Mono == 0)
            counterImageSendFax.Mono = counterImageSendFax.Total;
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

        // ImageSendEmailSend
        var counterImageSendEmailSend = new Counter(CounterType.ImageSend_EmailSend)
        {
            Total = GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.6", bx),
            Mono = GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.6", bx),
            Color = GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.6", bx)
        };
        if (counterImageSendEmailSend.Mono == 0)
            counterImageSendEmailSend.Mono = counterImageSendEmailSend.Total;
        Statistic.AddCounter(bx, counterImageSendEmailSend);

        // ImageSendScan
        var counterImageSendScan = new Counter(CounterType.ImageSend_Scan)
        {
            Total = GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.7", bx),
            Mono = GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.7", bx),
            Color = GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.7", bx)
        };
        if (counterImageSendScan.Mono == 0)
            counterImageSendScan.Mono = counterImageSendScan.Total;
        Statistic.AddCounter(bx, counterImageSendScan);

        // Copy
        var counterCopy = new Counter(CounterType.Copy)
        {
            Total = GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.2", bx)
        };
        counterCopy.Mono = counterCopy.Total;
        Statistic.AddCounter(bx, counterCopy);

        // CopyFull
        var counterCopyFull = new Counter(CounterType.CopyFull)
        {
            Total = GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.4", bx)
        };
        counterCopyFull.Mono = counterCopyFull.Total;
        Statistic.AddCounter(bx, counterCopyFull);

        // FaxPrintReceiving
        var counterFaxPrintReceiving = new Counter(CounterType.Fax_PrintReceiving)
        {
            Total = GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.7", bx)
        };
        counterFaxPrintReceiving.Mono = counterFaxPrintReceiving.Total;
        Statistic.AddCounter(bx, counterFaxPrintReceiving);

        // FaxReceiving
        var counterFaxReceiving = new Counter(CounterType.Fax_Receiving)
        {
            Total = GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.8", bx)
        };
        // Fax_Receiving is the sum of the .6.1.8 and .6.1.9 totals; with 30 and 12 it reports 42
        // for both Total and Mono.
        counterFaxReceiving.Total += GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.9", bx);
        counterFaxReceiving.Mono = counterFaxReceiving.Total;
        Statistic.AddCounter(bx, counterFaxReceiving);
    }

    /// <summary>
    /// Runs the base supply discovery first, then fills in missing part numbers.
    /// </summary>
    public override void LoadSuppliesList()
    {
        base.LoadSuppliesList();

        // Descriptions containing "tk" in any case are taken as the part number, but only where
        // none was set, so base values are never overwritten.
        foreach (var supply in bx.SuppliesList)
            if (supply.Description.ToLower().Contains("tk") &&
                string.IsNullOrEmpty(supply.PartNumber))
                supply.PartNumber = supply.Description;
    }
}
