/*
 * Models the agent's settings document: a root with tenant, work folder, intervals and nested
 * proxy, gateway, service, SDK and logging sections, all created up front so none start null.
 * Remote configuration and service rules are patched into it in place. GetServiceRule reads back
 * the flags that PatchServiceRules wrote, and ToOrbixSettings projects the identity fields into a
 * validated OrbixSettings. DownloadIntervalPolicy keeps the download interval in a supported
 * range.
 */
using System.Diagnostics;
using System.Text.Json;
using System.Text.Json.Serialization;
using Newtonsoft.Json;
using dalvaLin.DCA.Domain.Extensions;
using dalvaLin.DCA.Domain.Features.Proxy;
using dalvaLin.DCA.Domain.Features.RemoteSettings;
using dalvaLin.DCA.Domain.Settings;
using dalvaLin.DCA.Domain.Features.Services.Appsettings.Commons;

namespace dalvaLin.DCA.Domain.Features.Services.Appsettings;

[DebuggerDisplay("Version: {Version}, TenantName: {TenantName}, WorkFolder: {WorkFolder}, ProxySettings: {ProxySettings}, GatewaySettings: {GatewaySettings}, ServiceSettings: {ServiceSettings}, AgentSdkSettings: {AgentSdkSettings}, Serilog: {Serilog}")]
public class Appsettings : IAppsettings
{
	public int IntervalExecuteMonitoration { get; set; }
	/// <summary>
	/// Starts at the policy default of four hours until a remote value is patched in.
	/// </summary>
	public TimeSpan DownloadInterval { get; set; } = DownloadIntervalPolicy.Default;
	public string Version { get; set; } = string.Empty;
	public string WorkFolder { get; set; } = string.Empty;
	public string TenantName { get; set; } = string.Empty;
	public ProxySettings ProxySettings { get; set; }
	public GatewaySettings GatewaySettings { get; set; }
	public ServiceSettings ServiceSettings { get; set; }
	public AgentSdkSettingsSection AgentSdkSettings { get; set; }
	public Serilog Serilog { get; set; }

	public Appsettings()
	{
		GatewaySettings = new GatewaySettings();
		ProxySettings = new ProxySettings();
		ServiceSettings = new ServiceSettings();
		AgentSdkSettings = new AgentSdkSettingsSection();
		Serilog = new Serilog();
	}

	public int GetServiceMonitorationInterval() => IntervalExecuteMonitoration;

	/// <summary>
	/// Zero and negative values count as invalid, which includes the int default of 0 when nothing
	/// was configured.
	/// </summary>
	public bool HasValidIMonitorationInterval() => IntervalExecuteMonitoration > 0;

	public void PatchRemoteConfig(OrbixRemoteSettings remoteConfig)
	{
		// Only the SDK address is taken from the remote settings. The reading URL is reset to
		// empty. The interval is normalized, so a remote value outside five minutes to about 49.7
		// days becomes four hours rather than the nearest bound.
		AgentSdkSettings.ApiAddress = remoteConfig.DcaAndCloudConnectorUrl.GetLeftPartOfUrl();
		AgentSdkSettings.SendReadingUrl = string.Empty;
		DownloadInterval = DownloadIntervalPolicy.Normalize(remoteConfig.DownloadInterval);
	}

	public void PatchServiceRules(ServiceRules serviceRules)
	{
		// Replaces the monitored list and every flag from the rules. The queues monitor is forced
		// off whatever the rules say.
		ServiceSettings.MonitoredServices = serviceRules.GetAllManageableServiceNames();
		ServiceSettings.DCAPrinter.IsEnabled = serviceRules.GetRuleToActivate(ServiceNames.Printer);
		ServiceSettings.DCAPrintQueue.IsEnabled = serviceRules.GetRuleToActivate(ServiceNames.PrintQueue);
		ServiceSettings.DCAQueuesMonitor.IsEnabled = false;
		ServiceSettings.DCASupplyWatch.IsEnabled = serviceRules.GetRuleToActivate(ServiceNames.SupplyWatch);
		ServiceSettings.DCAThermalMonitor.IsEnabled = serviceRules.GetRuleToActivate(ServiceNames.Thermal);
		ServiceSettings.DCAThermalMonitorUSB.IsEnabled = serviceRules.GetRuleToActivate(ServiceNames.ThermalUSB);
		ServiceSettings.DCAWorkstation.IsEnabled = serviceRules.GetRuleToActivate(ServiceNames.Computer);
		ServiceSettings.DCAWorkstationUSB.IsEnabled = serviceRules.GetRuleToActivate(ServiceNames.PrinterUSB);
		ServiceSettings.DCAWorkstationSoftwareAgent.IsEnabled = serviceRules.GetRuleToActivate(ServiceNames.Software);
	}

	public bool GetServiceRule(string serviceName)
	{
		// Maps a service name to the flag PatchServiceRules set; any unlisted name, null included,
		// yields false.
		return serviceName switch
		{
			ServiceNames.Printer => ServiceSettings.DCAPrinter.IsEnabled,
			ServiceNames.PrintQueue => ServiceSettings.DCAPrintQueue.IsEnabled,
			ServiceNames.QueuesMonitor => ServiceSettings.DCAQueuesMonitor.IsEnabled,
			ServiceNames.SupplyWatch => ServiceSettings.DCASupplyWatch.IsEnabled,
			ServiceNames.Thermal => ServiceSettings.DCAThermalMonitor.IsEnabled,
			ServiceNames.ThermalUSB => ServiceSettings.DCAThermalMonitorUSB.IsEnabled,
			ServiceNames.Computer => ServiceSettings.DCAWorkstation.IsEnabled,
			ServiceNames.PrinterUSB => ServiceSettings.DCAWorkstationUSB.IsEnabled,
			ServiceNames.Software => ServiceSettings.DCAWorkstationSoftwareAgent.IsEnabled,
			_ => false
		};
	}

	/// <summary>
	/// The OrbixSettings constructor throws ArgumentException when tenant, organization id, API
	/// address or work folder is blank. A freshly constructed instance, whose strings are empty,
	/// therefore throws here.
	/// </summary>
	public OrbixSettings ToOrbixSettings()
		=> new(TenantName, AgentSdkSettings.OrganizationId, AgentSdkSettings.ApiAddress, WorkFolder, ProxySettings,
			GatewaySettings);
}

public static class DownloadIntervalPolicy
{
	public static readonly TimeSpan Default = TimeSpan.FromHours(4);
	public static readonly TimeSpan MissingRemoteFallback = TimeSpan.FromHours(1);
	public static readonly TimeSpan Minimum = TimeSpan.FromMinutes(5);
	/// <summary>
	/// uint.MaxValue - 1 milliseconds is 4,294,967,294 ms, roughly 49.7 days.
	/// </summary>
	public static readonly TimeSpan Maximum = TimeSpan.FromMilliseconds(uint.MaxValue - 1);

	public static bool IsSupported(TimeSpan interval)
		=> interval >= Minimum && interval <= Maximum;

	/// <summary>
	/// Out-of-range values are replaced, not clamped: 2 minutes becomes 4 hours, while 30 minutes
	/// stays 30 minutes.
	/// </summary>
	public static TimeSpan Normalize(TimeSpan interval)
		=> IsSupported(interval) ? interval : Default;
}
