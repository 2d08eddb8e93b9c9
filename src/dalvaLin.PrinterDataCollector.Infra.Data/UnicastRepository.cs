/*
 * Stores unicast address ranges, each with an initial and a final IP address, in the LiteDB
 * collection "Unicast" of the database taken from the injected context. Adding and listing catch
 * any exception and return it as a RepositoryException inside the Result, while RemoveAll lets
 * exceptions reach the caller.
 */
using LiteDB;
using dalvaLin.Infra.Results;
using dalvaLin.PrinterDataCollector.Domain.Exceptions.IO;
using dalvaLin.PrinterDataCollector.Domain.Features.Discovery;
using dalvaLin.PrinterDataCollector.Infra.Data.Common;

namespace dalvaLin.PrinterDataCollector.Infra.Data;

public class UnicastRepository : IUnicastRepository
{
    private LiteDatabase _liteDb;

    public UnicastRepository(ILiteDbContext liteDbContext)
    {
        _liteDb = liteDbContext.Database;
    }

    public async Task<Result<Exception, Unicast>> AddAsync(Unicast unicast)
    {
        try
        {
            _liteDb.GetCollection<Unicast>("Unicast", BsonAutoId.ObjectId).Insert(unicast);

            return unicast;
        }
        catch (Exception ex)
        {
            // The message names both ends of the range, so a failed add can be traced to its
            // entry.
            return new RepositoryException($"Failed to add unicast address [Initial: {unicast.IPAddressInitial}, Final: {unicast.IPAddressFinal}] to database", ex);
        }
    }

    public async Task<Result<Exception, IEnumerable<Unicast>>> GetAll()
    {
        try
        {
            return _liteDb.GetCollection<Unicast>("Unicast", BsonAutoId.ObjectId)
                .FindAll()
                .ToList();
        }
        catch (Exception ex)
        {
            return new RepositoryException("Failed to get all unicast addresses from database", ex);
        }
    }

    public void RemoveAll()
    {
        _liteDb.GetCollection<Unicast>("Unicast", BsonAutoId.ObjectId).DeleteAll();
    }
}
