/*
 * Stores SNMP entries in the LiteDB collection "SnmpEntries" of the database taken from the
 * injected context, and every method opens that collection again by the same name. Add, read and
 * update catch any exception and return it as a RepositoryException inside the Result; on success
 * the entity or list is converted implicitly into the Result. The two delete methods have no
 * catch. No method awaits anything, so each runs synchronously.
 */
using LiteDB;
using dalvaLin.Infra.Results;
using dalvaLin.PrinterDataCollector.Domain.Exceptions.IO;
using dalvaLin.PrinterDataCollector.Domain.Features.SnmpEntries;
using dalvaLin.PrinterDataCollector.Infra.Data.Common;

namespace dalvaLin.PrinterDataCollector.Infra.Data;

public class SnmpEntryRepository : ISnmpEntryRepository
{
    private LiteDatabase _liteDb;
    public SnmpEntryRepository(ILiteDbContext liteDbContext)
    {
        _liteDb = liteDbContext.Database;
    }

    public async Task<Result<Exception, SnmpEntry>> AddAsync(SnmpEntry snmpEntry)
    {
        try
        {
            _liteDb.GetCollection<SnmpEntry>("SnmpEntries", BsonAutoId.ObjectId).Insert(snmpEntry);

            return snmpEntry;
        }
        catch (Exception ex)
        {
            return new RepositoryException("Failed to add SNMP Entry to database", ex);
        }
    }

    public async Task<Result<Exception, IEnumerable<SnmpEntry>>> GetAll()
    {
        try
        {
            // ToList runs the query inside the try, so read errors become a RepositoryException
            // here instead of surfacing later when the caller enumerates.
            return _liteDb.GetCollection<SnmpEntry>("SnmpEntries", BsonAutoId.ObjectId)
                .FindAll()
                .ToList();
        }
        catch (Exception ex)
        {
            return new RepositoryException("Failed to get all SNMP Entries from database", ex);
        }
    }

    public async Task<Result<Exception, SnmpEntry>> GetDefault()
    {
        try
        {
            // FindOne gives the first entry with IsDefault set, or null when none has it; that
            // null is returned as the value, not as an error.
            return _liteDb.GetCollection<SnmpEntry>("SnmpEntries", BsonAutoId.ObjectId)
                .FindOne(s => s.IsDefault == true);
        }
        catch (Exception ex)
        {
            return new RepositoryException("Failed to get default SNMP Entry from database", ex);
        }
    }

    public async Task<Result<Exception, SnmpEntry>> GetSnmpEntry(string name)
    {
        try
        {
            return _liteDb.GetCollection<SnmpEntry>("SnmpEntries", BsonAutoId.ObjectId).FindOne(s => s.Name.Equals(name));
        }
        catch (Exception ex)
        {
            return new RepositoryException("Failed to get SNMP Entry from database by SNMP name", ex);
        }
    }

    public async Task<Result<Exception, SnmpEntry>> GetSnmpEntry(string snmpCommunityRead, string snmpCommunityWrite)
    {
        try
        {
            // An entry is returned only when both its read and its write community equal the
            // arguments; matching one of them is not enough.
            return _liteDb.GetCollection<SnmpEntry>("SnmpEntries", BsonAutoId.ObjectId).FindOne(s =>
                s.CommunityRead.Equals(snmpCommunityRead) && s.CommunityWrite.Equals(snmpCommunityWrite));
        }
        catch (Exception ex)
        {
            return new RepositoryException("Failed to get SNMP Entry from database by SNMP community read/write", ex);
        }
    }

    public async Task<Result<Exception, SnmpEntry>> UpdateAsync(SnmpEntry snmpEntry)
    {
        try
        {
            // Update finds the stored document by the entry's id; its true/false outcome is not
            // checked, so the entry is returned either way.
            _liteDb.GetCollection<SnmpEntry>("SnmpEntries", BsonAutoId.ObjectId).Update(snmpEntry);

            return snmpEntry;
        }
        catch (Exception ex)
        {
            return new RepositoryException("Failed to update SNMP Entry on database", ex);
        }
    }

    /// <summary>
    /// There is no try/catch here, so a failing delete throws to the caller instead of returning a
    /// Result.
    /// </summary>
    public void DeleteAsync(int snmpEntryId)
    {
        _liteDb.GetCollection<SnmpEntry>("SnmpEntries", BsonAutoId.ObjectId).Delete(snmpEntryId);
    }

    public void RemoveAll()
    {
        _liteDb.GetCollection<SnmpEntry>("SnmpEntries", BsonAutoId.ObjectId).DeleteAll();
    }
}
