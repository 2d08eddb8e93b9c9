namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels.Enums
{
    /// <summary>Colour kind of a Ricoh counter row.</summary>
    public enum CounterColor
    {
        Unknow,
        BlackWhite,
        SingleColor,
        TwoColor,
        FullColor,
        Total
    }

    /// <summary>Bits of the printer status value that tell of toner.</summary>
    [System.Flags]
    public enum PrinterStatusLevel
    {
        Ok = 0,
        LowToner = 1,
        NoToner = 2
    }
}
