/*
 * Models the appsettings document of the queues monitor service and links it to the main DCA
 * settings. DivergesFrom hands this object to QueuesMonitorAppsettingsValidator. PatchFrom writes
 * the DCA tenant, organization id, API address, proxy, gateway and DCAQueuesMonitor enabled flag
 * into the matching members, the same six the validator compares. The interval and monitoring
 * settings are left untouched by both methods.
 */
using System.Diagnostics;
using dalvaLin.DCA.Domain.Features.Services.Appsettings.Commons;
using dalvaLin.DCA.Domain.Features.Services.Appsettings.QueuesMonitor.Validation;
using dalvaLin.DCA.Domain.Features.Services.Appsettings.Validation;
using dalvaLin.DCA.Domain.Features.Proxy;

namespace dalvaLin.DCA.Domain.Features.Services.Appsettings.QueuesMonitor;

[DebuggerDisplay($"{nameof(Orbix)}: {{{nameof(Orbix)}}}, {nameof(Agent)}: {{{nameof(Agent)}}}, {nameof(ServiceEnabled)}: {{{nameof(ServiceEnabled)}}}, {nameof(ProxySettings)}: {{{nameof(ProxySettings)}}}, {nameof(GatewaySettings)}: {{{nameof(GatewaySettings)}}}, {nameof(Logging)}: {{{nameof(Logging)}}}")]
public class QueuesMonitorAppsettings : IDcaAppsettings
{
    public QueuesMonitorOrbixSettings Orbix { get; set; }
    public Agent Agent { get; set; }
    public ServiceEnabled ServiceEnabled { get; set; }
    public ProxySettings ProxySettings { get; set; }
    public GatewaySettings GatewaySettings { get; set; }
    public DefaultLogging Logging { get; set; }
    public QueuesMonitorMonitoringSettings MonitoringSettings { get; set; }

    /// <summary>
    /// Every section starts non-null, which PatchFrom needs when it sets Orbix fields and
    /// ServiceEnabled.IsEnabled.
    /// </summary>
    public QueuesMonitorAppsettings()
    {
        Orbix = new QueuesMonitorOrbixSettings();
        Agent = new Agent();
        ServiceEnabled = new ServiceEnabled();
        ProxySettings = new ProxySettings();
        GatewaySettings = new GatewaySettings();
        Logging = new DefaultLogging();
        MonitoringSettings = new();
    }

    public DivergenceResult DivergesFrom(Appsettings appsettings)
    {
        var validator = new QueuesMonitorAppsettingsValidator(this, appsettings);
        return validator.Validate();
    }

    /// <summary>
    /// Only these members change. After the call, the three Orbix strings equal the DCA strings
    /// exactly, so the validator's case-insensitive checks on them pass.
    /// </summary>
    public void PatchFrom(Appsettings appsettings)
    {
        Orbix.TenantName = appsettings.TenantName;
        Orbix.OrganizationID = appsettings.AgentSdkSettings.OrganizationId;
        Orbix.AgentSDKAddress = appsettings.AgentSdkSettings.ApiAddress;
        ProxySettings = appsettings.ProxySettings;
        GatewaySettings = appsettings.GatewaySettings;
        ServiceEnabled.IsEnabled = appsettings.ServiceSettings.DCAQueuesMonitor.IsEnabled;
    }

    public override string ToString() => ((IDcaAppsettings)this).SerializeString();
}

[DebuggerDisplay($"{nameof(EnableCounterSupplyMonitoring)}: {{{nameof(EnableCounterSupplyMonitoring)}}}")]
public class QueuesMonitorMonitoringSettings
{
    public bool EnableCounterSupplyMonitoring { get; set; }
}

[DebuggerDisplay($"{nameof(OrganizationID)}: {{{nameof(OrganizationID)}}}, {nameof(TenantName)}: {{{nameof(TenantName)}}}, {nameof(AgentSDKAddress)}: {{{nameof(AgentSDKAddress)}}}, {nameof(SendInformationInterval)}: {{{nameof(SendInformationInterval)}}}")]
public class QueuesMonitorOrbixSettings
{
    public string OrganizationID { get; set; } = string.Empty;
    public string TenantName { get; set; } = string.Empty;
    public string AgentSDKAddress { get; set; } = string.Empty;
    /// <summary>
    /// SendInformationInterval and DownloadConfigurationInterval default to 0. Neither is patched
    /// from DCA or compared, and the debugger display omits DownloadConfigurationInterval.
    /// </summary>
    public int SendInformationInterval { get; set; }
    public int DownloadConfigurationInterval { get; set; }
}
