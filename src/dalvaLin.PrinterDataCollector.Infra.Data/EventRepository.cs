/*
 * Keeps Event records in the LiteDB collection "Event" of the context's shared database, keyed by
 * Id and linked to printers through PrinterDeviceID. Adds, updates and reads report failures as
 * RepositoryException results, while the delete methods have no catch and let exceptions reach the
 * caller. A printer's open events are those whose IsClosed is false, found through the general
 * status query.
 */
using LiteDB;
using dalvaLin.Infra.Results;
using dalvaLin.PrinterDataCollector.Domain.Exceptions.IO;
using dalvaLin.PrinterDataCollector.Domain.Features.Events;
using dalvaLin.PrinterDataCollector.Domain.Features.Printers;
using dalvaLin.PrinterDataCollector.Infra.Data.Common;

namespace dalvaLin.PrinterDataCollector.Infra.Data
{
    public class EventRepository : IEventRepository
    {
        private LiteDatabase _liteDb;
        public EventRepository(ILiteDbContext liteDbContext)
        {
            _liteDb = liteDbContext.Database;
        }

        public async Task<Result<Exception, Event>> AddAsync(Event eventAlert)
        {
            try
            {
                _liteDb.GetCollection<Event>("Event").Insert(eventAlert);
                return eventAlert;
            }
            catch (Exception e)
            {
                return new RepositoryException($"Failed to add event {eventAlert} to database", e);
            }
        }

        /// <summary>
        /// Despite its name this is synchronous and void. It deletes by the event's Id, so only
        /// that field of the object matters.
        /// </summary>
        public void DeleteAsync(Event eventAlert)
        {
            _liteDb.GetCollection<Event>("Event").Delete(eventAlert.Id);
        }

        /// <summary>
        /// Removes every event stored for the printer.
        /// </summary>
        public void DeleteAsyncByPrinterDevice(Printer printer)
        {
            // The matches are copied to a list before any delete, so removal never happens while
            // the query is still being enumerated.
            var events = _liteDb.GetCollection<Event>("Event").Find(a => a.PrinterDeviceID == printer.Id).ToList();
            foreach (var item in events)
                _liteDb.GetCollection<Event>("Event").Delete(item.Id);
        }

        public async Task<Result<Exception, IEnumerable<Event>>> GetAll()
        {
            try
            {
                return _liteDb.GetCollection<Event>("Event").FindAll().ToList();
            }
            catch (Exception e)
            {
                return new RepositoryException("Failed to get all events from database", e);
            }
            
        }

        /// <summary>
        /// Passing false selects the events that are still open.
        /// </summary>
        public Task<Result<Exception, IEnumerable<Event>>> GetAllOpenEventsByPrinter(int printerdId)
        {
            return RetrieveAllByStatus(printerdId, false);
        }

        public async Task<Result<Exception, IEnumerable<Event>>> RetrieveAllByStatus(int printerId, bool isClosed)
        {
            try
            {
                // FindAll loads every event and filters in memory, so cost grows with the whole
                // collection. For example, printerId 3 with isClosed true yields only the closed
                // events of printer 3.
                return _liteDb.GetCollection<Event>("Event").FindAll().Where(x => x.PrinterDeviceID == printerId && x.IsClosed == isClosed).ToList();
            }
            catch (Exception e)
            {
                return new RepositoryException($"Failed to get event by printer id {printerId} from database", e); ;
            }
        }

        public async Task<Result<Exception, Event>> UpdateAsync(Event eventAlert)
        {
            try
            {
                // Success is returned whether or not a stored document with that Id existed.
                _liteDb.GetCollection<Event>("Event").Update(eventAlert);
                return eventAlert;
            }
            catch (Exception e)
            {
                return new RepositoryException($"Failed to update events {eventAlert} on database", e);
            }
        }
    }
}
