/*
 * Download and send intervals, both created with zero hours and minutes.
 */
namespace dalvaLin.Workstation.Domain.Settings.SDKSettings;

public class SyncSettings
{
    public DownloadInterval DownloadInterval { get; set; } = new DownloadInterval();
    public SendMonitoringDataInterval SendMonitoringDataInterval = new SendMonitoringDataInterval();
}
