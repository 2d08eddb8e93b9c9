namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers
{
    /// <summary>Colorant names written to Supply.ColorantValue; NoApply is the value of a supply with no colorant.</summary>
    public enum Colorant
    {
        NoApply,
        Black
    }

    /// <summary>
    /// Status a supply level stands for when the printer cannot say how much is left: the Printer MIB's
    /// -3 ("some remaining").
    /// </summary>
    public enum OverType
    {
        PrintedNowNotSure = -3
    }

    /// <summary>Printer MIB supply units (RFC 3805) as Supply.Unit holds them.</summary>
    public static class eSupplyUnit
    {
        public const int Unknown = 2;
        public const int Percent = 19;
    }
}
