/*
 * Keeps one pause status record per printer name and appends a history entry on every change.
 * Pausing upserts a status with IsPaused true. Unpausing deletes the status row and records
 * IsPaused false only in history. Repository failures are logged and reported as false, except in
 * GetPausedPrinters, which throws them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FensaTra.SDK.Setup;
using dalvaLin.Infra.Results;
using dalvaLin.Workstation.Domain.PrintQueue;
using dalvaLin.Workstation.Domain.Repository;
using dalvaLin.Workstation.Domain.Spool.Entities;

namespace dalvaLin.Workstation.Application.Spool;

public class PrintQueuePauseService : IPrintQueuePauseService
{
    private readonly IQueuePauseStatusRepository _statusRepository;
    private readonly IQueuePauseStatusHistoryRepository _historyRepository;

    public PrintQueuePauseService(
        IQueuePauseStatusRepository statusRepository,
        IQueuePauseStatusHistoryRepository historyRepository)
    {
        _statusRepository = statusRepository;
        _historyRepository = historyRepository;
    }

    /// <summary>
    /// A missing status is created. Pausing a printer that is already paused refreshes LastChange
    /// and adds another history entry.
    /// </summary>
    public bool MarkAsPaused(string printerName)
    {
        var statusResult = _statusRepository.GetByPrinterName(printerName);
        if (statusResult.IsFailure)
        {
            AgentSDK.Log.Error($"Failed to retrieve pause status for printer {printerName}: {statusResult.Failure?.Message}");
            return false;
        }

        var status = statusResult.Success ?? new QueuePauseStatus
        {
            PrinterName = printerName
        };

        status.IsPaused = true;
        status.LastChange = DateTime.Now;

        var upsertResult = _statusRepository.Upsert(status);
        if (upsertResult.IsFailure)
        {
            AgentSDK.Log.Error($"Failed to upsert pause status for printer '{printerName}': {upsertResult.Failure?.Message}");
            return false;
        }

        return InsertHistory(status);
    }

    public bool MarkAsUnpaused(string printerName)
    {
        var statusResult = _statusRepository.GetByPrinterName(printerName);
        if (statusResult.IsFailure)
        {
            AgentSDK.Log.Error($"Failed to retrieve pause status for printer '{printerName}': {statusResult.Failure?.Message}");
            return false;
        }

        var status = statusResult.Success;
        if (status is null)
        {
            // Nothing to unpause -> considere sucesso
            return true;
        }

        status.IsPaused = false;
        status.LastChange = DateTime.Now;

        // The row is deleted rather than saved with IsPaused false, so the false value and the new
        // LastChange only reach the history entry.
        var deleteResult = _statusRepository.DeleteByPrinterName(printerName);

        if (deleteResult.IsFailure)
        {
            AgentSDK.Log.Error($"Failed to delete pause status for printer '{printerName}': {deleteResult.Failure?.Message}");
            return false;
        }

        return InsertHistory(status);
    }

    /// <summary>
    /// By this point the status row has already been written or deleted, so false here means the
    /// status change stands without a matching history entry.
    /// </summary>
    private bool InsertHistory(QueuePauseStatus status)
    {
        var historyResult = _historyRepository.Insert(status);
        if (historyResult.IsFailure)
        {
            AgentSDK.Log.Error($"Failed to insert printer pause history for '{status.PrinterName}': {historyResult.Failure?.Message}");
            return false;
        }

        return true;
    }

    /// <summary>
    /// Throws the repository's exception instead of returning it, so any result that does come back
    /// is a success holding a materialized list.
    /// </summary>
    public Result<Exception, IEnumerable<QueuePauseStatus>> GetPausedPrinters()
    {
        var result = _statusRepository.GetPausedPrinters();

        if (result.IsFailure)
        {
            throw result.Failure;
        }

        return result.Success.ToList();
    }
}
