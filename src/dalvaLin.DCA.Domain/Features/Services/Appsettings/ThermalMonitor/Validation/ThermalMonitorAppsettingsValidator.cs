/*
 * Compares the thermal monitor's settings with the central DCA settings, and adds one Divergence
 * for each field that differs. Validate runs six BaseValidator hook overrides in a fixed order:
 * tenant, organization id, API address, enabled flag, proxy, gateway. Each entry holds the DCA
 * value first and the thermal value second. Neither settings object is modified.
 */
using System;
using Newtonsoft.Json;
using dalvaLin.DCA.Domain.Features.Services.Appsettings.Validation;

namespace dalvaLin.DCA.Domain.Features.Services.Appsettings.ThermalMonitor.Validation;

public class ThermalMonitorAppsettingsValidator : BaseValidator, IAppsettingsValidator
{
    private readonly ThermalMonitorAppsettings _thermal;
    private readonly Appsettings _dca;

    public ThermalMonitorAppsettingsValidator(ThermalMonitorAppsettings thermal, Appsettings dca)
    {
        _thermal = thermal;
        _dca = dca;
    }

    /// <summary>
    /// An empty result means the six fields agree. Because names line up, ApiAddress is compared
    /// with ApiAddress and OrganizationId with OrganizationId.
    /// </summary>
    public DivergenceResult Validate()
    {
        var divergences = new DivergenceResult();

        if (TenantsAreDifferent())
        {
            divergences.Add(Divergence.Of(Property.Tenant, _dca.TenantName, _thermal.TenantName));
        }

        if (OrgIdsAreDifferent())
        {
            divergences.Add(Divergence.Of(Property.OrgId, _dca.AgentSdkSettings.OrganizationId, _thermal.AgentSdkSettings.OrganizationId));
        }

        if (ApiAddressesAreDifferent())
        {
            divergences.Add(Divergence.Of(Property.ApiAddress, _dca.AgentSdkSettings.ApiAddress, _thermal.AgentSdkSettings.ApiAddress));
        }

        if (EnabledTagsAreDifferent())
        {
            divergences.Add(Divergence.Of(Property.IsEnabled, _dca.ServiceSettings.DCAThermalMonitor.IsEnabled, _thermal.ServiceEnabled.IsEnabled));
        }

        if (ProxiesAreDifferent())
        {
            divergences.Add(Divergence.Of(Property.Proxy, _dca.ProxySettings, _thermal.ProxySettings));
        }

        if (GatewaysAreDifferent())
        {
            divergences.Add(Divergence.Of(Property.Gateway, _dca.GatewaySettings, _thermal.GatewaySettings));
        }

        return divergences;
    }

    /// <summary>
    /// Invariant-culture, case-insensitive comparison makes "Tenant" equal to "TENANT". The
    /// thermal-side string is the receiver and must be non-null; a null DCA tenant reads as a
    /// difference.
    /// </summary>
    protected override bool TenantsAreDifferent()
        => !_thermal.TenantName.Equals(_dca.TenantName, StringComparison.InvariantCultureIgnoreCase);

    protected override bool OrgIdsAreDifferent()
        => !_thermal.AgentSdkSettings.OrganizationId.Equals(_dca.AgentSdkSettings.OrganizationId, StringComparison.InvariantCultureIgnoreCase);

    protected override bool ApiAddressesAreDifferent()
        => !_thermal.AgentSdkSettings.ApiAddress.Equals(_dca.AgentSdkSettings.ApiAddress, StringComparison.InvariantCultureIgnoreCase);

    /// <summary>
    /// The flag is taken from the DCAThermalMonitor entry and compared exactly.
    /// </summary>
    protected override bool EnabledTagsAreDifferent()
        => !_thermal.ServiceEnabled.IsEnabled.Equals(_dca.ServiceSettings.DCAThermalMonitor.IsEnabled);

    /// <summary>
    /// Whether proxy or gateway counts as different rests on the Equals implemented by those
    /// settings types.
    /// </summary>
    protected override bool ProxiesAreDifferent()
        => !_thermal.ProxySettings.Equals(_dca.ProxySettings);

    protected override bool GatewaysAreDifferent()
        => !_thermal.GatewaySettings.Equals(_dca.GatewaySettings);
}
