/*
 * Names the Ricoh colorants in lower case; NoApply, value zero, is the default.
 */
namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels
{
    /// <summary>Colorant names written to Supply.ColorantValue.</summary>
    public enum ColorantValueType
    {
        NoApply,
        black,
        cyan,
        magenta,
        yellow
    }
}
