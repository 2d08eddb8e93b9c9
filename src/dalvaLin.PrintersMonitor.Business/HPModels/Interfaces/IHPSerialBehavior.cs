namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Interfaces
{
    /// <summary>An HP model with its own way of reading the serial number.</summary>
    public interface IHPSerialBehavior
    {
        string GetSerialNumber();
    }
}
