/*
 * Printer-side appsettings model with intervals, folders, tenant, proxy, gateway, SDK, logging and
 * LiteDB sections. DivergesFrom runs PrinterAppsettingsValidator against a shared Appsettings and
 * returns the fields that differ. PatchFrom overwrites exactly the fields that validator compares,
 * so afterwards a check against the same Appsettings finds none of them differing unless a copied
 * string is null. The constructor creates every nested section, so none is null on a new instance.
 */
using dalvaLin.DCA.Domain.Features.Proxy;
using dalvaLin.DCA.Domain.Features.Services.Appsettings.Commons;
using dalvaLin.DCA.Domain.Features.Services.Appsettings.PrinterNetwork.Validation;
using dalvaLin.DCA.Domain.Features.Services.Appsettings.Validation;
namespace dalvaLin.DCA.Domain.Features.Services.Appsettings.PrinterNetwork;
[System.Diagnostics.DebuggerDisplay("IntervalExecuteMonitoration: {IntervalExecuteMonitoration}, IntervalCollectInformation: {IntervalCollectInformation}, IntervalDownloadConfiguration: {IntervalDownloadConfiguration}, IntervalExecuteDiscovery: {IntervalExecuteDiscovery}, Version: {Version}, WorkFolder: {WorkFolder}, TenantName: {TenantName}, ProxySettings: {ProxySettings}, GatewaySettings: {GatewaySettings}, AgentSdkSettings: {AgentSdkSettings}, ServiceEnabled: {ServiceEnabled}, Logging: {Logging}, LiteDbOptions: {LiteDbOptions}")]
public class PrinterAppsettings : IDcaAppsettings
{
    public int IntervalExecuteMonitoration { get; set; }
    public int IntervalCollectInformation { get; set; }
    public int IntervalDownloadConfiguration { get; set; }
    public int IntervalExecuteDiscovery { get; set; }
    public string Version { get; set; } = string.Empty;
    public string WorkFolder { get; set; } = string.Empty;
    public string TenantName { get; set; } = string.Empty;
    public ProxySettings ProxySettings { get; set; }
    public GatewaySettings GatewaySettings { get; set; }
    public PrinterAgentSdkSettings AgentSdkSettings { get; set; }
    public ServiceEnabled ServiceEnabled { get; set; }
    public RichLogging Logging { get; set; }
    public DbSettings LiteDbOptions { get; set; }
    public PrinterAppsettings()
    {
        ProxySettings = new ProxySettings();
        GatewaySettings = new GatewaySettings();
        AgentSdkSettings = new PrinterAgentSdkSettings();
        ServiceEnabled = new ServiceEnabled();
        Logging = new RichLogging();
        LiteDbOptions = new DbSettings();
    }
    /// <summary>
    /// A null appsettings throws AppsettingsValidationException from the validator constructor.
    /// </summary>
    public DivergenceResult DivergesFrom(Appsettings appsettings)
    {
        IAppsettingsValidator validator = new PrinterAppsettingsValidator(this, appsettings);
        return validator.Validate();
    }
    public void PatchFrom(Appsettings appsettings)
    {
        // sync tenant, organization id, api address, proxy, gateway and enabled
        TenantName = appsettings.TenantName;
        // AgentSdkSettings keeps its own instance, unlike proxy and gateway; only its two strings
        // are overwritten.
        AgentSdkSettings.ApiAddress = appsettings.AgentSdkSettings.ApiAddress;
        AgentSdkSettings.OrganizationId = appsettings.AgentSdkSettings.OrganizationId;
        // Assigned by reference: both objects share these instances afterwards, so later edits to
        // one are seen through the other, and the proxy and gateway checks pass through
        // ReferenceEquals.
        ProxySettings = appsettings.ProxySettings;
        GatewaySettings = appsettings.GatewaySettings;
        ServiceEnabled.IsEnabled = appsettings.ServiceSettings.DCAPrinter.IsEnabled;
    }
    /// <summary>
    /// The cast makes the SerializeString call resolve against IDcaAppsettings.
    /// </summary>
    public override string ToString() => ((IDcaAppsettings)this).SerializeString();
}
