/*
 * Compares PrinterUsbAppsettings with the main DCA Appsettings and gathers the differences.
 * Validate runs the six BaseValidator checks in order: tenant, organization id, API address,
 * enabled flag, proxy and gateway. It calls Add once for each failed check, so at most six times.
 * Each Divergence holds the DCA value before the USB service's value.
 */
using dalvaLin.DCA.Domain.Features.Services.Appsettings.Validation;

namespace dalvaLin.DCA.Domain.Features.Services.Appsettings.PrinterUsb.Validation;

public class PrinterUsbAppsettingsValidator : BaseValidator, IAppsettingsValidator
{
    private readonly PrinterUsbAppsettings _printerUsb;
    private readonly Appsettings _dca;

    public PrinterUsbAppsettingsValidator(PrinterUsbAppsettings printerUsb, Appsettings dca)
    {
        _printerUsb = printerUsb;
        _dca = dca;
    }

    public DivergenceResult Validate()
    {
        var result = new DivergenceResult();

        if (TenantsAreDifferent())
            result.Add(Divergence.Of(Property.Tenant, _dca.TenantName, _printerUsb.Orbix.TenantName));

        if (OrgIdsAreDifferent())
            result.Add(Divergence.Of(Property.OrgId, _dca.AgentSdkSettings.OrganizationId, _printerUsb.Orbix.OrganizationID));

        if (ApiAddressesAreDifferent())
            result.Add(Divergence.Of(Property.ApiAddress, _dca.AgentSdkSettings.ApiAddress, _printerUsb.Orbix.AgentSDKAddress));

        // Uses the DCAWorkstationUSB entry of the DCA service settings, the same entry PatchFrom
        // copies into ServiceEnabled.
        if (EnabledTagsAreDifferent())
            result.Add(Divergence.Of(Property.IsEnabled, _dca.ServiceSettings.DCAWorkstationUSB.IsEnabled, _printerUsb.ServiceEnabled.IsEnabled));

        if (ProxiesAreDifferent())
            result.Add(Divergence.Of(Property.Proxy, _dca.ProxySettings, _printerUsb.ProxySettings));

        if (GatewaysAreDifferent())
            result.Add(Divergence.Of(Property.Gateway, _dca.GatewaySettings, _printerUsb.GatewaySettings));

        return result;
    }

    /// <summary>
    /// The comparison is case-insensitive under the invariant culture, so an organization id that
    /// differs from the DCA one only in letter case, e.g. abc-1 against ABC-1, passes. The USB
    /// value is the Equals receiver and must be non-null.
    /// </summary>
    protected override bool TenantsAreDifferent() => !_printerUsb.Orbix.TenantName.Equals(_dca.TenantName, StringComparison.InvariantCultureIgnoreCase);
    protected override bool OrgIdsAreDifferent() => !_printerUsb.Orbix.OrganizationID.Equals(_dca.AgentSdkSettings.OrganizationId, StringComparison.InvariantCultureIgnoreCase);
    protected override bool ApiAddressesAreDifferent() => !_printerUsb.Orbix.AgentSDKAddress.Equals(_dca.AgentSdkSettings.ApiAddress, StringComparison.InvariantCultureIgnoreCase);
    protected override bool EnabledTagsAreDifferent() => !_printerUsb.ServiceEnabled.IsEnabled.Equals(_dca.ServiceSettings.DCAWorkstationUSB.IsEnabled);
    protected override bool ProxiesAreDifferent() => !_printerUsb.ProxySettings.Equals(_dca.ProxySettings);
    protected override bool GatewaysAreDifferent() => !_printerUsb.GatewaySettings.Equals(_dca.GatewaySettings);
}
