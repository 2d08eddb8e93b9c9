/*
 * Two small LiteDB repositories keep the blocked IP addresses and blocked serial numbers. Each add
 * wraps the string in its entity and inserts it without looking for an existing entry, so the same
 * value can be stored more than once. Lookups return the first match, and RemoveAll empties the
 * whole collection.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using LiteDB;
using dalvaLin.Infra.Results;
using dalvaLin.PrinterDataCollector.Domain.Exceptions.IO;
using dalvaLin.PrinterDataCollector.Domain.Features.RemoteSettings;
using dalvaLin.PrinterDataCollector.Infra.Data.Common;

namespace dalvaLin.PrinterDataCollector.Infra.Data;

public class BlockIpRepository : IBlockIpRepository
{
    private readonly LiteDatabase _liteDb;

    public BlockIpRepository(ILiteDbContext liteDbContext)
    {
        _liteDb = liteDbContext.Database;
    }
    
    public async Task<Result<RepositoryException, BlockIP>> AddAsync(string ip)
    {
        try
        {
            var blockIp = new BlockIP(ip);
            // The collection name is the literal "BlockIp", so it does not follow the BlockIP type
            // name.
            _liteDb.GetCollection<BlockIP>("BlockIp").Insert(blockIp);
            return blockIp;
        }
        catch (Exception e)
        {
            return new RepositoryException("Failed to add ip "+ip+" to database", e);
        }
    }

    public async Task<Result<Exception, BlockIP>> GetByIpAsync(string ip)
    {
        try
        {
            // With no match, FirstOrDefault yields null, and the null-forgiving operator only
            // quiets the compiler, so that null is what goes into the Result.
            return _liteDb.GetCollection<BlockIP>("BlockIp").Find(s => s.IP == ip).FirstOrDefault()!;
        }
        catch (Exception e)
        {
            return new RepositoryException("Failed to get ip "+ip+" from database", e);
        }
    }

    public void RemoveAll()
    {
        _liteDb.GetCollection<BlockIP>("BlockIp").DeleteAll();
    }
}

public class BlockSerialRepository : IBlockSerialRepository
{
    private readonly LiteDatabase _liteDb;

    public BlockSerialRepository(ILiteDbContext liteDbContext)
    {
        _liteDb = liteDbContext.Database;
    }
    
    public async Task<Result<RepositoryException, BlockSerial>> AddAsync(string serial)
    {
        try
        {
            var blockSerial = new BlockSerial(serial);
            // nameof ties the collection name to the type name, so renaming BlockSerial would send
            // this repository to a different, empty collection.
            _liteDb.GetCollection<BlockSerial>(nameof(BlockSerial)).Insert(blockSerial);
            return blockSerial;
        }
        catch (Exception e)
        {
            return new RepositoryException("Failed to add serial "+serial+" to database", e);
        }
    }

    public async Task<Result<Exception, BlockSerial>> GetBySerialAsync(string serial)
    {
        try
        {
            return _liteDb.GetCollection<BlockSerial>(nameof(BlockSerial)).Find(s => s.Serial == serial).FirstOrDefault()!;
        }
        catch (Exception e)
        {
            return new RepositoryException("Failed to get serial "+serial+" from database", e);
        }
    }

    /// <summary>
    /// Unlike the add and lookup methods, this has no try block, so a database error is thrown to
    /// the caller.
    /// </summary>
    public void RemoveAll()
    {
        _liteDb.GetCollection<BlockSerial>(nameof(BlockSerial)).DeleteAll();
    }
}
