namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels.Enums
{
    /// <summary>Language of a printer's web pages, which decides the labels searched for.</summary>
    public enum Language
    {
        Unknown,
        PT_BR,
        EN_EN,
        ES_ES
    }

    /// <summary>Language asked of the Lexmark web pages through the language cookie.</summary>
    public enum LexmarkLangbar
    {
        English
    }

    /// <summary>
    /// Kind of a row of the Lexmark scan-count table (.1.3.6.1.4.1.641.6.4.3.1.1.2), by destination
    /// and feed path.
    /// </summary>
    public enum ScanCountTypeFull
    {
        CopyADF = 1,
        CopyFlatbed,
        CopyDuplex,
        FaxADF,
        FaxFlatbed,
        FaxDuplex,
        ScanToMailADF,
        ScanToMailFlatbed,
        ScanToMailDuplex,
        ScanToNetAdf,
        ScanToNetFlatbed,
        ScanToNetDuplex,
        ScanToLocalHost,
        ScanToLocalHostFlatbed,
        ScanToLocalHostDuplex,
        ScanToFtpAdf,
        ScanToFtpFlatbed,
        ScanToFtpDuplex,
        ScanToUSBAdf,
        ScanToUSBFlatbed,
        ScanToUsbDuplex,
        ScanToUsb
    }
}
