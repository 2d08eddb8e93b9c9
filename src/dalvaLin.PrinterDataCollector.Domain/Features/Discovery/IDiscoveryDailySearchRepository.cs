/*
 * Storage contract for daily discovery search records. It offers only add, read-all and clear-all,
 * with no lookup by key.
 */
using dalvaLin.Infra.Results;

namespace dalvaLin.PrinterDataCollector.Domain.Features.Discovery
{
    public interface IDiscoveryDailySearchRepository
    {
        Task<Result<Exception, DiscoveryDailySearch>> AddAsync(DiscoveryDailySearch discoveryDailySearch);
        Task<Result<Exception, IEnumerable<DiscoveryDailySearch>>> GetAll();
        void RemoveAll();
    }
}
