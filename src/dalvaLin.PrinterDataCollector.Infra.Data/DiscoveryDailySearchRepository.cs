/*
 * Persists DiscoveryDailySearch entries in the LiteDB collection "DiscoveryDailySearch" of the
 * context's shared database. Insert and read failures become RepositoryException results instead
 * of being thrown.
 */
using LiteDB;
using dalvaLin.Infra.Results;
using dalvaLin.PrinterDataCollector.Domain.Exceptions.IO;
using dalvaLin.PrinterDataCollector.Domain.Features.Discovery;
using dalvaLin.PrinterDataCollector.Infra.Data.Common;

namespace dalvaLin.PrinterDataCollector.Infra.Data;
public class DiscoveryDailySearchRepository : IDiscoveryDailySearchRepository
{
    private LiteDatabase _liteDb;
    public DiscoveryDailySearchRepository(ILiteDbContext liteDbContext)
    {
        _liteDb = liteDbContext.Database;
    }

    /// <summary>
    /// Runs synchronously despite the async signature and returns the stored instance itself. It
    /// relies on the Result type converting a value into success and an exception into failure.
    /// </summary>
    public async Task<Result<Exception,DiscoveryDailySearch>> AddAsync(DiscoveryDailySearch discoveryDailySearch)
    {
        try
        {
            _liteDb.GetCollection<DiscoveryDailySearch>("DiscoveryDailySearch").Insert(discoveryDailySearch);
            return discoveryDailySearch;
        }
        catch (Exception e)
        {
            return new RepositoryException("Failed to add daily search (HH:mm) information do database)", e);
        }
    }

    public async Task<Result<Exception, IEnumerable<DiscoveryDailySearch>>> GetAll()
    {
        try
        {
            return _liteDb.GetCollection<DiscoveryDailySearch>("DiscoveryDailySearch").FindAll().ToList();
        }
        catch (Exception e)
        {
            return new RepositoryException("Failed to get all daily search (HH:mm) information from database)", e);
        }
    }

    /// <summary>
    /// Unlike the other two methods this has no catch, so any LiteDB error reaches the caller.
    /// </summary>
    public void RemoveAll()
    {
        _liteDb.GetCollection<DiscoveryDailySearch>("DiscoveryDailySearch").DeleteAll();
    }
}
