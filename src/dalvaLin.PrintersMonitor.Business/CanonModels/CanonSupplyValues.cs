namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels
{
    /// <summary>Colorant names of Canon toners, written to Supply.ColorantValue.</summary>
    public enum ColorCanonTonerType
    {
        NoApply,
        Black,
        Cyan,
        Magenta,
        Yellow,
        MatteBlack
    }

    /// <summary>Colorant names of Canon inks, written to Supply.ColorantValue.</summary>
    public enum ColorType
    {
        MatteBlack
    }

    /// <summary>Capacity of a supply whose capacity the printer does not give: the Printer MIB's -2 (unknown).</summary>
    public static class SupplyEmptySpaceStatus
    {
        public const int Unknow = -2;
    }
}
