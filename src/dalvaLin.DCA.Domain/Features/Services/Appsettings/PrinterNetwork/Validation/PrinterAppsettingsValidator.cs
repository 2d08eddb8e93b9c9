/*
 * Checks a PrinterAppsettings against the shared Appsettings and returns one Divergence per
 * mismatched field. The six checks run in a fixed order and are the BaseValidator overrides at the
 * end of the class. String fields compare case-insensitively under the invariant culture, while
 * proxy and gateway use their own Equals with set-based bypass lists.
 */
using dalvaLin.DCA.Domain.Exceptions;
using dalvaLin.DCA.Domain.Features.Services.Appsettings.Validation;

namespace dalvaLin.DCA.Domain.Features.Services.Appsettings.PrinterNetwork.Validation;

public class PrinterAppsettingsValidator : BaseValidator, IAppsettingsValidator
{
    private readonly PrinterAppsettings _printer;
    private readonly Appsettings _dca;

    public PrinterAppsettingsValidator(PrinterAppsettings printer, Appsettings dca)
    {
        // Only the two root objects are checked; a null string on the printer side later throws
        // from Equals, while a null on the Appsettings side counts as a divergence.
        _printer = printer ?? throw new AppsettingsValidationException("Printer appsettings can't be null.");
        _dca = dca ?? throw new AppsettingsValidationException("Dca appsettings can't be null.");
    }

    public DivergenceResult Validate()
    {
        var divergences = new DivergenceResult();
        // Each Divergence takes the Appsettings value before the printer value; e.g. org ids "A1"
        // and "a1" add nothing, while a disabled DCAPrinter flag against an enabled printer adds
        // an IsEnabled divergence holding false, then true.
        if (TenantsAreDifferent()) divergences.Add(Divergence.Of(Property.Tenant, _dca.TenantName, _printer.TenantName));
        if (OrgIdsAreDifferent()) divergences.Add(Divergence.Of(Property.OrgId, _dca.AgentSdkSettings.OrganizationId, _printer.AgentSdkSettings.OrganizationId));
        if (ApiAddressesAreDifferent()) divergences.Add(Divergence.Of(Property.ApiAddress, _dca.AgentSdkSettings.ApiAddress, _printer.AgentSdkSettings.ApiAddress));
        if (EnabledTagsAreDifferent()) divergences.Add(Divergence.Of(Property.IsEnabled, _dca.ServiceSettings.DCAPrinter.IsEnabled, _printer.ServiceEnabled.IsEnabled));
        if (ProxiesAreDifferent()) divergences.Add(Divergence.Of(Property.Proxy, _dca.ProxySettings, _printer.ProxySettings));
        if (GatewaysAreDifferent()) divergences.Add(Divergence.Of(Property.Gateway, _dca.GatewaySettings, _printer.GatewaySettings));
        return divergences;
    }

    protected override bool TenantsAreDifferent() => !_printer.TenantName.Equals(_dca.TenantName, System.StringComparison.InvariantCultureIgnoreCase);
    protected override bool OrgIdsAreDifferent() => !_printer.AgentSdkSettings.OrganizationId.Equals(_dca.AgentSdkSettings.OrganizationId, System.StringComparison.InvariantCultureIgnoreCase);
    protected override bool ApiAddressesAreDifferent() => !_printer.AgentSdkSettings.ApiAddress.Equals(_dca.AgentSdkSettings.ApiAddress, System.StringComparison.InvariantCultureIgnoreCase);
    /// <summary>
    /// The flag is compared with the DCAPrinter entry, the same one PrinterAppsettings.PatchFrom
    /// copies from.
    /// </summary>
    protected override bool EnabledTagsAreDifferent() => !_printer.ServiceEnabled.IsEnabled.Equals(_dca.ServiceSettings.DCAPrinter.IsEnabled);
    protected override bool ProxiesAreDifferent() => !_printer.ProxySettings.Equals(_dca.ProxySettings);
    protected override bool GatewaysAreDifferent() => !_printer.GatewaySettings.Equals(_dca.GatewaySettings);
}
