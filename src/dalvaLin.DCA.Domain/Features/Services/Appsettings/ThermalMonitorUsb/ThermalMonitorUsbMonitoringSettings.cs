/*
 * Holds two switches for the USB thermal monitor, one for counter and supply monitoring and one
 * for alerts; both default to false.
 */
using System.Diagnostics;

namespace dalvaLin.DCA.Domain.Features.Services.Appsettings.ThermalMonitorUsb;

[DebuggerDisplay("EnableCounterSupplyMonitoring: {EnableCounterSupplyMonitoring}, EnableAlertsMonitoring: {EnableAlertsMonitoring}")]
public class ThermalMonitorUsbMonitoringSettings
{
	public bool EnableCounterSupplyMonitoring { get; set; }
	public bool EnableAlertsMonitoring { get; set; }
}
