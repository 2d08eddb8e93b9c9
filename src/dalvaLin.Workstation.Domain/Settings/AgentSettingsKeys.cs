/*
 * Configuration key strings grouped by section, with a colon between section and entry as .NET
 * configuration does for nested JSON, so Orbix:TenantName reads TenantName inside an Orbix object.
 */
namespace dalvaLin.Workstation.Domain.Settings;

public static class AgentSettingsKeys
{   
    public const string WorkFolder = "Agent:WorkFolder";
    public const string OrganizationID = "Orbix:OrganizationID";
    public const string TenantName = "Orbix:TenantName";
    public const string AgentSDKAddress = "Orbix:AgentSDKAddress";
    /// <summary>
    /// Constant names and key text differ here and on the next line. Lookup uses the text, so
    /// editing the text changes which setting is read.
    /// </summary>
    public const string DownloadIntervals = "Orbix:DownloadConfigurationInterval";
    public const string SendMonitoringDataInterval = "Orbix:SendInformationInterval";
    
    public const string EnableCounterSupplyMonitoring = "MonitoringSettings:EnableCounterSupplyMonitoring";
    public const string FilterType = "MonitoringSettings:FilterType";
    
    public const string IsEnabled = "ProxySettings:IsEnabled";
    public const string Host = "ProxySettings:Host";
    public const string Port = "ProxySettings:Port";
    public const string Username = "ProxySettings:Username";
    public const string Password = "ProxySettings:Password";
    public const string BypassedHosts = "ProxySettings:BypassedHosts";
    public const string DatabaseLocation = "DbSettings:DatabaseLocation";
    /// <summary>
    /// Differs from ProxySettings:IsEnabled only by its section.
    /// </summary>
    public const string ServiceIsEnabled = "ServiceEnabled:IsEnabled";
}
