namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SamsungModels.Enums
{
    /// <summary>Kind of Samsung model, which decides the JSON counter names read.</summary>
    public enum SamsumgModelType
    {
        Unknow,
        ColorLaserPrinter,
        ColorMultifunctional
    }
}
