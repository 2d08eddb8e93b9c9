/*
 * Compares the software agent's settings with the central DCA settings field by field, and records
 * one Divergence per mismatch. Validate runs six checks in a fixed order: tenant, organization id,
 * API address, enabled flag, proxy, gateway. Each check is an override of a BaseValidator hook.
 * Each recorded entry carries the DCA value first and the agent's value second. Neither settings
 * object is changed.
 */
using System;
using Newtonsoft.Json;
using dalvaLin.DCA.Domain.Features.Services.Appsettings.Validation;

namespace dalvaLin.DCA.Domain.Features.Services.Appsettings.SoftwareMonitor.Validation;

public class SoftwareMonitorAppsettingsValidator : BaseValidator, IAppsettingsValidator
{
    private readonly SoftwareMonitorAppsettings _software;
    private readonly Appsettings _dca;

    public SoftwareMonitorAppsettingsValidator(SoftwareMonitorAppsettings software, Appsettings dca)
    {
        _software = software;
        _dca = dca;
    }

    /// <summary>
    /// With no mismatch the returned result is empty. The agent's BaseUrl is checked against the
    /// DCA ApiAddress and reported under Property.ApiAddress.
    /// </summary>
    public DivergenceResult Validate()
    {
        var divergences = new DivergenceResult();

        if (TenantsAreDifferent())
        {
            divergences.Add(Divergence.Of(Property.Tenant, _dca.TenantName, _software.AgentSettings.OrbixSettings.TenantName));
        }

        if (OrgIdsAreDifferent())
        {
            divergences.Add(Divergence.Of(Property.OrgId, _dca.AgentSdkSettings.OrganizationId, _software.AgentSettings.OrbixSettings.OrganizationId));
        }

        if (ApiAddressesAreDifferent())
        {
            divergences.Add(Divergence.Of(Property.ApiAddress, _dca.AgentSdkSettings.ApiAddress, _software.AgentSettings.OrbixSettings.BaseUrl));
        }

        if (EnabledTagsAreDifferent())
        {
            divergences.Add(Divergence.Of(Property.IsEnabled, _dca.ServiceSettings.DCAWorkstationSoftwareAgent.IsEnabled, _software.AgentSettings.ServiceSettings.ServiceEnabled.IsEnabled));
        }

        if (ProxiesAreDifferent())
        {
            divergences.Add(Divergence.Of(Property.Proxy, _dca.ProxySettings, _software.AgentSettings.ProxySettings));
        }

        if (GatewaysAreDifferent())
        {
            divergences.Add(Divergence.Of(Property.Gateway, _dca.GatewaySettings, _software.AgentSettings.GatewaySettings));
        }

        return divergences;
    }

    /// <summary>
    /// Case is ignored under invariant culture rules, so "Acme" and "ACME" count as the same
    /// tenant. The agent-side string is the receiver and must be non-null; a null DCA value simply
    /// makes the strings unequal.
    /// </summary>
    protected override bool TenantsAreDifferent()
        => !_software.AgentSettings.OrbixSettings.TenantName.Equals(_dca.TenantName, StringComparison.InvariantCultureIgnoreCase);

    protected override bool OrgIdsAreDifferent()
        => !_software.AgentSettings.OrbixSettings.OrganizationId.Equals(_dca.AgentSdkSettings.OrganizationId, StringComparison.InvariantCultureIgnoreCase);

    protected override bool ApiAddressesAreDifferent()
        => !_software.AgentSettings.OrbixSettings.BaseUrl.Equals(_dca.AgentSdkSettings.ApiAddress, StringComparison.InvariantCultureIgnoreCase);

    /// <summary>
    /// The enabled flags are compared exactly, with no case or culture handling involved.
    /// </summary>
    protected override bool EnabledTagsAreDifferent()
        => !_software.AgentSettings.ServiceSettings.ServiceEnabled.IsEnabled.Equals(_dca.ServiceSettings.DCAWorkstationSoftwareAgent.IsEnabled);

    /// <summary>
    /// Proxy and gateway rely on the Equals of their own types, so what counts as a difference
    /// depends on how those types define equality.
    /// </summary>
    protected override bool ProxiesAreDifferent()
        => !_software.AgentSettings.ProxySettings.Equals(_dca.ProxySettings);

    protected override bool GatewaysAreDifferent()
        => !_software.AgentSettings.GatewaySettings.Equals(_dca.GatewaySettings);
}
