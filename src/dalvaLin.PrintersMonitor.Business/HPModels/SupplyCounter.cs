namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    /// <summary>Colorant of an HP maintenance part (roller, transfer kit), which has none.</summary>
    public enum SupplyCounter
    {
        NoApply
    }
}
