/*
 * Holds the current pause status per printer, keyed by printer name; Upsert and delete return a
 * bool inside a Result, and GetPausedPrinters lists the paused ones.
 */
using dalvaLin.Infra.Results;
using dalvaLin.Workstation.Domain.Spool.Entities;

namespace dalvaLin.Workstation.Domain.Repository;
public interface IQueuePauseStatusRepository
{
    Result<Exception, QueuePauseStatus> GetByPrinterName(string printerName);
    Result<Exception, bool> Upsert(QueuePauseStatus status);
    Result<Exception, bool> DeleteByPrinterName(string printerName);
    Result<Exception, IEnumerable<QueuePauseStatus>> GetPausedPrinters();
}
