/*
 * Runs the external events executable as a child process and reads the JSON messages it emits. Log
 * lines are forwarded to the remote logger. Packed events are handed to
 * DeviceEventsCollectorService together with the event repository. The child's exit code is then
 * mapped to a result. A static semaphore, tried without waiting, keeps at most one run active. An
 * overlapping call returns success at once and starts nothing.
 */
using System.Runtime.InteropServices;
using System.Text.Json;
using dalvaLin.Infra.Results;
using dalvaLin.PrinterDataCollector.Application.Features.Events;
using dalvaLin.PrinterDataCollector.Domain.Exceptions.InvalidOperation;
using dalvaLin.PrinterDataCollector.Domain.Features.Events;
using dalvaLin.PrinterDataCollector.Infra.CommunicationHelper;
using dalvaLin.PrinterDataCollector.Infra.Helper;
using dalvaLin.PrinterDataCollector.Infra.Settings;
using dalvaLin.Sdk.DataCollector.Domain.Events;
using ProcessManager = dalvaLin.PrinterDataCollector.Infra.CommunicationHelper.ProcessManager;

namespace dalvaLin.PrinterDataCollector.Application.Features.ProcessManagers;

public class EventsProcessManager : ProcessManager
{
    private readonly IRemoteLogger _remoteLogger;
    private readonly IEventRepository _eventRepository;
    /// <summary>
    /// Shared by all instances. StartAsync tries it with a zero timeout instead of awaiting it.
    /// </summary>
    private static readonly SemaphoreSlim _semaphore = new SemaphoreSlim(1, 1);

    public static string ProcessName
    {
        get
        {
            if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
            {
                return "/usr/lib/orbix/printer-network-agent/events/dalvaLin.PrinterDataCollector.Events";
            }

            return "dalvaLin.PrinterDataCollector.Events";
        }
    }

    /// <summary>
    /// The child receives the local database path and the events parallelism limit from
    /// AgentSettings as named arguments.
    /// </summary>
    public EventsProcessManager(IRemoteLogger remoteLogger, IEventRepository eventRepository, params string[] args) :
        base(GetProcessPath(ProcessName))
    {
        _remoteLogger = remoteLogger;
        _eventRepository = eventRepository;
        AddArg("localDatabasePath", AgentSettings.LocalDatabasePath);
        AddArg("maxDegreeOfParallelism", AgentSettings.EventsMaxDegreeOfParallelism.ToString());
    }

    public async Task<Result<Exception, Unit>> StartAsync(CancellationToken cancellationToken)
    {
        var lockTaken = false;

        try
        {
            // With a zero timeout, this returns false immediately when another run already holds
            // the lock.
            lockTaken = await _semaphore.WaitAsync(0, cancellationToken);

            if (!lockTaken)
            {
                _remoteLogger.Log("Events Collector already in progress.", LogLevel.Debug);
                // This return skips the exit-code check below. Finally still runs but releases
                // nothing, because lockTaken is false.
                return Unit.Successful;
            }

            StartProcess();

            await foreach (var messageString in GetMessagesAsync(cancellationToken))
            {
                if (string.IsNullOrEmpty(messageString))
                {
                    // An empty read means no message yet. Pause 500 ms before polling again
                    // instead of spinning.
                    await Task.Delay(TimeSpan.FromMilliseconds(500), cancellationToken);
                    continue;
                }

                // Each message gets its own try, so a bad payload is logged with its raw text and
                // reading continues.
                try
                {
                    var message = JsonSerializer.Deserialize<Message>(messageString);

                    // Refreshed for every envelope that parses, before its type is checked.
                    UpdateLastMessageTime();
                    if (message!.MessageType == MessageType.Log)
                    {
                        var log = JsonSerializer.Deserialize<LogMessage>(message.MessageCommand.ToString());
                        _remoteLogger.Log(log.Message, log.Level);
                    }
                    else if (message.MessageType == MessageType.KeepAlive)
                    {
                        _remoteLogger.Log("Keep Alive for Events Process.", LogLevel.Debug);
                    }
                    else if (message.MessageType == MessageType.PackedPackedEvents)
                    {
                        var packedEventsValue = message.MessageCommand.ToString();

                        // The payload text is parsed as a PackedEvent. Because the processing call
                        // is awaited, each packed event is finished before the next message is
                        // read.
                        var packedEvent = JsonSerializer.Deserialize<PackedEvent>(packedEventsValue);

                        await DeviceEventsCollectorService.ProcessPackedEventAsync(packedEvent, _remoteLogger, _eventRepository);
                    }
                }
                catch (Exception e)
                {
                    _remoteLogger.LogError("Error processing events process message: " + e.Message +
                                           " - Message Received: " + messageString);
                }
            }
        }
        catch (Exception e)
        {
            _remoteLogger.LogError("An error occurred while starting the events process. " + e.Message);
        }
        finally
        {
            if (lockTaken)
            {
                _semaphore.Release();
            }
        }


        // Any exit code other than Success becomes an EventsProcessFailureException, returned as
        // the error side of the result.
        var exitCode = GetProcessExitCode();

        if (exitCode != ProcessErrors.Success)
        {
            _remoteLogger.LogError($"The events process failed with code {exitCode}.");
            return new EventsProcessFailureException(
                $"There was a problem while initiating the events process. Its exit code was: {exitCode}. " +
                $"Contact the support for help.");
        }

        return Unit.Successful;
    }
}
