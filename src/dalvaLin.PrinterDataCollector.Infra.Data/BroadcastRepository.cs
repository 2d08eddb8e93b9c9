/*
 * Stores Broadcast records in the LiteDB collection named "Broadcast" from the shared database of
 * the injected context. Adds and reads turn failures into RepositoryException results, while
 * clearing lets exceptions escape.
 */
using LiteDB;
using dalvaLin.Infra.Results;
using dalvaLin.PrinterDataCollector.Domain.Exceptions.IO;
using dalvaLin.PrinterDataCollector.Domain.Features.Discovery;
using dalvaLin.PrinterDataCollector.Infra.Data.Common;

namespace dalvaLin.PrinterDataCollector.Infra.Data;
public class BroadcastRepository : IBroadcastRepository
{
    private LiteDatabase _liteDb;
    public BroadcastRepository(ILiteDbContext liteDbContext)
    {
        _liteDb = liteDbContext.Database;
    }

    /// <summary>
    /// No await is used, so the insert runs synchronously, and the same instance passed in is
    /// handed back as the success value.
    /// </summary>
    public async Task<Result<Exception,Broadcast>> AddAsync(Broadcast broadcast)
    {
        try
        {
            _liteDb.GetCollection<Broadcast>("Broadcast").Insert(broadcast);
            return broadcast;
        }
        catch (Exception e)
        {
            return new RepositoryException($"Failed to add broadcast {broadcast.IPAddress} to database", e);
        }
    }

    public async Task<Result<Exception, IEnumerable<Broadcast>>> GetAll()
    {
        try
        {
            // ToList loads every document before returning.
            return _liteDb.GetCollection<Broadcast>("Broadcast").FindAll().ToList();
        }
        catch (Exception e)
        {
            return new RepositoryException("Failed to get all broadcast addresses from database", e);
        }
    }

    public void RemoveAll()
    {
        _liteDb.GetCollection<Broadcast>("Broadcast").DeleteAll();
    }
}
