/*
 * Compares a PrintQueueAppsettings object against the main DCA Appsettings and collects each
 * mismatch into a DivergenceResult. Validate runs six checks in a fixed order: tenant,
 * organization id, API address, enabled flag, proxy and gateway. For each check that differs, it
 * adds a Divergence holding the property tag, with the DCA value first and the print queue value
 * second. The six overrides of BaseValidator supply the tests.
 */
using dalvaLin.DCA.Domain.Features.Services.Appsettings.Validation;

namespace dalvaLin.DCA.Domain.Features.Services.Appsettings.PrintQueue.Validation;

public class PrintQueueAppsettingsValidator : BaseValidator, IAppsettingsValidator
{
    private readonly PrintQueueAppsettings _printQueue;
    private readonly Appsettings _dca;

    /// <summary>
    /// Keeps references to both objects, so Validate reads their values at the time it runs, not at
    /// construction.
    /// </summary>
    public PrintQueueAppsettingsValidator(PrintQueueAppsettings printQueue, Appsettings dca)
    {
        _printQueue = printQueue;
        _dca = dca;
    }

    public DivergenceResult Validate()
    {
        // Starts empty; with no differences it is returned as is.
        var result = new DivergenceResult();

        if (TenantsAreDifferent())
            result.Add(Divergence.Of(Property.Tenant, _dca.TenantName, _printQueue.AgentSettings.OrbixSettings.TenantName));

        if (OrgIdsAreDifferent())
            result.Add(Divergence.Of(Property.OrgId, _dca.AgentSdkSettings.OrganizationId, _printQueue.AgentSettings.OrbixSettings.OrganizationId));

        if (ApiAddressesAreDifferent())
            result.Add(Divergence.Of(Property.ApiAddress, _dca.AgentSdkSettings.ApiAddress, _printQueue.AgentSettings.OrbixSettings.BaseUrl));

        if (EnabledTagsAreDifferent())
            result.Add(Divergence.Of(Property.IsEnabled, _dca.ServiceSettings.DCAPrintQueue.IsEnabled, _printQueue.AgentSettings.ServiceSettings.ServiceEnabled.IsEnabled));

        if (ProxiesAreDifferent())
            result.Add(Divergence.Of(Property.Proxy, _dca.ProxySettings, _printQueue.AgentSettings.ProxySettings));

        if (GatewaysAreDifferent())
            result.Add(Divergence.Of(Property.Gateway, _dca.GatewaySettings, _printQueue.AgentSettings.GatewaySettings));

        return result;
    }

    /// <summary>
    /// String checks ignore case under the invariant culture, so tenant-a and TENANT-A count as
    /// equal and add nothing. Each call runs Equals on the print queue value, so that string must
    /// not be null.
    /// </summary>
    protected override bool TenantsAreDifferent() => !_printQueue.AgentSettings.OrbixSettings.TenantName.Equals(_dca.TenantName, StringComparison.InvariantCultureIgnoreCase);
    protected override bool OrgIdsAreDifferent() => !_printQueue.AgentSettings.OrbixSettings.OrganizationId.Equals(_dca.AgentSdkSettings.OrganizationId, StringComparison.InvariantCultureIgnoreCase);
    protected override bool ApiAddressesAreDifferent() => !_printQueue.AgentSettings.OrbixSettings.BaseUrl.Equals(_dca.AgentSdkSettings.ApiAddress, StringComparison.InvariantCultureIgnoreCase);
    /// <summary>
    /// The enabled flag and the proxy and gateway objects are compared with their own Equals, with
    /// no case folding.
    /// </summary>
    protected override bool EnabledTagsAreDifferent() => !_printQueue.AgentSettings.ServiceSettings.ServiceEnabled.IsEnabled.Equals(_dca.ServiceSettings.DCAPrintQueue.IsEnabled);
    protected override bool ProxiesAreDifferent() => !_printQueue.AgentSettings.ProxySettings.Equals(_dca.ProxySettings);
    protected override bool GatewaysAreDifferent() => !_printQueue.AgentSettings.GatewaySettings.Equals(_dca.GatewaySettings);
}
