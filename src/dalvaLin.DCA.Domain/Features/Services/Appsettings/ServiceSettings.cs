/*
 * Holds the list of monitored service names and one enable flag per service. Each flag sits in its
 * own class, so the serialized shape nests an IsEnabled value under every service key. All members
 * are initialized, so a new instance has an empty list and every service disabled.
 */
using System.Diagnostics;

namespace dalvaLin.DCA.Domain.Features.Services.Appsettings;

[DebuggerDisplay("MonitoredServices: {MonitoredServices}, DCAPrinter: {DCAPrinter}, DCAWorkstation: {DCAWorkstation}, DCAWorkstationUSB: {DCAWorkstationUSB}, DCAPrintQueue: {DCAPrintQueue}, DCAThermalMonitorUSB: {DCAThermalMonitorUSB}, DCAThermalMonitor: {DCAThermalMonitor}, DCASupplyWatch: {DCASupplyWatch}, DCAQueuesMonitor: {DCAQueuesMonitor}, DCAWorkstationSoftwareAgent: {DCAWorkstationSoftwareAgent}")]
public class ServiceSettings
{
	/// <summary>
	/// Appsettings.PatchServiceRules replaces this list wholesale rather than appending to it.
	/// </summary>
	public List<string> MonitoredServices { get; set; } = [];
	public DcaPrinter DCAPrinter { get; set; } = new();
	public DcaWorkstation DCAWorkstation { get; set; } = new();
	/// <summary>
	/// Appsettings.PatchServiceRules fills this flag from the PrinterUSB rule, not from a
	/// workstation-named rule.
	/// </summary>
	public DcaWorkstationUsb DCAWorkstationUSB { get; set; } = new();
	public DcaPrintQueue DCAPrintQueue { get; set; } = new();
	public DcaThermalMonitorUsb DCAThermalMonitorUSB { get; set; } = new();
	public DcaThermalMonitor DCAThermalMonitor { get; set; } = new();
	public DcaSupplyWatch DCASupplyWatch { get; set; } = new();
	/// <summary>
	/// Appsettings.PatchServiceRules always sets this flag to false.
	/// </summary>
	public DcaQueuesMonitor DCAQueuesMonitor { get; set; } = new();
	public DcaWorkstationSoftwareAgent DCAWorkstationSoftwareAgent { get; set; } = new();
}

[DebuggerDisplay("IsEnabled: {IsEnabled}")]
public class DcaPrinter
{
	public bool IsEnabled { get; set; }
}

[DebuggerDisplay("IsEnabled: {IsEnabled}")]
public class DcaWorkstation
{
	public bool IsEnabled { get; set; }
}

[DebuggerDisplay("IsEnabled: {IsEnabled}")]
public class DcaWorkstationUsb
{
	public bool IsEnabled { get; set; }
}

[DebuggerDisplay("IsEnabled: {IsEnabled}")]
public class DcaPrintQueue
{
	public bool IsEnabled { get; set; }
}

[DebuggerDisplay("IsEnabled: {IsEnabled}")]
public class DcaThermalMonitorUsb
{
	public bool IsEnabled { get; set; }
}

[DebuggerDisplay("IsEnabled: {IsEnabled}")]
public class DcaThermalMonitor
{
	public bool IsEnabled { get; set; }
}

[DebuggerDisplay("IsEnabled: {IsEnabled}")]
public class DcaSupplyWatch
{
	public bool IsEnabled { get; set; }
}

[DebuggerDisplay("IsEnabled: {IsEnabled}")]
public class DcaQueuesMonitor
{
	public bool IsEnabled { get; set; }
}

[DebuggerDisplay("IsEnabled: {IsEnabled}")]
public class DcaWorkstationSoftwareAgent
{
	public bool IsEnabled { get; set; }
}
