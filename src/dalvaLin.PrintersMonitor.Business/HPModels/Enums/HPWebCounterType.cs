namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Enums
{
    /// <summary>Media sizes of the HP usage page's impressions-by-media-size table.</summary>
    public enum HPWebCounterType
    {
        A4,
        A4Rotated,
        A3
    }

    /// <summary>
    /// Paper sizes of the HP paper usage table, by the PCL paper size code the table is indexed
    /// with; each name is also a CounterType name. Scan stands for the scan rows added after the walk.
    /// </summary>
    public enum Papers
    {
        Executive = 1,
        Letter = 2,
        Legal = 3,
        Ledger = 6,
        A5 = 25,
        A4 = 26,
        A3 = 27,
        JISB5 = 45,
        B4 = 46,
        Postcard = 71,
        Envelope = 81,
        Scan = 1000
    }
}
