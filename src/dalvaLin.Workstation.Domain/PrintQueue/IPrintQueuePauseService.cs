/*
 * Marks printers paused or unpaused by name, reporting a bool, and lists the paused ones in a
 * Result.
 */
using dalvaLin.Infra.Results;
using dalvaLin.Workstation.Domain.Spool.Entities;

namespace dalvaLin.Workstation.Domain.PrintQueue;

public interface IPrintQueuePauseService
{
    bool MarkAsPaused(string printerName);
    bool MarkAsUnpaused(string printerName);
    Result<Exception, IEnumerable<QueuePauseStatus>> GetPausedPrinters();
}
