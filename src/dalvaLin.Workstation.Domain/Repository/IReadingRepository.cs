/*
 * Reading storage with synchronous calls. Ages are given as whole days in an int, and removals
 * return nothing while reads and Add return a Result.
 */
using dalvaLin.Infra.Results;
using dalvaLin.Workstation.Domain.Readings;

namespace dalvaLin.Workstation.Domain.Repository;

public interface IReadingRepository
{
    Result<Exception, Reading> Add(Reading reading);
    Result<Exception, IEnumerable<Reading>> GetAll();
    Result<Exception, IEnumerable<Reading>> GetAllByDaysOld(int daysOld);
    void RemoveByDaysOld(int daysOld);
    void Remove(Reading reading);
    void RemoveAll();
}
