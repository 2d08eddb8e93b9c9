/*
 * Wraps a service controller together with the service's settings handler. It also holds an
 * existence flag set from outside and an in-memory restart flag that SetRestartPending raises and
 * Restarted clears.
 */
using System.Diagnostics;
using dalvaLin.DCA.Domain.Commons;

namespace dalvaLin.DCA.Domain.Features.Services;

[DebuggerDisplay("Name: {ServiceController.DisplayName}, Status: {ServiceController.Status}, IsEnableOnOrbix: {IsEnableOnOrbix}, Needs restart: {_needsRestart}")]
public class Service : IService
{
	private bool _needsRestart;
	public bool IsEnableOnOrbix { get; set; }
	public bool Exists { get; set; }
	public IDcaService DcaService { get; set; }
	public IServiceController ServiceController { get; set; }

	public Service(IDcaService dcaService, IServiceController serviceController)
	{
		DcaService = dcaService;
		ServiceController = serviceController;
		_needsRestart = false;
	}

	/// <summary>
	/// Returns the stored flag; nothing here queries the system.
	/// </summary>
	public bool ServiceExists()
		=> Exists;

	public bool NeedsRestart()
		=> _needsRestart;

	public void SetRestartPending()
		=> _needsRestart = true;

	public void Restarted()
		=> _needsRestart = false;

	public bool IsRunning()
	{
		var status = ServiceController.Status;
		// Transitions that are heading towards running also count as running.
		return status == ServiceStatus.Running ||
		       status == ServiceStatus.StartPending ||
		       status == ServiceStatus.ContinuePending;
	}

	public bool IsStopped()
	{
		var status = ServiceController.Status;
		// A pause in progress counts as stopped, while a fully paused service is neither running
		// nor stopped.
		return status == ServiceStatus.Stopped ||
		       status == ServiceStatus.StopPending ||
		       status == ServiceStatus.PausePending;
	}

	public string GetServiceName()
		=> ServiceController.ServiceName;
}
