/*
 * Checks a QueuesMonitorAppsettings object against the main DCA Appsettings and reports each
 * differing value. Validate calls the six BaseValidator overrides in a fixed order. For each that
 * returns true, it adds a Divergence with the property tag, the DCA value and the queues monitor
 * value, in that order.
 */
using dalvaLin.DCA.Domain.Features.Services.Appsettings.Validation;

namespace dalvaLin.DCA.Domain.Features.Services.Appsettings.QueuesMonitor.Validation;

public class QueuesMonitorAppsettingsValidator : BaseValidator, IAppsettingsValidator
{
    private readonly QueuesMonitorAppsettings _queuesMonitor;
    private readonly Appsettings _dca;

    /// <summary>
    /// Holds references only, so later changes to either object show up in the next Validate call.
    /// </summary>
    public QueuesMonitorAppsettingsValidator(QueuesMonitorAppsettings queuesMonitor, Appsettings dca)
    {
        _queuesMonitor = queuesMonitor;
        _dca = dca;
    }

    public DivergenceResult Validate()
    {
        var result = new DivergenceResult();

        if (TenantsAreDifferent())
            result.Add(Divergence.Of(Property.Tenant, _dca.TenantName, _queuesMonitor.Orbix.TenantName));

        if (OrgIdsAreDifferent())
            result.Add(Divergence.Of(Property.OrgId, _dca.AgentSdkSettings.OrganizationId, _queuesMonitor.Orbix.OrganizationID));

        if (ApiAddressesAreDifferent())
            result.Add(Divergence.Of(Property.ApiAddress, _dca.AgentSdkSettings.ApiAddress, _queuesMonitor.Orbix.AgentSDKAddress));

        // Reads the DCAQueuesMonitor entry, the same entry PatchFrom copies; the other services'
        // flags do not affect this result.
        if (EnabledTagsAreDifferent())
            result.Add(Divergence.Of(Property.IsEnabled, _dca.ServiceSettings.DCAQueuesMonitor.IsEnabled, _queuesMonitor.ServiceEnabled.IsEnabled));

        if (ProxiesAreDifferent())
            result.Add(Divergence.Of(Property.Proxy, _dca.ProxySettings, _queuesMonitor.ProxySettings));

        if (GatewaysAreDifferent())
            result.Add(Divergence.Of(Property.Gateway, _dca.GatewaySettings, _queuesMonitor.GatewaySettings));

        return result;
    }

    /// <summary>
    /// String values match regardless of case under the invariant culture, e.g. tenant-a equals
    /// TENANT-A. The queues monitor value must be non-null because Equals is called on it.
    /// </summary>
    protected override bool TenantsAreDifferent() => !_queuesMonitor.Orbix.TenantName.Equals(_dca.TenantName, StringComparison.InvariantCultureIgnoreCase);
    protected override bool OrgIdsAreDifferent() => !_queuesMonitor.Orbix.OrganizationID.Equals(_dca.AgentSdkSettings.OrganizationId, StringComparison.InvariantCultureIgnoreCase);
    protected override bool ApiAddressesAreDifferent() => !_queuesMonitor.Orbix.AgentSDKAddress.Equals(_dca.AgentSdkSettings.ApiAddress, StringComparison.InvariantCultureIgnoreCase);
    protected override bool EnabledTagsAreDifferent() => !_queuesMonitor.ServiceEnabled.IsEnabled.Equals(_dca.ServiceSettings.DCAQueuesMonitor.IsEnabled);
    protected override bool ProxiesAreDifferent() => !_queuesMonitor.ProxySettings.Equals(_dca.ProxySettings);
    protected override bool GatewaysAreDifferent() => !_queuesMonitor.GatewaySettings.Equals(_dca.GatewaySettings);
}
