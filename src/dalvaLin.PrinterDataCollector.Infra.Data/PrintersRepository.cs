/*
 * Stores and looks up Printer records in the "Printers" collection of a LiteDB database taken from
 * an ILiteDbContext. Each method opens the collection by name, makes one LiteDB call and turns
 * either the entity or a RepositoryException wrapping the caught error into a Result, so callers
 * check the result instead of catching. No method awaits anything, so all work runs synchronously
 * and the returned task is already complete.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using LiteDB;
using dalvaLin.PrinterDataCollector.Domain.Exceptions.IO;
using dalvaLin.PrinterDataCollector.Domain.Features.Printers;
using dalvaLin.PrinterDataCollector.Infra.Data.Common;
using dalvaLin.Infra.Results;

namespace dalvaLin.PrinterDataCollector.Infra.Data;

public class PrintersRepository : IPrintersRepository
{
    /// <summary>
    /// Database handle taken from the context and used by every method; this class never disposes
    /// it.
    /// </summary>
    private LiteDatabase _liteDb;

    public PrintersRepository(ILiteDbContext liteDbContext)
    {
        _liteDb = liteDbContext.Database;
    }

    public async Task<Result<Exception, Printer>> AddAsync(Printer printer)
    {
        try
        {
            var printerCollection = _liteDb.GetCollection<Printer>("Printers");
            printerCollection.Insert(printer);

            return printer;
        }
        catch (Exception e)
        {
            return new RepositoryException($"Failed to add: {printer} to database", e);
        }
    }

    public async Task<Result<Exception, IEnumerable<Printer>>> GetAll()
    {
        try
        {
            var query = _liteDb.GetCollection<Printer>("Printers");
            var collection = query.FindAll().ToList();

            return collection;
        }
        catch (Exception e)
        {
            return new RepositoryException("Failed to get all printers from database", e);
        }
    }

    public async Task<Result<Exception, Printer>> GetByMacaddress(string macAdress)
    {
        try
        {
            // LiteDB's FindOne gives null when no printer has that MAC address, and that null is
            // what gets returned.
            var printer = _liteDb.GetCollection<Printer>("Printers")
                .FindOne(p => p.Macaddress.Equals(macAdress));

            return printer;
        }
        catch (Exception e)
        {
            return new RepositoryException($"Failed to get printer by macaddress: {macAdress} from database", e);
        }
    }

    public async Task<Result<Exception, Printer>> GetBySerialNumber(string serialNumber)
    {
        try
        {
            var printer = _liteDb.GetCollection<Printer>("Printers")
                .FindOne(p => p.SerialNumber.Equals(serialNumber));

            return printer;
        }
        catch (Exception e)
        {
            return new RepositoryException($"Failed to get printer by serial number: {serialNumber} from database", e);
        }
    }

    public async Task<Result<Exception, Printer>> UpdateAsync(Printer printer)
    {
        try
        {
            var printerCollection = _liteDb.GetCollection<Printer>("Printers");

            // LiteDB's Update reports a missing document by returning false rather than throwing;
            // that value is ignored, so the printer comes back as success even when nothing
            // matched.
            printerCollection.Update(printer);

            return printer;
        }
        catch (Exception e)
        {
            return new RepositoryException($"Failed to update: {printer} on database", e);
        }
    }
}
