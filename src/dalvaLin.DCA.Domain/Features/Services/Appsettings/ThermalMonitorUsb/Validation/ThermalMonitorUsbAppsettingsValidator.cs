/*
 * Compares the USB thermal monitor's settings with the central DCA settings, adding one Divergence
 * per differing field. Validate calls six BaseValidator hook overrides in a fixed order. The DCA
 * value is recorded before the USB service's value for each difference. The USB side keeps tenant,
 * organization id and SDK address under Orbix, as SupplyWatch does.
 */
using System;

using dalvaLin.DCA.Domain.Features.Services.Appsettings.Validation;

namespace dalvaLin.DCA.Domain.Features.Services.Appsettings.ThermalMonitorUsb.Validation;

public class ThermalMonitorUsbAppsettingsValidator : BaseValidator, IAppsettingsValidator
{
    private readonly ThermalMonitorUsbAppsettings _thermalUsb;
    private readonly Appsettings _dca;

    public ThermalMonitorUsbAppsettingsValidator(ThermalMonitorUsbAppsettings thermalUsb, Appsettings dca)
    {
        _thermalUsb = thermalUsb;
        _dca = dca;
    }

    /// <summary>
    /// Returns an empty result when all six fields match. Orbix.AgentSDKAddress stands in for the
    /// API address in the comparison.
    /// </summary>
    public DivergenceResult Validate()
    {
        var divergences = new DivergenceResult();

        if (TenantsAreDifferent())
        {
            divergences.Add(Divergence.Of(Property.Tenant, _dca.TenantName, _thermalUsb.Orbix.TenantName));
        }

        if (OrgIdsAreDifferent())
        {
            divergences.Add(Divergence.Of(Property.OrgId, _dca.AgentSdkSettings.OrganizationId, _thermalUsb.Orbix.OrganizationID));
        }

        if (ApiAddressesAreDifferent())
        {
            divergences.Add(Divergence.Of(Property.ApiAddress, _dca.AgentSdkSettings.ApiAddress, _thermalUsb.Orbix.AgentSDKAddress));
        }

        if (EnabledTagsAreDifferent())
        {
            divergences.Add(Divergence.Of(Property.IsEnabled, _dca.ServiceSettings.DCAThermalMonitorUSB.IsEnabled, _thermalUsb.ServiceEnabled.IsEnabled));
        }

        if (ProxiesAreDifferent())
        {
            divergences.Add(Divergence.Of(Property.Proxy, _dca.ProxySettings, _thermalUsb.ProxySettings));
        }

        if (GatewaysAreDifferent())
        {
            divergences.Add(Divergence.Of(Property.Gateway, _dca.GatewaySettings, _thermalUsb.GatewaySettings));
        }

        return divergences;
    }

    /// <summary>
    /// Case is ignored under invariant culture, so "Site" and "SITE" are one tenant. The USB-side
    /// string is the receiver and must be non-null, while a null DCA value yields a difference.
    /// </summary>
    protected override bool TenantsAreDifferent()
        => !_thermalUsb.Orbix.TenantName.Equals(_dca.TenantName, StringComparison.InvariantCultureIgnoreCase);

    protected override bool OrgIdsAreDifferent()
        => !_thermalUsb.Orbix.OrganizationID.Equals(_dca.AgentSdkSettings.OrganizationId, StringComparison.InvariantCultureIgnoreCase);

    protected override bool ApiAddressesAreDifferent()
        => !_thermalUsb.Orbix.AgentSDKAddress.Equals(_dca.AgentSdkSettings.ApiAddress, StringComparison.InvariantCultureIgnoreCase);

    /// <summary>
    /// Reads the DCAThermalMonitorUSB flag, kept separate from the plain thermal monitor's
    /// DCAThermalMonitor flag.
    /// </summary>
    protected override bool EnabledTagsAreDifferent()
        => !_thermalUsb.ServiceEnabled.IsEnabled.Equals(_dca.ServiceSettings.DCAThermalMonitorUSB.IsEnabled);

    /// <summary>
    /// Proxy and gateway comparisons depend on the Equals defined by their own types.
    /// </summary>
    protected override bool ProxiesAreDifferent()
        => !_thermalUsb.ProxySettings.Equals(_dca.ProxySettings);

    protected override bool GatewaysAreDifferent()
        => !_thermalUsb.GatewaySettings.Equals(_dca.GatewaySettings);
}
