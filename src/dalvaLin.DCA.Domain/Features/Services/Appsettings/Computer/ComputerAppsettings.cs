/*
 * Computer-side appsettings model and its nested sections, with two operations against a shared
 * Appsettings. DivergesFrom hands both objects to ComputerAppsettingsValidator and returns the
 * fields that differ, and PatchFrom overwrites exactly the fields that validator compares. A
 * PatchFrom followed by DivergesFrom with the same Appsettings therefore reports nothing, provided
 * the copied strings aren't null. The constructors create every nested section, so a new instance
 * has no null members.
 */
using dalvaLin.DCA.Domain.Features.Proxy;
using dalvaLin.DCA.Domain.Features.Services.Appsettings.Commons;
using dalvaLin.DCA.Domain.Features.Services.Appsettings.Computer.Validation;
using dalvaLin.DCA.Domain.Features.Services.Appsettings.Validation;
namespace dalvaLin.DCA.Domain.Features.Services.Appsettings.Computer;
[System.Diagnostics.DebuggerDisplay("DcaSettings: {DcaSettings}, ServiceEnabled: {ServiceEnabled}, Logging: {Logging}, IpApiGeolocationSettings: {IpApiGeolocationSettings}")]
public class ComputerAppsettings : IDcaAppsettings
{
    public DcaSettings DcaSettings { get; set; }
    public ServiceEnabled ServiceEnabled { get; set; }
    public RichLogging Logging { get; set; }
    public IpApiGeolocationSettings IpApiGeolocationSettings { get; set; }
    public ComputerAppsettings()
    {
        DcaSettings = new DcaSettings();
        ServiceEnabled = new ServiceEnabled();
        Logging = new RichLogging();
        IpApiGeolocationSettings = new IpApiGeolocationSettings();
    }
    /// <summary>
    /// A new validator is built on each call, so the result reflects the values at call time; a
    /// null appsettings throws AppsettingsValidationException from the validator constructor.
    /// </summary>
    public DivergenceResult DivergesFrom(Appsettings appsettings)
    {
        IAppsettingsValidator validator = new ComputerAppsettingsValidator(this, appsettings);
        return validator.Validate();
    }
    public void PatchFrom(Appsettings appsettings)
    {
        // sync tenant, organization id, api address, proxy, gateway and enabled
        DcaSettings.TenantName = appsettings.TenantName;
        DcaSettings.DcaApiAdress = appsettings.AgentSdkSettings.ApiAddress;
        DcaSettings.OrganizationId = appsettings.AgentSdkSettings.OrganizationId;
        // Proxy and gateway are assigned by reference, so afterwards both objects share the same
        // instances and a change made through one shows through the other; the later Equals check
        // then returns true at once through ReferenceEquals.
        DcaSettings.ProxySettings = appsettings.ProxySettings;
        DcaSettings.GatewaySettings = appsettings.GatewaySettings;
        // The enabled flag comes from the DCAWorkstation entry, the same one
        // ComputerAppsettingsValidator compares.
        ServiceEnabled.IsEnabled = appsettings.ServiceSettings.DCAWorkstation.IsEnabled;
    }
    /// <summary>
    /// The cast makes the SerializeString call resolve against IDcaAppsettings.
    /// </summary>
    public override string ToString() => ((IDcaAppsettings)this).SerializeString();
}
[System.Diagnostics.DebuggerDisplay("DcaApiAdress: {DcaApiAdress}, Version: {Version}, TenantName: {TenantName}, OrganizationId: {OrganizationId}, WorkFolder: {WorkFolder}, ReadingsIntervalInMinutes: {ReadingsIntervalInMinutes}, ReadingsSendIntervalInMinutes: {ReadingsSendIntervalInMinutes}, CleaningFilesIntervalInDays: {CleaningFilesIntervalInDays}, ProxySettings: {ProxySettings}, GatewaySettings: {GatewaySettings}, Database: {Database}")]
public class DcaSettings
{
    public string DcaApiAdress { get; set; } = string.Empty;
    public string Version { get; set; } = string.Empty;
    public string TenantName { get; set; } = string.Empty;
    public string OrganizationId { get; set; } = string.Empty;
    public string WorkFolder { get; set; } = string.Empty;
    public int ReadingsIntervalInMinutes { get; set; }
    public int ReadingsSendIntervalInMinutes { get; set; }
    public int CleaningFilesIntervalInDays { get; set; }
    public ProxySettings ProxySettings { get; set; }
    public GatewaySettings GatewaySettings { get; set; }
    public DatabaseSettings Database { get; set; }
    public DcaSettings()
    {
        ProxySettings = new ProxySettings();
        GatewaySettings = new GatewaySettings();
        Database = new DatabaseSettings();
    }
}
[System.Diagnostics.DebuggerDisplay("IpApiUrl: {IpApiUrl}")]
public class IpApiGeolocationSettings
{
    public string IpApiUrl { get; set; } = string.Empty;
}
