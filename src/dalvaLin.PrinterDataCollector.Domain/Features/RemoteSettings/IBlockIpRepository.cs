/*
 * Storage contract for blocked IPs, keyed by the raw IP string. Adding reports a
 * RepositoryException, while lookup reports a general Exception.
 */
using dalvaLin.Infra.Results;
using dalvaLin.PrinterDataCollector.Domain.Exceptions.IO;

namespace dalvaLin.PrinterDataCollector.Domain.Features.RemoteSettings
{
    public interface IBlockIpRepository
    {
        Task<Result<RepositoryException, BlockIP>> AddAsync(string ip);

        Task<Result<Exception, BlockIP>> GetByIpAsync(string ip);

        void RemoveAll();
    }
}
