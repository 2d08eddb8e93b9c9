/*
 * Represents the USB thermal monitor's settings file. PatchFrom copies tenant, organization id,
 * SDK address, proxy, gateway and the ThermalUSB enable flag from the shared Appsettings; the
 * monitoring, agent and logging sections are left untouched. DivergesFrom passes both objects to a
 * dedicated validator to report what differs.
 */
using System.Diagnostics;
using dalvaLin.DCA.Domain.Features.Proxy;
using dalvaLin.DCA.Domain.Features.Services.Appsettings.Commons;
using dalvaLin.DCA.Domain.Features.Services.Appsettings.ThermalMonitorUsb.Validation;
using dalvaLin.DCA.Domain.Features.Services.Appsettings.Validation;

namespace dalvaLin.DCA.Domain.Features.Services.Appsettings.ThermalMonitorUsb;

[DebuggerDisplay("Orbix: {Orbix}, MonitoringSettings: {MonitoringSettings}, Agent: {Agent}, ServiceEnabled: {ServiceEnabled}, ProxySettings: {ProxySettings}, GatewaySettings: {GatewaySettings}, Logging: {Logging}")]
public class ThermalMonitorUsbAppsettings : IDcaAppsettings
{
	public UsbOrbixSettings Orbix { get; set; }
	public ThermalMonitorUsbMonitoringSettings MonitoringSettings { get; set; }
	public Agent Agent { get; set; }
	public ServiceEnabled ServiceEnabled { get; set; }
	public ProxySettings ProxySettings { get; set; }
	public GatewaySettings GatewaySettings { get; set; }
	public DefaultLogging Logging { get; set; }

	public ThermalMonitorUsbAppsettings()
	{
		Orbix = new UsbOrbixSettings();
		MonitoringSettings = new ThermalMonitorUsbMonitoringSettings();
		Agent = new Agent();
		ServiceEnabled = new ServiceEnabled();
		ProxySettings = new ProxySettings();
		GatewaySettings = new GatewaySettings();
		Logging = new DefaultLogging();
	}

	public DivergenceResult DivergesFrom(Appsettings appsettings)
	{
		// A new validator is built on each call, so the result reflects the current state of both
		// objects.
		var validator = new ThermalMonitorUsbAppsettingsValidator(this, appsettings);
		return validator.Validate();
	}

	public void PatchFrom(Appsettings appsettings)
	{
		Orbix.TenantName = appsettings.TenantName;
		Orbix.OrganizationID = appsettings.AgentSdkSettings.OrganizationId;
		Orbix.AgentSDKAddress = appsettings.AgentSdkSettings.ApiAddress;
		// The proxy and gateway sections are assigned whole from the source rather than field by
		// field.
		ProxySettings = appsettings.ProxySettings;
		GatewaySettings = appsettings.GatewaySettings;
		ServiceEnabled.IsEnabled = appsettings.ServiceSettings.DCAThermalMonitorUSB.IsEnabled;
	}

	public override string ToString()
		=> ((IDcaAppsettings)this).SerializeString();
}
