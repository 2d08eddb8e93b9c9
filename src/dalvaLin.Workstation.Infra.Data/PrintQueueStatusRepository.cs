/*
 * Stores queue pause records per printer in one LiteDB collection, using the database that
 * ILiteDbContext shares. Each method catches any exception and returns it wrapped in a
 * RepositoryException carrying the printer name, so callers check the Result instead of catching.
 * Returned values and exceptions turn into Result through implicit conversion.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LiteDB;
using dalvaLin.Infra.Results;
using dalvaLin.Workstation.Domain.Data;
using dalvaLin.Workstation.Domain.Exceptions;
using dalvaLin.Workstation.Domain.Repository;
using dalvaLin.Workstation.Domain.Spool.Entities;
using dalvaLin.Workstation.Infra.Data.Common;

namespace dalvaLin.Workstation.Infra.Data
{
    public class PrintQueueStatusRepository : IQueuePauseStatusRepository
    {
        private readonly LiteDatabase _liteDb;
        /// <summary>
        /// Every method reads and writes this collection, so renaming it hides the records already
        /// stored under the old name.
        /// </summary>
        private const string COLLECTION_NAME = "PrinterPauseStatus";

        public PrintQueueStatusRepository(ILiteDbContext liteDbContext)
        {
            _liteDb = liteDbContext.Database;
        }

        public Result<Exception, QueuePauseStatus> GetByPrinterName(string printerName)
        {
            try
            {
                // FindOne returns the first record whose PrinterName matches exactly, or null when
                // there is none.
                return _liteDb.GetCollection<QueuePauseStatus>(COLLECTION_NAME)
                    .FindOne(p => p.PrinterName == printerName);
            }
            catch (Exception ex)
            {
                return new RepositoryException($"Failed to get printer status for '{printerName}'", ex);
            }
        }

        public Result<Exception, bool> Upsert(QueuePauseStatus status)
        {
            try
            {
                // LiteDB's Upsert matches on the document Id: it gives true when it inserts a new
                // record and false when it updates an existing one.
                return _liteDb.GetCollection<QueuePauseStatus>(COLLECTION_NAME).Upsert(status);
            }
            catch (Exception ex)
            {
                return new RepositoryException($"Failed to upsert printer status for '{status.PrinterName}'", ex);
            }
        }

        public Result<Exception, bool> DeleteByPrinterName(string printerName)
        {
            try
            {
                ILiteCollection<QueuePauseStatus> collection = _liteDb.GetCollection<QueuePauseStatus>(COLLECTION_NAME);
                QueuePauseStatus? entity = collection.FindOne(p => p.PrinterName == printerName);
                // A missing printer yields false rather than an error, so deleting twice is
                // harmless.
                if (entity == null)
                {
                    return false; // printer does not exist
                }

                // Deletion goes by the Id of the record that was found, so only that first
                // matching record is removed.
                return collection.Delete(entity.Id);
            }
            catch (Exception ex)
            {
                return new RepositoryException($"Failed to delete printer status for '{printerName}'", ex);
            }
        }

        public Result<Exception, IEnumerable<QueuePauseStatus>> GetPausedPrinters()
        {
            try
            {
                // Query.All applies no filter, so every stored record is returned whatever its
                // pause state; ToList runs the query inside the try.
                return _liteDb.GetCollection<QueuePauseStatus>(COLLECTION_NAME).Find(Query.All()).ToList();
            }
            catch (Exception ex)
            {
                return new RepositoryException("Failed to get paused printers", ex);
            }
        }
    }
}
