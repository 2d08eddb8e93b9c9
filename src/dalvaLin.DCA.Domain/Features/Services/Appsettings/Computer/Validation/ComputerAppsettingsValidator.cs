/*
 * Compares a ComputerAppsettings against the shared Appsettings field by field and collects each
 * mismatch as a Divergence. Validate runs six checks in a fixed order (tenant, organization id,
 * API address, enabled flag, proxy and gateway), and each check is one of the BaseValidator
 * overrides below. Every Divergence records the Appsettings value first and the computer value
 * second.
 */
using dalvaLin.DCA.Domain.Exceptions;
using dalvaLin.DCA.Domain.Features.Services.Appsettings.Validation;

namespace dalvaLin.DCA.Domain.Features.Services.Appsettings.Computer.Validation;
public class ComputerAppsettingsValidator : BaseValidator, IAppsettingsValidator
{
    private readonly ComputerAppsettings _computer;
    private readonly Appsettings _dca;
    public ComputerAppsettingsValidator(ComputerAppsettings computer, Appsettings dca)
    {
        // Only the two root objects are checked here; a null string on the computer side later
        // throws NullReferenceException from Equals, while a null on the Appsettings side just
        // counts as different.
        _computer = computer ?? throw new AppsettingsValidationException("Computer appsettings can't be null.");
        _dca = dca ?? throw new AppsettingsValidationException("DCA appsettings can't be null.");
    }
    public DivergenceResult Validate()
    {
        var divergences = new DivergenceResult();
        // An empty result means both sources agree on all six fields; e.g. tenants "Acme" and
        // "ACME" add nothing because the comparison ignores case.
        if (TenantsAreDifferent()) divergences.Add(Divergence.Of(Property.Tenant, _dca.TenantName, _computer.DcaSettings.TenantName));
        if (OrgIdsAreDifferent()) divergences.Add(Divergence.Of(Property.OrgId, _dca.AgentSdkSettings.OrganizationId, _computer.DcaSettings.OrganizationId));
        if (ApiAddressesAreDifferent()) divergences.Add(Divergence.Of(Property.ApiAddress, _dca.AgentSdkSettings.ApiAddress, _computer.DcaSettings.DcaApiAdress));
        if (EnabledTagsAreDifferent()) divergences.Add(Divergence.Of(Property.IsEnabled, _dca.ServiceSettings.DCAWorkstation.IsEnabled, _computer.ServiceEnabled.IsEnabled));
        if (ProxiesAreDifferent()) divergences.Add(Divergence.Of(Property.Proxy, _dca.ProxySettings, _computer.DcaSettings.ProxySettings));
        if (GatewaysAreDifferent()) divergences.Add(Divergence.Of(Property.Gateway, _dca.GatewaySettings, _computer.DcaSettings.GatewaySettings));
        return divergences;
    }

    protected override bool TenantsAreDifferent() => !_computer.DcaSettings.TenantName.Equals(_dca.TenantName, System.StringComparison.InvariantCultureIgnoreCase);

    protected override bool OrgIdsAreDifferent() => !_computer.DcaSettings.OrganizationId.Equals(_dca.AgentSdkSettings.OrganizationId, System.StringComparison.InvariantCultureIgnoreCase);

    protected override bool ApiAddressesAreDifferent() => !_computer.DcaSettings.DcaApiAdress.Equals(_dca.AgentSdkSettings.ApiAddress, System.StringComparison.InvariantCultureIgnoreCase);

    protected override bool EnabledTagsAreDifferent() => !_computer.ServiceEnabled.IsEnabled.Equals(_dca.ServiceSettings.DCAWorkstation.IsEnabled);

    /// <summary>
    /// Uses ProxySettings.Equals, so bypassed hosts listed in a different order still count as
    /// equal.
    /// </summary>
    protected override bool ProxiesAreDifferent() => !_computer.DcaSettings.ProxySettings.Equals(_dca.ProxySettings);

    protected override bool GatewaysAreDifferent() => !_computer.DcaSettings.GatewaySettings.Equals(_dca.GatewaySettings);
}
