/*
 * Turns each query or change of a service's start mode into one command line for the platform's
 * service tool and hands it to the process executor, which gives back either the command's output
 * or an exception. Every public method picks its arguments by the operating system, runs them
 * through RunAsync, passes a failure back unchanged, and turns success into a StartMode or true.
 * The two Windows-only operations return a ProcessException on other systems without starting any
 * process.
 */
using System.Diagnostics;
using System.Runtime.InteropServices;
using dalvaLin.DCA.Domain.Commons;
using dalvaLin.DCA.Domain.Features.Process;
using dalvaLin.DCA.Infra.Exceptions;
using dalvaLin.DCA.Infra.Logging;
using dalvaLin.Infra.Results;

namespace dalvaLin.DCA.Infra.ProcessManagement;

/// <summary>
/// Reads and changes how a service is registered with the system, through the process executor:
/// sc.exe on Windows, /usr/bin/systemctl on Linux. On Linux a unit comes with its agent's package,
/// so creating one or naming it is not supported there and comes back as a failure.
/// </summary>
public class ProcessManager : IProcessManager
{
    private const string ScExe = "sc.exe";
    private const string Systemctl = "/usr/bin/systemctl";

    private readonly IProcessExecutor _processExecutor;
    private readonly ILog _log;

    public ProcessManager(IProcessExecutor processExecutor, ILog log)
    {
        _processExecutor = processExecutor;
        _log = log;
        _log.Dbg("Start of Process Manager.");
    }

    /// <summary>
    /// Checked on every access, so one method can test it more than once.
    /// GetServiceStartupTypeAsync tests it once to build the command and again to read the output.
    /// </summary>
    private static bool IsWindows => RuntimeInformation.IsOSPlatform(OSPlatform.Windows);

    public async Task<Result<Exception, StartMode>> GetServiceStartupTypeAsync(string serviceName, CancellationToken cancellationToken = default)
    {
        // On Windows the service name is quoted so that a name with spaces stays one argument. The
        // systemctl commands pass the name bare.
        var result = IsWindows
            ? await RunAsync(ScExe, $"qc \"{serviceName}\"", serviceName, cancellationToken)
            : await RunAsync(Systemctl, $"show {serviceName} --property=UnitFileState --value", serviceName, cancellationToken);

        if (result.IsFailure)
        {
            return result.Failure;
        }

        // sc.exe prints "START_TYPE : 2 AUTO_START" (also "AUTO_START (DELAYED)"); systemctl prints
        // "enabled" for a unit that starts with the system.
        var automatic = IsWindows
            ? result.Success.Contains("AUTO_START", StringComparison.OrdinalIgnoreCase)
            : result.Success.Trim().Equals("enabled", StringComparison.OrdinalIgnoreCase);

        // Every answer that is not automatic reads as Manual. This includes "disabled" or "static"
        // from systemctl and a DEMAND_START or DISABLED line from sc.exe, so a service that cannot
        // start at all also comes back as Manual.
        return automatic ? StartMode.Automatic : StartMode.Manual;
    }

    public async Task<Result<Exception, bool>> SetServiceStartupTypeToManualAsync(string serviceName, CancellationToken cancellationToken = default)
    {
        // In sc.exe the space after "start=" is part of the syntax; demand is the manual start
        // type. On Linux, disable removes the unit from start with the system, which
        // GetServiceStartupTypeAsync then reads as Manual.
        var result = IsWindows
            ? await RunAsync(ScExe, $"config \"{serviceName}\" start= demand", serviceName, cancellationToken)
            : await RunAsync(Systemctl, $"disable {serviceName}", serviceName, cancellationToken);

        if (result.IsFailure)
        {
            return result.Failure;
        }

        return true;
    }

    public async Task<Result<Exception, bool>> CreateServiceAsync(string serviceName, string displayName, string exePath, CancellationToken cancellationToken = default)
    {
        if (!IsWindows)
        {
            return new ProcessException($"Service '{serviceName}' can't be created on this system: its unit is installed by its package.");
        }

        // The new service is registered with start= demand, so it starts as Manual just as
        // SetServiceStartupTypeToManualAsync would leave it.
        var result = await RunAsync(ScExe, $"create \"{serviceName}\" binPath= \"{exePath}\" DisplayName= \"{displayName}\" start= demand", serviceName, cancellationToken);

        if (result.IsFailure)
        {
            return result.Failure;
        }

        return true;
    }

    public async Task<Result<Exception, bool>> ConfigureDisplayNameAsync(string serviceName, string displayName, CancellationToken cancellationToken = default)
    {
        if (!IsWindows)
        {
            return new ProcessException($"Service '{serviceName}' has no display name on this system.");
        }

        var result = await RunAsync(ScExe, $"config \"{serviceName}\" DisplayName= \"{displayName}\"", serviceName, cancellationToken);

        if (result.IsFailure)
        {
            return result.Failure;
        }

        return true;
    }

    private Task<Result<Exception, string>> RunAsync(string fileName, string arguments, string serviceName, CancellationToken cancellationToken)
    {
        // Output can only be redirected when UseShellExecute is false. With both streams
        // redirected, the executor can read the tool's text, which GetServiceStartupTypeAsync
        // parses. CreateNoWindow keeps sc.exe from opening a console.
        var processStartInfo = new ProcessStartInfo
        {
            FileName = fileName,
            Arguments = arguments,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
            UseShellExecute = false,
            CreateNoWindow = true
        };

        return _processExecutor.ExecuteAsync(processStartInfo, serviceName, cancellationToken: cancellationToken);
    }
}
