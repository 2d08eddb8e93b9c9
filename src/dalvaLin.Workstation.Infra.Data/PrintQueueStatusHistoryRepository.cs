/*
 * Records a history of printer queue pause states in the LiteDB collection
 * "PrinterPauseStatusHistory", with calls to add an entry, list all entries and prune old ones.
 * Every method is synchronous and returns a Result. Failures are wrapped in a RepositoryException
 * that keeps the original exception as its inner cause and adds a message naming the printer or
 * the time span.
 */
using LiteDB;
using dalvaLin.Infra.Results;
using dalvaLin.Workstation.Domain.Exceptions;
using dalvaLin.Workstation.Domain.Repository;
using dalvaLin.Workstation.Domain.Spool.Entities;
using dalvaLin.Workstation.Infra.Data.Common;

namespace dalvaLin.Workstation.Infra.Data
{
    public class PrintQueueStatusHistoryRepository : IQueuePauseStatusHistoryRepository
    {
        private readonly LiteDatabase _liteDb;
        private const string COLLECTION_NAME = "PrinterPauseStatusHistory";

        public PrintQueueStatusHistoryRepository(ILiteDbContext liteDbContext)
        {
            _liteDb = liteDbContext.Database;
        }

        public Result<Exception, QueuePauseStatus> Insert(QueuePauseStatus status)
        {
            try
            {
                var collection = _liteDb.GetCollection<QueuePauseStatus>(COLLECTION_NAME);
                // Only PrinterName, IsPaused and LastChange are copied. The new object is what
                // gets stored and returned, not the caller's instance.
                var statusCopy = new QueuePauseStatus
                {
                    PrinterName = status.PrinterName,
                    IsPaused = status.IsPaused,
                    LastChange = status.LastChange
                };

                collection.Insert(statusCopy);

                return statusCopy;
            }
            catch (Exception ex)
            {
                return new RepositoryException($"Failed to insert printer status history for '{status.PrinterName}'", ex);
            }
        }

        public Result<Exception, int> RemoveOlderThan(TimeSpan duration)
        {
            try
            {
                var collection = _liteDb.GetCollection<QueuePauseStatus>(COLLECTION_NAME);
                // The cutoff uses local time. For example, with a duration of 7 days at 10:00, the
                // cutoff is 10:00 seven days earlier.
                var cutoff = DateTime.Now.Subtract(duration);

                // The comparison is inclusive, so a record stamped exactly at the cutoff is
                // deleted too. The success value is the count of records removed, which is 0 when
                // none qualify.
                return collection.DeleteMany(p => p.LastChange <= cutoff);
            }
            catch (Exception ex)
            {
                // TotalDays can be fractional; a 12-hour duration appears as 0.5 days.
                return new RepositoryException($"Failed to delete old history records older than {duration.TotalDays} days", ex);
            }
        }

        public Result<Exception, IEnumerable<QueuePauseStatus>> GetAll()
        {
            try
            {
                var collection = _liteDb.GetCollection<QueuePauseStatus>(COLLECTION_NAME);

                // ToList runs the read now, so errors are caught and wrapped here.
                return collection.FindAll().ToList();
            }
            catch (Exception ex)
            {
                return new RepositoryException("Failed to retrieve printer pause status history", ex);
            }
        }
    }
}
