/*
 * Storage contract for blocked serial numbers, keyed by the raw serial string. Adding reports a
 * RepositoryException, while lookup reports a general Exception.
 */
using dalvaLin.Infra.Results;
using dalvaLin.PrinterDataCollector.Domain.Exceptions.IO;

namespace dalvaLin.PrinterDataCollector.Domain.Features.RemoteSettings
{
    public interface IBlockSerialRepository
    {
        Task<Result<RepositoryException, BlockSerial>> AddAsync(string serial);

        Task<Result<Exception, BlockSerial>> GetBySerialAsync(string serial);

        void RemoveAll();
    }
}
