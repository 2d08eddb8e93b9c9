/*
 * Send interval split into hour and minute parts.
 */
namespace dalvaLin.Workstation.Domain.Settings.SDKSettings;

public class SendMonitoringDataInterval
{
    public int Hours { get; set; }
    public int Minutes { get; set; }
}
