/*
 * Storage contract for broadcast discovery records: add one, read all, or clear all.
 */
using dalvaLin.Infra.Results;

namespace dalvaLin.PrinterDataCollector.Domain.Features.Discovery
{
    public interface IBroadcastRepository
    {
        Task<Result<Exception, Broadcast>> AddAsync(Broadcast broadcast);
        Task<Result<Exception, IEnumerable<Broadcast>>> GetAll();
        void RemoveAll();
    }
}
