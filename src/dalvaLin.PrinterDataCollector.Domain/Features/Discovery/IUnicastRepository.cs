/*
 * Storage contract for unicast discovery records: add one, read all, or clear all.
 */
using dalvaLin.Infra.Results;

namespace dalvaLin.PrinterDataCollector.Domain.Features.Discovery
{
    public interface IUnicastRepository
    {
        Task<Result<Exception, Unicast>> AddAsync(Unicast unicast);
        Task<Result<Exception, IEnumerable<Unicast>>> GetAll();
        void RemoveAll();
    }
}
