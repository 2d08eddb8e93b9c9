/*
 * Models the whole appsettings document of the print queue service and links it to the main DCA
 * settings. DivergesFrom hands this object and the DCA Appsettings to
 * PrintQueueAppsettingsValidator and returns its differences. PatchFrom copies in, from DCA, the
 * same six values the validator compares: tenant, organization id, API address, proxy, gateway and
 * the DCAPrintQueue enabled flag. Calling PatchFrom and then DivergesFrom with the same
 * Appsettings therefore finds no string or flag mismatch. The logging classes mirror nested JSON
 * sections whose keys contain dots.
 */
using System.Diagnostics;
using Newtonsoft.Json;
using dalvaLin.DCA.Domain.Features.Proxy;
using dalvaLin.DCA.Domain.Features.Services.Appsettings.Commons;
using dalvaLin.DCA.Domain.Features.Services.Appsettings.PrintQueue.Validation;
using dalvaLin.DCA.Domain.Features.Services.Appsettings.Validation;

namespace dalvaLin.DCA.Domain.Features.Services.Appsettings.PrintQueue;

[DebuggerDisplay($"{nameof(Logging)}: {{{nameof(Logging)}}}, {nameof(AgentSettings)}: {{{nameof(AgentSettings)}}}, {nameof(AllowedHosts)}: {{{nameof(AllowedHosts)}}}")]
public class PrintQueueAppsettings : IDcaAppsettings
{
    public PrintQueueLogging Logging { get; set; }
    public PrintQueueAgentSettings AgentSettings { get; set; }
    public string AllowedHosts { get; set; }

    public PrintQueueAppsettings()
    {
        Logging = new PrintQueueLogging();
        AgentSettings = new PrintQueueAgentSettings();
        AllowedHosts = string.Empty;
    }

    /// <summary>
    /// Builds a new validator on each call, so the result reflects this object's current values;
    /// nothing is cached between calls.
    /// </summary>
    public DivergenceResult DivergesFrom(Appsettings appsettings)
    {
        var validator = new PrintQueueAppsettingsValidator(this, appsettings);
        return validator.Validate();
    }

    /// <summary>
    /// Writes into nested objects, so AgentSettings, OrbixSettings, ServiceSettings and
    /// ServiceEnabled must be non-null, which the constructors ensure. ProxySettings and
    /// GatewaySettings are replaced whole by the DCA objects rather than updated field by field.
    /// </summary>
    public void PatchFrom(Appsettings appsettings)
    {
        AgentSettings.OrbixSettings.TenantName = appsettings.TenantName;
        AgentSettings.OrbixSettings.OrganizationId = appsettings.AgentSdkSettings.OrganizationId;
        AgentSettings.OrbixSettings.BaseUrl = appsettings.AgentSdkSettings.ApiAddress;
        AgentSettings.ProxySettings = appsettings.ProxySettings;
        AgentSettings.GatewaySettings = appsettings.GatewaySettings;
        AgentSettings.ServiceSettings.ServiceEnabled.IsEnabled = appsettings.ServiceSettings.DCAPrintQueue.IsEnabled;
    }

    /// <summary>
    /// Returns what SerializeString produces for this object, called through the IDcaAppsettings
    /// type.
    /// </summary>
    public override string ToString() => ((IDcaAppsettings)this).SerializeString();
}

[DebuggerDisplay($"{nameof(LogLevel)}: {{{nameof(LogLevel)}}}, {nameof(OrbixLogger)}: {{{nameof(OrbixLogger)}}}")]
public class PrintQueueLogging
{
    public LoggingLogLevel LogLevel { get; set; }
    public OrbixLogger OrbixLogger { get; set; }

    /// <summary>
    /// Both nested sections are created here, so neither is null on a new instance.
    /// </summary>
    public PrintQueueLogging()
    {
        LogLevel = new LoggingLogLevel();
        OrbixLogger = new OrbixLogger();
    }
}

[DebuggerDisplay("Default: {Default}, System.Net.Http.HttpClient: {SystemNetHttpHttpClient}")]
public class LoggingLogLevel
{
    public string Default { get; set; } = string.Empty;

    /// <summary>
    /// JsonProperty supplies the dotted key, such as Microsoft.AspNetCore, which a C# identifier
    /// cannot contain; the property name drops the dots.
    /// </summary>
    [JsonProperty("Microsoft.AspNetCore")]
    public string MicrosoftAspNetCore { get; set; } = string.Empty;

    [JsonProperty("Microsoft.AspNetCore.HttpLogging.HttpLoggingMiddleware")]
    public string MicrosoftAspNetCoreHttpLoggingHttpLoggingMiddleware { get; set; } = string.Empty;

    [JsonProperty("System.Net.Http.HttpClient")]
    public string SystemNetHttpHttpClient { get; set; } = string.Empty;
}

[DebuggerDisplay($"{nameof(LogLevel)}: {{{nameof(LogLevel)}}}")]
public class OrbixLogger
{
    public OrbixLogLevel LogLevel { get; set; }

    public OrbixLogger()
    {
        LogLevel = new OrbixLogLevel();
    }
}

/// <summary>
/// Covers the same keys as LoggingLogLevel plus the HttpClientFactory category, each starting as an
/// empty string.
/// </summary>
[DebuggerDisplay("Default: {Default}, System.Net.Http.HttpClient: {SystemNetHttpHttpClient}, Microsoft.Extensions.Http.Default.HttpClientFactory: {MicrosoftExtensionsHttpDefaultHttpClientFactory}")]
public class OrbixLogLevel
{
    public string Default { get; set; } = string.Empty;

    [JsonProperty("System.Net.Http.HttpClient")]
    public string SystemNetHttpHttpClient { get; set; } = string.Empty;

    [JsonProperty("Microsoft.Extensions.Http.DefaultHttpClientFactory")]
    public string MicrosoftExtensionsHttpDefaultHttpClientFactory { get; set; } = string.Empty;

    [JsonProperty("Microsoft.AspNetCore")]
    public string MicrosoftAspNetCore { get; set; } = string.Empty;

    [JsonProperty("Microsoft.AspNetCore.HttpLogging.HttpLoggingMiddleware")]
    public string MicrosoftAspNetCoreHttpLoggingHttpLoggingMiddleware { get; set; } = string.Empty;
}
