/*
 * Models the thermal monitor's settings, keeping tenant, SDK address, organization id, enabled
 * flag, proxy and gateway in line with the central DCA settings. DivergesFrom runs
 * ThermalMonitorAppsettingsValidator against the DCA settings. PatchFrom copies those same values
 * in, so a patch followed by a check should find those fields matching. Unlike the other service
 * settings, TenantName sits at the top level and the SDK values sit in AgentSdkSettings.
 */
using System;
using System.Diagnostics;

using dalvaLin.DCA.Domain.Features.Proxy;
using dalvaLin.DCA.Domain.Features.Services.Appsettings.Commons;
using dalvaLin.DCA.Domain.Features.Services.Appsettings.ThermalMonitor.Validation;
using dalvaLin.DCA.Domain.Features.Services.Appsettings.Validation;

namespace dalvaLin.DCA.Domain.Features.Services.Appsettings.ThermalMonitor;

[DebuggerDisplay("IntervalExecuteMonitoration: {IntervalExecuteMonitoration}, " +
    "IntervalCollectInformation: {IntervalCollectInformation}, " +
    "IntervalDownloadConfiguration: {IntervalDownloadConfiguration}, " +
    "IntervalExecuteDiscovery: {IntervalExecuteDiscovery}, " +
    "AlertReceptionPort: {AlertReceptionPort}, " +
    "Version: {Version}, " +
    "WorkFolder: {WorkFolder}, " +
    "TenantName: {TenantName}, " +
    "ProxySettings: {ProxySettings}, " +
    "GatewaySettings: {GatewaySettings}, " +
    "AgentSdkSettings: {AgentSdkSettings}, " +
    "ServiceEnabled: {ServiceEnabled}, " +
    "Logging: {Logging}, " +
    "LiteDbOptions: {LiteDbOptions}")]
public class ThermalMonitorAppsettings : IDcaAppsettings
{
    /// <summary>
    /// The interval, port, version and work-folder values start at zero or empty, and are neither
    /// patched nor compared here.
    /// </summary>
    public int IntervalExecuteMonitoration { get; set; }

    public int IntervalCollectInformation { get; set; }

    public int IntervalDownloadConfiguration { get; set; }

    public int IntervalExecuteDiscovery { get; set; }

    public int AlertReceptionPort { get; set; }

    public string Version { get; set; } = string.Empty;

    public string WorkFolder { get; set; } = string.Empty;

    public string TenantName { get; set; } = string.Empty;

    public ProxySettings ProxySettings { get; set; }

    public GatewaySettings GatewaySettings { get; set; }

    public NetworkAgentSdkSettings AgentSdkSettings { get; set; }

    public ServiceEnabled ServiceEnabled { get; set; }

    public RichLogging Logging { get; set; }

    public DbSettings LiteDbOptions { get; set; }

    /// <summary>
    /// Only object-typed members are created here; PatchFrom writes into AgentSdkSettings and
    /// ServiceEnabled and needs both non-null.
    /// </summary>
    public ThermalMonitorAppsettings()
    {
        ProxySettings = new ProxySettings();
        GatewaySettings = new GatewaySettings();
        AgentSdkSettings = new NetworkAgentSdkSettings();
        ServiceEnabled = new ServiceEnabled();
        Logging = new RichLogging();
        LiteDbOptions = new DbSettings();
    }

    public DivergenceResult DivergesFrom(Appsettings appsettings)
    {
        var validator = new ThermalMonitorAppsettingsValidator(this, appsettings);

        return validator.Validate();
    }

    /// <summary>
    /// Takes the enabled flag from DCAThermalMonitor; Logging and LiteDbOptions are untouched.
    /// </summary>
    public void PatchFrom(Appsettings appsettings)
    {
        TenantName = appsettings.TenantName;
        AgentSdkSettings.ApiAddress = appsettings.AgentSdkSettings.ApiAddress;
        AgentSdkSettings.OrganizationId = appsettings.AgentSdkSettings.OrganizationId;
        ProxySettings = appsettings.ProxySettings;
        GatewaySettings = appsettings.GatewaySettings;
        ServiceEnabled.IsEnabled = appsettings.ServiceSettings.DCAThermalMonitor.IsEnabled;
    }

    /// <summary>
    /// Casting to IDcaAppsettings is how SerializeString is reached, so ToString returns the
    /// serialized settings.
    /// </summary>
    public override string ToString() => ((IDcaAppsettings)this).SerializeString();
}
