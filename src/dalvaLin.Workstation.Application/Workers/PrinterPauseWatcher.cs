/*
 * Cleans up old pause history and releases queues whose pause is still recorded in the database;
 * the collection service calls both at startup and every hour. Failures are caught and logged
 * remotely instead of being thrown to the caller.
 */
using System;
using System.Linq;
using dalvaLin.Workstation.Domain.Native;
using dalvaLin.Workstation.Domain.PrintQueue;
using dalvaLin.Workstation.Domain.Repository;
using dalvaLin.Workstation.Infra.Helper;

namespace dalvaLin.Workstation.Application.Workers;

public class PrinterPauseWatcher
{
    private readonly INativeUtils _nativeUtils;
    private readonly IPrintQueuePauseService _queueService;
    private readonly IQueuePauseStatusHistoryRepository _historyRepository;
    private readonly IRemoteLogger _remoteLogger;

    public PrinterPauseWatcher(
        INativeUtils nativeUtils,
        IPrintQueuePauseService queueService,
        IQueuePauseStatusHistoryRepository historyRepository,
        IRemoteLogger remoteLogger)
    {
        _nativeUtils = nativeUtils;
        _queueService = queueService;
        _historyRepository = historyRepository;
        _remoteLogger = remoteLogger;
    }

    /// <summary>
    /// duration is handed to the repository as the age cutoff, and the count it returns is only
    /// logged. For example, 20 days logs as "older than 20 days".
    /// </summary>
    public void RemoveOldHistoryEntries(TimeSpan duration)
    {
        try
        {
            var result = _historyRepository.RemoveOlderThan(duration);
            if (result.IsFailure)
            {
                _remoteLogger.Log($"Failed to clean up old printer pause history: {result.Failure}", LogLevel.Error);
                return;
            }

            int removedCount = result.Success;

            _remoteLogger.Log(
                $"Deleted {removedCount} printer pause history records older than {duration.TotalDays} days.",
                LogLevel.Debug
            );
        }
        catch (Exception ex)
        {
            _remoteLogger.Log("Error while cleaning printer pause history: " + ex.Message, LogLevel.Error);
        }
    }

    public void RecoverUnreleasedQueues()
    {
        try
        {
            // GetPausedPrinters throws on a repository failure, so that case ends in the outer
            // catch below.
            var pausedResult = _queueService.GetPausedPrinters();
            if (pausedResult.IsFailure)
            {
                _remoteLogger.Log("An error happened while trying to get possible paused queues from database.", LogLevel.Information);
                _remoteLogger.Log($"Exception: {pausedResult.Failure}.", LogLevel.Debug);
            }

            var paused = pausedResult.Success;

            if (!paused.Any())
            {
                _remoteLogger.Log("No pending paused print queues found.", LogLevel.Information);
                return;
            }

            // Tenta despausar cada fila presa
            foreach (var printerName in paused.Select(p => p.PrinterName))
            {
                try
                {
                    _remoteLogger.Log("Attempting to unpause queue: " + printerName, LogLevel.Information);

                    // Names recorded by PrintQueuePauser are port names, so the forced unpause
                    // acts on the queues tied to that port.
                    _nativeUtils.ForceUnPauseAssociatedQueues(printerName);

                    bool updated = _queueService.MarkAsUnpaused(printerName);

                    if (!updated)
                    {
                        _remoteLogger.Log("Queue " + printerName + " could not be unpaused in database.", LogLevel.Error);
                    }

                    _remoteLogger.Log("Queue " + printerName + " successfully unpaused.", LogLevel.Debug);
                }
                catch (Exception ex)
                {
                    _remoteLogger.Log("Failed to unpause queue " + printerName + ": " + ex.Message, LogLevel.Error);
                }
            }
        }
        catch (Exception ex)
        {
            _remoteLogger.Log("Error while recovering paused queues: " + ex.Message, LogLevel.Error);
        }
    }
}
