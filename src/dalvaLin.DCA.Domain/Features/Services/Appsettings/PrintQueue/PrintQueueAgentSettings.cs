/*
 * Holds the AgentSettings section of the print queue service's configuration as plain settable
 * objects. The settings are grouped into cloud, download, printer, Orbix, proxy, gateway and
 * service parts. The constructors fill every nested object, so a new instance has no null branch.
 * PatchFrom in PrintQueueAppsettings relies on this when it writes into OrbixSettings and
 * ServiceSettings.ServiceEnabled. The DebuggerDisplay attributes only change how instances appear
 * in a debugger.
 */
using System.Diagnostics;
using dalvaLin.DCA.Domain.Features.Proxy;
using dalvaLin.DCA.Domain.Features.Services.Appsettings.Commons;

namespace dalvaLin.DCA.Domain.Features.Services.Appsettings.PrintQueue;

/// <summary>
/// In each interpolated format, {{ and }} emit literal braces around the nameof result, so
/// {{{nameof(CloudSettings)}}} becomes {CloudSettings}, which the debugger then evaluates against
/// the instance.
/// </summary>
[DebuggerDisplay($"{nameof(CloudSettings)}: {{{nameof(CloudSettings)}}}, {nameof(DownloadSettings)}: {{{nameof(DownloadSettings)}}}, {nameof(PrinterSettings)}: {{{nameof(PrinterSettings)}}}, {nameof(OrbixSettings)}: {{{nameof(OrbixSettings)}}}, {nameof(ProxySettings)}: {{{nameof(ProxySettings)}}}, {nameof(GatewaySettings)}: {{{nameof(GatewaySettings)}}}, {nameof(ServiceSettings)}: {{{nameof(ServiceSettings)}}}")]
public class PrintQueueAgentSettings
{
    public CloudSettings CloudSettings { get; set; }
    public DownloadSettings DownloadSettings { get; set; }
    public PrinterSettings PrinterSettings { get; set; }
    public PrintQueueOrbixSettings OrbixSettings { get; set; }
    public ProxySettings ProxySettings { get; set; }
    public GatewaySettings GatewaySettings { get; set; }
    public PrintQueueServiceSettings ServiceSettings { get; set; }

    /// <summary>
    /// Every property gets a fresh object so callers can reach nested members, such as
    /// ServiceSettings.ServiceEnabled.IsEnabled, right after construction; target-typed new()
    /// builds the declared property type, e.g. PrintQueueOrbixSettings for OrbixSettings.
    /// </summary>
    public PrintQueueAgentSettings()
    {
        CloudSettings = new CloudSettings();
        DownloadSettings = new DownloadSettings();
        PrinterSettings = new PrinterSettings();
        OrbixSettings = new();
        ProxySettings = new();
        GatewaySettings = new();
        ServiceSettings = new() { ServiceEnabled = new() };
    }
}

[DebuggerDisplay($"{nameof(PrintQueueSyncTimerInHours)}: {{{nameof(PrintQueueSyncTimerInHours)}}}")]
public class CloudSettings
{
    public int PrintQueueSyncTimerInHours { get; set; }
}


[DebuggerDisplay($"{nameof(DownloadCacheSizeInGb)}: {{{nameof(DownloadCacheSizeInGb)}}}, {nameof(MaxAttempts)}: {{{nameof(MaxAttempts)}}}, {nameof(ChunkModeLimit)}: {{{nameof(ChunkModeLimit)}}}")]
public class DownloadSettings
{
    /// <summary>
    /// Kept as text, unlike the integer limits beside it, and starts empty rather than null.
    /// </summary>
    public string DownloadCacheSizeInGb { get; set; } = string.Empty;
    public int MaxAttempts { get; set; }
    public int ChunkModeLimit { get; set; }
}

[DebuggerDisplay($"{nameof(JobTimeLimitSec)}: {{{nameof(JobTimeLimitSec)}}}, {nameof(SnmpManualConfiguration)}: {{{nameof(SnmpManualConfiguration)}}}")]
public class PrinterSettings
{
    public int JobTimeLimitSec { get; set; }
    public string SnmpManualConfiguration { get; set; } = string.Empty;
}

[DebuggerDisplay($"{nameof(BaseUrl)}: {{{nameof(BaseUrl)}}}, {nameof(AgentName)}: {{{nameof(AgentName)}}}, {nameof(HostType)}: {{{nameof(HostType)}}}, {nameof(WorkFolder)}: {{{nameof(WorkFolder)}}}, {nameof(TenantName)}: {{{nameof(TenantName)}}}, {nameof(OrganizationId)}: {{{nameof(OrganizationId)}}}")]
public class PrintQueueOrbixSettings
{
    /// <summary>
    /// All six strings start empty rather than null. This matters because the print queue validator
    /// calls Equals on TenantName, OrganizationId and BaseUrl, and a null receiver would throw.
    /// </summary>
    public string BaseUrl { get; set; } = string.Empty;
    public string AgentName { get; set; } = string.Empty;
    public string HostType { get; set; } = string.Empty;
    public string WorkFolder { get; set; } = string.Empty;
    public string TenantName { get; set; } = string.Empty;
    public string OrganizationId { get; set; } = string.Empty;
}

[DebuggerDisplay($"{nameof(ServiceEnabled)}: {{{nameof(ServiceEnabled)}}}, {nameof(EnabledToUninstall)}: {{{nameof(EnabledToUninstall)}}}")]
public class PrintQueueServiceSettings
{
    public ServiceEnabled ServiceEnabled { get; set; }
    public string EnabledToUninstall { get; set; }

    /// <summary>
    /// Sets both members so neither is null after construction.
    /// </summary>
    public PrintQueueServiceSettings()
    {
        ServiceEnabled = new ServiceEnabled();
        EnabledToUninstall = string.Empty;
    }
}
