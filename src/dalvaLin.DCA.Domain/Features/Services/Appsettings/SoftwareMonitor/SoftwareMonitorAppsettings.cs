/*
 * Models the workstation software agent's settings file as nested objects, and keeps a few of its
 * fields in line with the central DCA settings. DivergesFrom hands this object and the DCA
 * settings to SoftwareMonitorAppsettingsValidator and returns what it finds. PatchFrom copies DCA
 * values over the same fields that validator compares, so a patch followed by a check should leave
 * those fields matching. Every nested object is created in a constructor. PatchFrom relies on
 * this, since it writes through AgentSettings.OrbixSettings and ServiceSettings.ServiceEnabled
 * without null checks.
 */
using System.Diagnostics;

using dalvaLin.DCA.Domain.Features.Proxy;
using dalvaLin.DCA.Domain.Features.Services.Appsettings.Commons;
using dalvaLin.DCA.Domain.Features.Services.Appsettings.SoftwareMonitor.Validation;
using dalvaLin.DCA.Domain.Features.Services.Appsettings.Validation;

namespace dalvaLin.DCA.Domain.Features.Services.Appsettings.SoftwareMonitor;

[DebuggerDisplay("Logging: {Logging}, AgentSettings: {AgentSettings}")]
public class SoftwareMonitorAppsettings : IDcaAppsettings
{
    public SoftwareLogging Logging { get; set; }
    public SoftwareMonitorAgentSettings AgentSettings { get; set; }

    public SoftwareMonitorAppsettings()
    {
        Logging = new SoftwareLogging();
        AgentSettings = new SoftwareMonitorAgentSettings();
    }

    /// <summary>
    /// Builds a fresh validator on each call, so the result reflects the field values at call time.
    /// An empty result means none of the six compared fields differ.
    /// </summary>
    public DivergenceResult DivergesFrom(Appsettings appsettings)
    {
        var validator = new SoftwareMonitorAppsettingsValidator(this, appsettings);

        return validator.Validate();
    }

    /// <summary>
    /// Maps DCA names onto this file's names: TenantName to OrbixSettings.TenantName,
    /// OrganizationId to OrganizationId, ApiAddress to BaseUrl, and the DCAWorkstationSoftwareAgent
    /// flag to ServiceEnabled. Proxy and gateway objects are assigned whole rather than field by
    /// field, and Logging and the foreground and database settings are left untouched.
    /// </summary>
    public void PatchFrom(Appsettings appsettings)
    {
        AgentSettings.OrbixSettings.TenantName = appsettings.TenantName;
        AgentSettings.OrbixSettings.OrganizationId = appsettings.AgentSdkSettings.OrganizationId;
        AgentSettings.OrbixSettings.BaseUrl = appsettings.AgentSdkSettings.ApiAddress;
        AgentSettings.GatewaySettings = appsettings.GatewaySettings;
        AgentSettings.ProxySettings = appsettings.ProxySettings;
        AgentSettings.ServiceSettings.ServiceEnabled.IsEnabled = appsettings.ServiceSettings.DCAWorkstationSoftwareAgent.IsEnabled;
    }

    /// <summary>
    /// The cast sends the call through IDcaAppsettings, where SerializeString is reached, so
    /// ToString gives the serialized form instead of the type name.
    /// </summary>
    public override string ToString() => ((IDcaAppsettings)this).SerializeString();
}

[DebuggerDisplay("LogLevel: {LogLevel}")]
public class SoftwareLogging
{
    public SoftwareLogLevel LogLevel { get; set; }
    public SoftwareLogging() => LogLevel = new SoftwareLogLevel();
}

[DebuggerDisplay("Default: {Default}, Microsoft: {Microsoft}, System: {System}")]
public class SoftwareLogLevel
{
    /// <summary>
    /// Log levels start as empty strings rather than null, so a new instance carries no null
    /// values.
    /// </summary>
    public string Default { get; set; } = string.Empty;
    public string Microsoft { get; set; } = string.Empty;
    public string System { get; set; } = string.Empty;
}

[DebuggerDisplay("OrbixSettings: {OrbixSettings}, " +
    "Proxy: {ProxySettings}, " +
    "Gateway: {GatewaySettings}, " +
    "Service: {ServiceSettings}, " +
    "Foreground: {ForegroundMonitorSettings}, " +
    "Database: {DatabaseSettings}")]
public class SoftwareMonitorAgentSettings
{
    public SoftwareOrbixSettings OrbixSettings { get; set; }
    public ProxySettings ProxySettings { get; set; }
    public GatewaySettings GatewaySettings { get; set; }
    public SoftwareServiceSettings ServiceSettings { get; set; }
    public ForegroundMonitorSettings ForegroundMonitorSettings { get; set; }
    public DatabaseSettings DatabaseSettings { get; set; }

    /// <summary>
    /// Creating all six children here means every property path that PatchFrom and the validator
    /// walk starts out non-null.
    /// </summary>
    public SoftwareMonitorAgentSettings()
    {
        OrbixSettings = new SoftwareOrbixSettings();
        ProxySettings = new ProxySettings();
        GatewaySettings = new GatewaySettings();
        ServiceSettings = new SoftwareServiceSettings();
        ForegroundMonitorSettings = new ForegroundMonitorSettings();
        DatabaseSettings = new DatabaseSettings();
    }
}

[DebuggerDisplay("BaseUrl: {BaseUrl}, AgentName: {AgentName}, WorkFolder: {WorkFolder}, TenantName: {TenantName}, OrganizationId: {OrganizationId}")]
public class SoftwareOrbixSettings
{
    public string BaseUrl { get; set; } = string.Empty;

    public string AgentName { get; set; } = string.Empty;

    public string WorkFolder { get; set; } = string.Empty;

    public string TenantName { get; set; } = string.Empty;

    public string OrganizationId { get; set; } = string.Empty;
}

[DebuggerDisplay("ServiceEnabled: {ServiceEnabled}")]
public class SoftwareServiceSettings
{
    public ServiceEnabled ServiceEnabled { get; set; }
    public SoftwareServiceSettings() => ServiceEnabled = new ServiceEnabled();
}

[DebuggerDisplay("ExecutablePath: {ExecutablePath}")]
public class ForegroundMonitorSettings
{
    public string ExecutablePath { get; set; } = string.Empty;
}
