/*
 * Remote monitoring section: model filters, filter type, blocked serials and the counter and
 * supply switch. The collections are null until bound.
 */
namespace dalvaLin.Workstation.Domain.Settings.SDKSettings;

public class MonitoringSettings
{
    public static readonly string Position = "MonitoringSettings";

    public List<FilterModels> FilterModels { get; set; }

    public bool EnableCounterSupplyMonitoring { get; set; }

    public string FilterType { get; set; }

    public IEnumerable<string> BlockSerial { get; set; }
}
