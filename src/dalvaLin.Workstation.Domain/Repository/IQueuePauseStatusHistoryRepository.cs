/*
 * History store for queue pause statuses: Insert appends, GetAll lists, and RemoveOlderThan takes
 * a TimeSpan age and returns an int inside a Result.
 */
using dalvaLin.Infra.Results;
using dalvaLin.Workstation.Domain.Spool.Entities;

namespace dalvaLin.Workstation.Domain.Repository;

public interface IQueuePauseStatusHistoryRepository
{
    Result<Exception, QueuePauseStatus> Insert(QueuePauseStatus status);
    Result<Exception, IEnumerable<QueuePauseStatus>> GetAll();
    Result<Exception, int> RemoveOlderThan(TimeSpan duration);
}
