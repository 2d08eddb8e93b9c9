/*
 * Remote configuration tree whose monitoring and sync sections are created by default, so they are
 * non-null unless replaced.
 */
namespace dalvaLin.Workstation.Domain.Settings.SDKSettings;

public class OrbixRemoteSettings
{
    public RemoteSettings Local { get; set; } = new RemoteSettings();
}

public class RemoteSettings
{
    public MonitoringSettings MonitoringSettings { get; set; } = new MonitoringSettings();
    public SyncSettings SyncSettings { get; set; } = new SyncSettings();
}
