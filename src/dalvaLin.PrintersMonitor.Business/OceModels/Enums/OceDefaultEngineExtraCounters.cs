namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.OceModels.Enums
{
    /// <summary>
    /// Extra Oce meters read by the default model: each member is named C_&lt;meter index&gt; and is
    /// also a CounterType name. No extra meter is listed.
    /// </summary>
    public enum OceDefaultEngineExtraCounters
    {
    }
}
