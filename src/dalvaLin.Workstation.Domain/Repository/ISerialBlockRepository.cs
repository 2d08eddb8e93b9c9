/*
 * BlockSerial storage with asynchronous add and lookup by serial, each in a Result, plus a
 * synchronous RemoveAll.
 */
using dalvaLin.Infra.Results;
using dalvaLin.Workstation.Domain.Settings.SDKSettings;

namespace dalvaLin.Workstation.Domain.Repository;

public interface ISerialBlockRepository
{
    Task<Result<Exception, BlockSerial>> AddAsync(BlockSerial blockSerial);
    Task<Result<Exception, IEnumerable<BlockSerial>>> GetAllAsync();
    Task<Result<Exception, BlockSerial>> GetBySerialAsync(string serial);
    void RemoveAll();
}
