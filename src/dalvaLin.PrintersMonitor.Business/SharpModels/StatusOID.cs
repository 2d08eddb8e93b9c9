namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SharpModels
{
    /// <summary>Capacity given to a supply whose capacity the printer reports wrongly: -2, as for a percent-unit supply.</summary>
    public enum StatusOID
    {
        NoApply = -2
    }
}
