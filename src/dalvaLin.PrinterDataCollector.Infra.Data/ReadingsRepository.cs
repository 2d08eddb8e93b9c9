/*
 * Persists Reading records in the LiteDB "Readings" collection and fetches them by age or by
 * printer id. As in the printer store, reads and inserts catch any exception and return it as a
 * RepositoryException in the Result, while Remove lets failures propagate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using LiteDB;
using dalvaLin.PrinterDataCollector.Domain.Exceptions.IO;
using dalvaLin.PrinterDataCollector.Domain.Features.Printers.PrinterReadings;
using dalvaLin.PrinterDataCollector.Infra.Data.Common;
using dalvaLin.Infra.Results;

namespace dalvaLin.PrinterDataCollector.Infra.Data;

public class ReadingsRepository : IReadingsRepository
{
    private LiteDatabase _liteDb;

    public ReadingsRepository(ILiteDbContext liteDbContext)
    {
        _liteDb = liteDbContext.Database;
    }

    public async Task<Result<Exception, Reading>> AddAsync(Reading readings)
    {
        try
        {
            var printerCollection = _liteDb.GetCollection<Reading>("Readings");
            printerCollection.Insert(readings);

            return readings;
        }
        catch (Exception e)
        {
            return new RepositoryException($"Failed to add: {readings} to database", e);
        }
    }

    public async Task<Result<Exception, IEnumerable<Reading>>> GetAllBydate(int daysOld)
    {
        try
        {
            var query = _liteDb
            .GetCollection<Reading>("Readings")
            .Query();

            // Keeps readings at least daysOld days old by local time: with daysOld 30, one
            // collected 40 days ago gives 10 days ago and is kept, while one collected 10 days ago
            // gives 20 days ahead and is dropped.
            var collection = query.Where(x=> x.DataCollected.AddDays(daysOld) <= DateTime.Now).ToArray();

            return collection;
        }
        catch (Exception e)
        {
            return new RepositoryException("Failed to get all Readings from database", e);
        }
    }


    public async Task<Result<Exception, IEnumerable<Reading>>> GetAllByPrinterID(int printerID)
    {
        try
        {
            var query = _liteDb
            .GetCollection<Reading>("Readings")
            .Query();

            var collection = query.Where(r => r.PrinterID == printerID).ToList();

            return collection;
        }
        catch (Exception e)
        {
            return new RepositoryException("Failed to get all Readings by printer from database", e);
        }
    }

    public void Remove(int readingsID)
    {
        // Delete's bool result is dropped, so an unknown id is silently ignored, and with no try
        // block any error reaches the caller.
        _liteDb.GetCollection<Reading>("Readings").Delete(readingsID);
    }
}
