/*
 * Checks the SupplyWatch settings against the central DCA settings and collects one Divergence per
 * mismatching field. Validate calls six BaseValidator hook overrides in a fixed order, and records
 * the DCA value before the SupplyWatch value for each difference. Both inputs are only read.
 */
using System;
using Newtonsoft.Json;
using dalvaLin.DCA.Domain.Features.Services.Appsettings.Validation;

namespace dalvaLin.DCA.Domain.Features.Services.Appsettings.SupplyWatch.Validation;

public class SupplyWatchAppsettingsValidator : BaseValidator, IAppsettingsValidator
{
    private readonly SupplyWatchAppsettings _supplyWatch;
    private readonly Appsettings _dca;

    public SupplyWatchAppsettingsValidator(SupplyWatchAppsettings supplyWatch, Appsettings dca)
    {
        _supplyWatch = supplyWatch;
        _dca = dca;
    }

    /// <summary>
    /// An empty result means all six fields agree. Orbix.AgentSDKAddress is the field checked
    /// against the DCA ApiAddress.
    /// </summary>
    public DivergenceResult Validate()
    {
        var divergences = new DivergenceResult();

        if (TenantsAreDifferent())
        {
            divergences.Add(Divergence.Of(Property.Tenant, _dca.TenantName, _supplyWatch.Orbix.TenantName));
        }

        if (OrgIdsAreDifferent())
        {
            divergences.Add(Divergence.Of(Property.OrgId, _dca.AgentSdkSettings.OrganizationId, _supplyWatch.Orbix.OrganizationID));
        }

        if (ApiAddressesAreDifferent())
        {
            divergences.Add(Divergence.Of(Property.ApiAddress, _dca.AgentSdkSettings.ApiAddress, _supplyWatch.Orbix.AgentSDKAddress));
        }

        if (EnabledTagsAreDifferent())
        {
            divergences.Add(Divergence.Of(Property.IsEnabled, _dca.ServiceSettings.DCASupplyWatch.IsEnabled, _supplyWatch.ServiceEnabled.IsEnabled));
        }

        if (ProxiesAreDifferent())
        {
            divergences.Add(Divergence.Of(Property.Proxy, _dca.ProxySettings, _supplyWatch.ProxySettings));
        }

        if (GatewaysAreDifferent())
        {
            divergences.Add(Divergence.Of(Property.Gateway, _dca.GatewaySettings, _supplyWatch.GatewaySettings));
        }

        return divergences;
    }

    /// <summary>
    /// Tenant, organization id and address are compared ignoring case under invariant culture, so
    /// "ORG1" matches "org1". The SupplyWatch string is the receiver and must not be null; a null
    /// DCA value counts as different.
    /// </summary>
    protected override bool TenantsAreDifferent()
        => !_supplyWatch.Orbix.TenantName.Equals(_dca.TenantName, StringComparison.InvariantCultureIgnoreCase);

    protected override bool OrgIdsAreDifferent()
        => !_supplyWatch.Orbix.OrganizationID.Equals(_dca.AgentSdkSettings.OrganizationId, StringComparison.InvariantCultureIgnoreCase);

    protected override bool ApiAddressesAreDifferent()
        => !_supplyWatch.Orbix.AgentSDKAddress.Equals(_dca.AgentSdkSettings.ApiAddress, StringComparison.InvariantCultureIgnoreCase);

    /// <summary>
    /// The flag is read from the DCASupplyWatch entry, so another service's flag in the DCA
    /// settings has no effect here.
    /// </summary>
    protected override bool EnabledTagsAreDifferent()
        => !_supplyWatch.ServiceEnabled.IsEnabled.Equals(_dca.ServiceSettings.DCASupplyWatch.IsEnabled);

    /// <summary>
    /// Proxy and gateway differences depend entirely on the Equals defined by their settings types.
    /// </summary>
    protected override bool ProxiesAreDifferent()
        => !_supplyWatch.ProxySettings.Equals(_dca.ProxySettings);

    protected override bool GatewaysAreDifferent()
        => !_supplyWatch.GatewaySettings.Equals(_dca.GatewaySettings);
}
