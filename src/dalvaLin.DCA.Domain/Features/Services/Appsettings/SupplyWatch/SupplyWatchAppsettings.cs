/*
 * Models the SupplyWatch service's settings, and keeps its tenant, organization id, API address,
 * enabled flag, proxy and gateway aligned with the central DCA settings. DivergesFrom delegates
 * the comparison to SupplyWatchAppsettingsValidator. PatchFrom writes exactly the fields that
 * validator compares, taking the enabled flag from the DCASupplyWatch entry.
 */
using System.Diagnostics;

using dalvaLin.DCA.Domain.Features.Proxy;
using dalvaLin.DCA.Domain.Features.Services.Appsettings.Commons;
using dalvaLin.DCA.Domain.Features.Services.Appsettings.SupplyWatch.Validation;
using dalvaLin.DCA.Domain.Features.Services.Appsettings.Validation;

namespace dalvaLin.DCA.Domain.Features.Services.Appsettings.SupplyWatch;

[DebuggerDisplay("Orbix: {Orbix}, " +
    "Agent: {Agent}, " +
    "ServiceEnabled: {ServiceEnabled}, " +
    "ProxySettings: {ProxySettings}, " +
    "GatewaySettings: {GatewaySettings}, " +
    "Logging: {Logging}")]
public class SupplyWatchAppsettings : IDcaAppsettings
{
    public SupplyWatchOrbixSettings Orbix { get; set; }

    public Agent Agent { get; set; }

    public ServiceEnabled ServiceEnabled { get; set; }

    public ProxySettings ProxySettings { get; set; }

    public GatewaySettings GatewaySettings { get; set; }

    public DefaultLogging Logging { get; set; }

    /// <summary>
    /// All six children are created up front, because PatchFrom writes into Orbix and
    /// ServiceEnabled and would fail if either were null.
    /// </summary>
    public SupplyWatchAppsettings()
    {
        Orbix = new SupplyWatchOrbixSettings();
        Agent = new Agent();
        ServiceEnabled = new ServiceEnabled();
        ProxySettings = new ProxySettings();
        GatewaySettings = new GatewaySettings();
        Logging = new DefaultLogging();
    }

    public DivergenceResult DivergesFrom(Appsettings appsettings)
    {
        var validator = new SupplyWatchAppsettingsValidator(this, appsettings);

        return validator.Validate();
    }

    /// <summary>
    /// ApiAddress lands in AgentSDKAddress and OrganizationId in OrganizationID. Agent and Logging
    /// are left as they are.
    /// </summary>
    public void PatchFrom(Appsettings appsettings)
    {
        Orbix.TenantName = appsettings.TenantName;
        Orbix.AgentSDKAddress = appsettings.AgentSdkSettings.ApiAddress;
        Orbix.OrganizationID = appsettings.AgentSdkSettings.OrganizationId;
        ProxySettings = appsettings.ProxySettings;
        GatewaySettings = appsettings.GatewaySettings;
        ServiceEnabled.IsEnabled = appsettings.ServiceSettings.DCASupplyWatch.IsEnabled;
    }

    public override string ToString() => ((IDcaAppsettings)this).SerializeString();
}
