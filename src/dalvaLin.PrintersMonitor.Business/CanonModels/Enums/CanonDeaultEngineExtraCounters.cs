namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels.Enums
{
    /// <summary>
    /// Extra Canon meters read by the default engines: each member is named C_&lt;meter index&gt; and
    /// is also a CounterType name. No extra meter is listed.
    /// </summary>
    public enum CanonDeaultEngineExtraCounters
    {
    }
}
