namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    /// <summary>An HP engine that loads counters into the device it was built with.</summary>
    public interface HPStatisticsInterface
    {
        void LoadCountersList();
    }
}
