/*
 * Stores AddressToMonitor records in a LiteDB collection named "AddressToMonitor", using the
 * database taken from ILiteDbContext at construction. Every method looks the collection up by that
 * literal name, so the string must match in all of them. The add, range-add, get and update
 * methods catch exceptions and return a RepositoryException as the failure side of the Result. The
 * two remove methods let exceptions reach the caller. None of the async methods awaits anything,
 * so each one does its work synchronously before its task completes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using dalvaLin.Infra.Results;
using dalvaLin.PrinterDataCollector.Domain.Exceptions.IO;
using dalvaLin.PrinterDataCollector.Domain.Features.AddressesToMonitor;
using dalvaLin.PrinterDataCollector.Infra.Data.Common;
using System.Threading.Tasks;
using LiteDB;

namespace dalvaLin.PrinterDataCollector.Infra.Data;

public class AddressToMonitorRepository : IAddressToMonitorRepository
{
    private LiteDatabase _liteDb;

    public AddressToMonitorRepository(ILiteDbContext liteDbContext)
    {
        _liteDb = liteDbContext.Database;
    }

    public async Task<Result<Exception, AddressToMonitor>> AddAsync(AddressToMonitor addressToMonitor)
    {
        try
        {
            _liteDb.GetCollection<AddressToMonitor>("AddressToMonitor").Insert(addressToMonitor);

            return addressToMonitor;
        }
        catch (Exception exception)
        {
            return new RepositoryException("Failed to add an address to monitor to database", exception);
        }
    }

    public async Task<Result<Exception, Unit>> AddRangeAsync(List<AddressToMonitor> addressList)
    {
        try
        {
            var collection = _liteDb.GetCollection<AddressToMonitor>("AddressToMonitor");
            // Items are written one at a time and nothing here wraps the loop in a transaction, so
            // if one item throws, the items already written stay and the error is returned.
            // Duplicates in the list take the same path: for two items named "A", the first is
            // inserted, then the second finds it and updates it.
            foreach (var address in addressList)
            {
                // The existence check is by AddressName, but Update below matches on the document
                // id, so the stored id is copied onto the incoming item for the update to reach the
                // existing record.
                var existing = collection.FindOne(a => a.AddressName.Equals(address.AddressName));
                if (existing == null)
                {
                    collection.Insert(address);
                }
                else
                {
                    // This writes the stored id onto the caller's own object, which keeps that id
                    // after the call.
                    address.Id = existing.Id;
                    collection.Update(address);
                }
            }

            return Unit.Successful;
        }
        catch (Exception e)
        {
            return new RepositoryException("Failed to range-add an address to monitor to database", e);
        }
    }

    public async Task<Result<Exception, IEnumerable<AddressToMonitor>>> GetAll()
    {
        try
        {
            return _liteDb.GetCollection<AddressToMonitor>("AddressToMonitor").FindAll().ToList();
        }
        catch (Exception e)
        {
            return new RepositoryException("Failed to get all address to monitor from database", e);
        }
    }

    public async Task<Result<Exception, AddressToMonitor>> GetByAddressName(string addressName)
    {
        try
        {
            // A name with no match is not turned into an error here; whatever FindOne yields, null
            // included, is what goes into the Result.
            return _liteDb.GetCollection<AddressToMonitor>("AddressToMonitor").FindOne(a => a.AddressName == addressName);
        }
        catch (Exception exception)
        {
            return new RepositoryException("Failed to get an address to monitor by name from database", exception);
        }
    }
    
    public void RemoveAll()
    {
        _liteDb.GetCollection<AddressToMonitor>("AddressToMonitor").DeleteAll();
    }
    
    /// <summary>
    /// Deletes at most one record, the first one FindOne returns, so any other records sharing this
    /// name are left in place.
    /// </summary>
    public void RemoveByAddressName(string addressName)
    {
        var data = _liteDb.GetCollection<AddressToMonitor>("AddressToMonitor");
        var find= data.FindOne(a => a.AddressName == addressName);
         
        if(find != null)
        {
            data.Delete(find.Id);
        }
    }

    public async Task<Result<Exception, AddressToMonitor>> UpdateAsync(AddressToMonitor addressToMonitor)
    {
        try
        {
            // Update matches the stored record by Id, and its boolean result is not checked, so
            // the same instance is returned whether or not a record with that id existed.
            _liteDb.GetCollection<AddressToMonitor>("AddressToMonitor").Update(addressToMonitor);

            return addressToMonitor;
        }
        catch (Exception exception)
        {
            return new RepositoryException("Failed to update: " + addressToMonitor.AddressName +" on database", exception);
        }
    }
    
    
}
