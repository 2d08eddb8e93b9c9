/*
 * Models the appsettings document of the USB printer service and ties it to the main DCA settings.
 * DivergesFrom delegates to PrinterUsbAppsettingsValidator. PatchFrom copies into this object
 * exactly the values that validator compares: tenant, organization id, API address, proxy, gateway
 * and the DCAWorkstationUSB enabled flag. The other sections, such as monitoring, database and
 * Printers, are neither patched nor compared.
 */
using System.Diagnostics;
using dalvaLin.DCA.Domain.Features.Proxy;
using dalvaLin.DCA.Domain.Features.Services.Appsettings.Commons;
using dalvaLin.DCA.Domain.Features.Services.Appsettings.PrinterUsb.Validation;
using dalvaLin.DCA.Domain.Features.Services.Appsettings.Validation;

namespace dalvaLin.DCA.Domain.Features.Services.Appsettings.PrinterUsb;

[DebuggerDisplay($"{nameof(Orbix)}: {{{nameof(Orbix)}}}, {nameof(MonitoringSettings)}: {{{nameof(MonitoringSettings)}}}, {nameof(Agent)}: {{{nameof(Agent)}}}, {nameof(ServiceEnabled)}: {{{nameof(ServiceEnabled)}}}, {nameof(ProxySettings)}: {{{nameof(ProxySettings)}}}, {nameof(GatewaySettings)}: {{{nameof(GatewaySettings)}}}, {nameof(Logging)}: {{{nameof(Logging)}}}, {nameof(DbSettings)}: {{{nameof(DbSettings)}}}, {nameof(Printers)}: {{{nameof(Printers)}}}")]
public class PrinterUsbAppsettings : IDcaAppsettings
{
    public UsbOrbixSettings Orbix { get; set; }
    public PrinterUsbMonitoringSettings MonitoringSettings { get; set; }
    public Agent Agent { get; set; }
    public ServiceEnabled ServiceEnabled { get; set; }
    public ProxySettings ProxySettings { get; set; }
    public GatewaySettings GatewaySettings { get; set; }
    public DefaultLogging Logging { get; set; }
    public DbSettings DbSettings { get; set; }
    public Printers Printers { get; set; }

    /// <summary>
    /// Fills every section so PatchFrom can write into Orbix and ServiceEnabled without null
    /// checks.
    /// </summary>
    public PrinterUsbAppsettings()
    {
        Orbix = new UsbOrbixSettings();
        MonitoringSettings = new();
        Agent = new Agent();
        ServiceEnabled = new ServiceEnabled();
        ProxySettings = new ProxySettings();
        GatewaySettings = new GatewaySettings();
        Logging = new DefaultLogging();
        DbSettings = new DbSettings();
        Printers = new Printers();
    }

    public DivergenceResult DivergesFrom(Appsettings appsettings)
    {
        var validator = new PrinterUsbAppsettingsValidator(this, appsettings);

        return validator.Validate();
    }

    /// <summary>
    /// The Orbix fields are spelled OrganizationID and AgentSDKAddress, and they receive the DCA
    /// OrganizationId and ApiAddress; proxy and gateway are replaced whole with the DCA objects.
    /// </summary>
    public void PatchFrom(Appsettings appsettings)
    {
        Orbix.TenantName = appsettings.TenantName;
        Orbix.OrganizationID = appsettings.AgentSdkSettings.OrganizationId;
        Orbix.AgentSDKAddress = appsettings.AgentSdkSettings.ApiAddress;
        ProxySettings = appsettings.ProxySettings;
        GatewaySettings = appsettings.GatewaySettings;
        ServiceEnabled.IsEnabled = appsettings.ServiceSettings.DCAWorkstationUSB.IsEnabled;
    }

    /// <summary>
    /// Returns what SerializeString yields when called through the IDcaAppsettings type.
    /// </summary>
    public override string ToString() => ((IDcaAppsettings)this).SerializeString();
}

[DebuggerDisplay($"{nameof(EnableCounterSupplyMonitoring)}: {{{nameof(EnableCounterSupplyMonitoring)}}}")]
public class PrinterUsbMonitoringSettings
{
    public bool EnableCounterSupplyMonitoring { get; set; }
}

[DebuggerDisplay($"{nameof(PauseHistoryDays)}: {{{nameof(PauseHistoryDays)}}}")]
public class Printers
{
    public int PauseHistoryDays { get; set; }
}
