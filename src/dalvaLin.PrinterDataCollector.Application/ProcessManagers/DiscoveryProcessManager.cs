/*
 * Launches the external discovery executable as a child process and reads the JSON messages it
 * emits. Address ranges it reports go into the address repository. Log lines go to the remote
 * logger. Rising printer counts are pushed through the data collector SDK. When reading ends, the
 * child's exit code is turned into the result. A static semaphore makes StartAsync calls on every
 * instance run one after another.
 */
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Text.Json;
using dalvaLin.Infra.Results;
using dalvaLin.PrinterDataCollector.Domain.Exceptions.InvalidOperation;
using dalvaLin.PrinterDataCollector.Domain.Features.AddressesToMonitor;
using dalvaLin.PrinterDataCollector.Infra.CommunicationHelper;
using dalvaLin.PrinterDataCollector.Infra.CommunicationHelper.Discovery;
using dalvaLin.PrinterDataCollector.Infra.Helper;
using dalvaLin.PrinterDataCollector.Infra.Settings;
using dalvaLin.Sdk.DataCollector;
using ProcessManager = dalvaLin.PrinterDataCollector.Infra.CommunicationHelper.ProcessManager;

namespace dalvaLin.PrinterDataCollector.Application.Features.ProcessManagers;

public class DiscoveryProcessManager : ProcessManager
{
    private readonly IRemoteLogger _remoteLogger;
    private readonly IAddressToMonitorRepository _addressToMonitorRepository;

    /// <summary>
    /// Static, so scheduled and forced instances share it. A second StartAsync waits here until the
    /// first has finished reading messages.
    /// </summary>
    private static readonly SemaphoreSlim _semaphore = new(1, 1);

    /// <summary>
    /// The discovery type, the local database path and the parallelism limit from AgentSettings are
    /// passed to the child as named arguments.
    /// </summary>
    public DiscoveryProcessManager(IRemoteLogger remoteLogger, IAddressToMonitorRepository addressToMonitorRepository,
        DiscoveryType discoveryType) :
        base(GetProcessPath(DiscoveryProcessManager.ProcessName))
    {
        _remoteLogger = remoteLogger;
        _addressToMonitorRepository = addressToMonitorRepository;
        AddArg("discoveryType", discoveryType.ToString());
        AddArg("localDatabasePath", AgentSettings.LocalDatabasePath);
        AddArg("maxDegreeOfParallelism", AgentSettings.DiscoveryMaxDegreeOfParallelism.ToString());
    }

    public static string ProcessName
    {
        get
        {
            // On Linux the executable is addressed by its absolute install path. Elsewhere only
            // the bare name is handed to GetProcessPath.
            if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
            {
                return "/usr/lib/orbix/printer-network-agent/discovery/dalvaLin.PrinterDataCollector.Discovery";
            }

            return "dalvaLin.PrinterDataCollector.Discovery";
        }
    }

    public static DiscoveryProcessManager CreateScheduledDiscoveryProcess(IRemoteLogger remoteLogger,
        IAddressToMonitorRepository addressToMonitorRepository)
    {
        return new DiscoveryProcessManager(remoteLogger, addressToMonitorRepository, DiscoveryType.Scheduled);
    }

    public static DiscoveryProcessManager CreateForcedDiscoveryProcess(IRemoteLogger remoteLogger,
        IAddressToMonitorRepository addressToMonitorRepository)
    {
        return new DiscoveryProcessManager(remoteLogger, addressToMonitorRepository, DiscoveryType.Forced);
    }

    public static bool IsProcessRunning()
    {
        // Looks up by the executable name taken from ProcessName, which on Linux is a full path.
        var processes = Process.GetProcessesByName(System.IO.Path.GetFileName(ProcessName));

        return processes.Length != 0;
    }

    public async Task<Result<Exception, Unit>> StartAsync(CancellationToken cancellationToken)
    {
        var lockTaken = false;

        try
        {
            // This call waits for the lock rather than skipping. A cancellation while waiting
            // throws into the outer catch with lockTaken still false, so finally releases nothing.
            await _semaphore.WaitAsync(cancellationToken);
            lockTaken = true;

            StartProcess();
            // Highest printer count reported so far in this run. It starts at 0, so a report of 0
            // is never sent.
            var printersFound = 0;

            await foreach (var messageString in GetMessagesAsync(cancellationToken))
            {
                if (string.IsNullOrEmpty(messageString))
                {
                    // An empty read means nothing is ready yet. Pausing 500 ms avoids spinning
                    // before the next poll.
                    await Task.Delay(TimeSpan.FromMilliseconds(500), cancellationToken);
                    continue;
                }

                // Each message gets its own try, so a malformed message is logged with its raw
                // text and the loop continues.
                try
                {
                    var message = JsonSerializer.Deserialize<Message>(messageString);

                    // Runs only after the envelope parses, so any well-formed message refreshes
                    // the last-message time, even one of an unhandled type.
                    UpdateLastMessageTime();

                    if (message!.MessageType == MessageType.AddressRange)
                    {
                        var addressRange = JsonSerializer.Deserialize<AddressToMonitor>(message.MessageCommand.ToString());

                        _addressToMonitorRepository.Add(addressRange);
                    }
                    else if (message.MessageType == MessageType.Log)
                    {
                        var log = JsonSerializer.Deserialize<LogMessage>(message.MessageCommand.ToString());
                        _remoteLogger.Log(log.Message, log.Level);
                    }
                    else if (message.MessageType == MessageType.KeepAlive)
                    {
                        _remoteLogger.Log("Keep Alive for Discovery Process.", LogLevel.Debug);
                    }
                    else if (message.MessageType == MessageType.Monitoring)
                    {
                        // A non-numeric payload makes int.Parse throw, and the inner catch logs
                        // it.
                        var monitoringValue = int.Parse(message.MessageCommand.ToString());

                        // Only strictly rising counts are forwarded. Reports of 3, 5, 4 and 7 send
                        // 3, 5 and 7 and skip the 4.
                        if (monitoringValue > printersFound)
                        {
                            printersFound = monitoringValue;
                            await DataCollectorSdk.Instance.SendMonitoringStatusAsync(printersFound);
                        }
                    }
                }
                catch (Exception e)
                {
                    _remoteLogger.LogError("Error processing discovery process message: " + e.Message +
                                           " - Message Received: " + messageString);
                }
            }
        }
        catch (Exception e)
        {
            _remoteLogger.LogError("An error occurred while starting the discovery process. " + e.Message);
        }
        finally
        {
            if (lockTaken)
            {
                _semaphore.Release();
            }
        }


        // The exit code is read after the lock is released, even when the outer catch swallowed an
        // error. Any code other than Success becomes a DiscoveryProcessFailureException, returned
        // as the error side of the result.
        var exitCode = GetProcessExitCode();

        if (exitCode != ProcessErrors.Success)
        {
            _remoteLogger.LogError($"The discovery process failed with code {exitCode}. " +
                                   $"See more information below:");

            return new DiscoveryProcessFailureException(
                $"There was a problem while initiating the discovery process. Its exit code was: {exitCode}. " +
                $"Contact the support for help.");
        }

        return Unit.Successful;
    }
}
