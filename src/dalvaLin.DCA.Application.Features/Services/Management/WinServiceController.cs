using dalvaLin.DCA.Domain.Commons;
using dalvaLin.DCA.Domain.Features.Services;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.ServiceProcess;

namespace dalvaLin.DCA.Application.Features.Services.Management;

/// <summary>
/// Classe nossa que encapsula a ServiceController do Windows,
/// apontando algumas funções em um formato próprio.
/// </summary>
[DebuggerDisplay("DisplayName: {" + nameof(DisplayName) + "}, ServiceName: {" + nameof(ServiceName) + "}, Status: {" + nameof(Status) + "}")]
[ExcludeFromCodeCoverage(Justification = "A classe depende diretamente de APIs do Windows, inviabilizando testes (iria mascarar testes mockados).")]
public class WinServiceController : IServiceController
{
	/// <summary>
	/// Wraps the Windows controller so that reading a missing service gives fallback values instead
	/// of throwing.
	/// </summary>
	private readonly ServiceController _controller;
	private readonly string _fallbackServiceName;
	private readonly bool _exists;

	/// <summary>
	/// Flags a service controller that does not exist.
	/// </summary>
	public bool Exists
	{
		get
		{
			return _exists;
		}
	}
	public WinServiceController(ServiceController controller, string fallbackServiceName)
	{
		_controller = controller;
		_fallbackServiceName = fallbackServiceName;
		// Existence is checked once at construction; later removal or install of the service is
		// not reflected.
		_exists = CheckServiceExists();
	}

	private bool CheckServiceExists()
	{
		try
		{
			// Reading Status queries the service manager and throws when the service is not
			// installed.
			_ = _controller.Status;
			return true;
		}
		catch
		{
			return false;
		}
	}

	public string DisplayName
	{
		get
		{
			try
			{
				return _controller.DisplayName;
			}
			catch
			{
				return _fallbackServiceName;
			}
		}
	}

	public string ServiceName
	{
		get
		{
			try
			{
				return _controller.ServiceName;
			}
			catch
			{
				return _fallbackServiceName;
			}
		}
	}

	public ServiceStatus Status
	{
		get
		{
			try
			{
				// The cast assumes ServiceStatus uses the same numeric values as
				// ServiceControllerStatus.
				return (ServiceStatus)_controller.Status;
			}
			catch
			{
				// A missing or unreadable service reports Stopped, so callers cannot tell it apart
				// from a real stop by status alone.
				return ServiceStatus.Stopped;
			}
		}
	}

	public void Start()
	{
		_controller.Start();
	}

	public void Stop()
	{
		_controller.Stop();
	}

	public void Restart()
	{
		Stop();
		// The stop wait has no limit; the start wait allows only one second and throws a timeout if
		// the status is not reached.
		_controller.WaitForStatus(ServiceControllerStatus.Stopped);
		Start();
		WaitForStatus(ServiceStatus.Running, TimeSpan.FromMilliseconds(1000));
	}

	public void WaitForStatus(ServiceStatus desiredStatus, TimeSpan timeout)
	{
		_controller.WaitForStatus((ServiceControllerStatus)desiredStatus, timeout);
	}
}
