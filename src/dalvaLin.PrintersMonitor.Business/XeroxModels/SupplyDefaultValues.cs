namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels
{
    /// <summary>
    /// Marker values of supply capacity and level: NoApply is the capacity of a percent-unit supply
    /// (-2, as Statistic sets it), NoReset the Printer MIB's -3 ("some remaining").
    /// </summary>
    public enum SupplyDefaultValues
    {
        NoApply = -2,
        NoReset = -3
    }
}
