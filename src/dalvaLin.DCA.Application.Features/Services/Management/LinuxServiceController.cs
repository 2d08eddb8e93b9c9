/*
 * Controls one systemd unit by running /usr/bin/systemctl as a child process and reading its exit
 * code and standard output. Every call goes through the _runSystemctl delegate, so Status, Exists
 * and WaitForStatus query systemctl again each time and keep no cached state. Start and Stop log
 * exceptions instead of throwing, and the queries answer false when a call fails. The static
 * Validate method decides which service names are supported.
 */
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using dalvaLin.DCA.Domain.Commons;
using dalvaLin.DCA.Domain.Exceptions;
using dalvaLin.DCA.Domain.Features.Services;
using dalvaLin.DCA.Infra.Logging;
using dalvaLin.DCA.Domain.Features.Services.Appsettings.Commons;

namespace dalvaLin.DCA.Application.Features.Services.Management;

[ExcludeFromCodeCoverage(Justification = "A classe depende diretamente de do Linux, inviabilizando testes (iria mascarar testes mockados).")]
public class LinuxServiceController : IServiceController
{
    private readonly string _serviceName;
    private readonly ILog _log;
    /// <summary>
    /// Takes the systemctl argument string and returns its exit code with the captured standard
    /// output.
    /// </summary>
    private readonly Func<string, (int ExitCode, string Output)> _runSystemctl;

    public LinuxServiceController(string serviceName, ILog log)
        : this(serviceName, log, RunSystemctl)
    {

    }

    /// <summary>
    /// Lets a caller supply any function of the same shape in place of the process launch;
    /// serviceName is stored unchecked and is interpolated into every argument string.
    /// </summary>
    internal LinuxServiceController(string serviceName, ILog log, Func<string, (int ExitCode, string Output)> runSystemctl)
    {
        _serviceName = serviceName;
        _log = log;
        _runSystemctl = runSystemctl;

        _log.Dbg("Start of Linux Service Controller for service '{ServiceName}'.", serviceName);
    }

    public string DisplayName => _serviceName;

    public string ServiceName => _serviceName;

    /// <summary>
    /// A failed query counts as not running, so errors report Stopped.
    /// </summary>
    public ServiceStatus Status => IsRunning() ? ServiceStatus.Running : ServiceStatus.Stopped;

    public bool Exists => ServiceExists();

    public void Start()
    {
        try
        {
            _runSystemctl($"start {_serviceName}");
        }
        catch (Exception ex)
        {
            _log.Err("Error starting service {0}: {1}", _serviceName, ex.Message);
        }
    }

    public void Stop()
    {
        try
        {
            _runSystemctl($"stop {_serviceName}");
        }
        catch (Exception ex)
        {
            _log.Err("Error stopping service {0}: {1}", _serviceName, ex.Message);
        }
    }

    /// <summary>
    /// Stop swallows its own exceptions, so Start still runs after a failed stop; no status wait
    /// sits between the two calls.
    /// </summary>
    public void Restart()
    {
        Stop();
        Start();
    }

    public void WaitForStatus(ServiceStatus desiredStatus, TimeSpan timeout)
    {
        // Polls every 500 ms and returns quietly on success or when time runs out, with no timeout
        // signal. Any desired status other than Running is met by not-active. Example: a 2 s
        // timeout checks at 2000, 1500, 1000 and 500 ms left; 1.2 s checks three times.
        while (timeout.TotalMilliseconds > 0)
        {
            if (desiredStatus == ServiceStatus.Running && IsRunning() ||
                desiredStatus != ServiceStatus.Running && !IsRunning())
            {
                break;
            }

            Thread.Sleep(TimeSpan.FromMilliseconds(500));
            timeout -= TimeSpan.FromMilliseconds(500);
        }
    }

    private bool IsRunning()
    {
        try
        {
            // With --quiet, is-active prints nothing, so the exit code alone decides: 0 means
            // active.
            return _runSystemctl($"is-active --quiet {_serviceName}").ExitCode == 0;
        }
        catch (Exception ex)
        {
            _log.Err("Error getting service status for {0}: {1}", _serviceName, ex.Message);
        }

        return false;
    }

    private bool ServiceExists()
    {
        try
        {
            var (exitCode, output) = _runSystemctl($"show {_serviceName} --property=LoadState --value");

            if (exitCode != 0)
            {
                return false;
            }

            var trimmedOutput = output.Trim();
            
            // Empty output or not-found in any case means absent, and any other load state counts
            // as existing. Example: output not-found plus a newline trims to not-found and gives
            // false.
            return !string.IsNullOrEmpty(trimmedOutput) &&
                   !trimmedOutput.Equals("not-found", StringComparison.OrdinalIgnoreCase);
        }
        catch (Exception ex)
        {
            _log.Err("Error checking whether service {0} exists: {1}", _serviceName, ex.Message);
            return false;
        }
    }

    private static (int ExitCode, string Output) RunSystemctl(string arguments)
    {
        using var process = new Process();
        process.StartInfo.FileName = "/usr/bin/systemctl";
        process.StartInfo.Arguments = arguments;
        process.StartInfo.RedirectStandardOutput = true;
        process.StartInfo.UseShellExecute = false;
        process.StartInfo.CreateNoWindow = true;
        process.Start();
        // Standard output is read to the end before WaitForExit, so the child cannot stall on a
        // full pipe.
        var output = process.StandardOutput.ReadToEnd();
        process.WaitForExit();

        return (process.ExitCode, output);
    }

    /// <summary>
    /// Only Printer and PrinterUSB return true. The seven other known names return false, and any
    /// unlisted name, null included, throws InvalidServiceNameException.
    /// </summary>
    public static bool Validate(string serviceName)
    {
        switch (serviceName)
        {
            case ServiceNames.Printer:
            case ServiceNames.PrinterUSB:
                return true;

            case ServiceNames.Thermal:
            case ServiceNames.ThermalUSB:
            case ServiceNames.Computer:
            case ServiceNames.Software:
            case ServiceNames.PrintQueue:
            case ServiceNames.QueuesMonitor:
            case ServiceNames.SupplyWatch:
                return false;

            default:
                throw new InvalidServiceNameException($"'{serviceName}' is a invalid service name.");
        }
    }
}
