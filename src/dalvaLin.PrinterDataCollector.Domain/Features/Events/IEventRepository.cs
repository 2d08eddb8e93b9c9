/*
 * Storage contract for printer events. The two open-event queries take a printer ID, and
 * RetrieveAllByStatus also filters by the closed flag. Both delete methods return void, so callers
 * have nothing to await and no Result to check.
 */
using dalvaLin.Infra.Results;
using dalvaLin.PrinterDataCollector.Domain.Features.Printers;

namespace dalvaLin.PrinterDataCollector.Domain.Features.Events
{
    public interface IEventRepository
    {
        Task<Result<Exception, Event>> AddAsync(Event eventAlert);
        Task<Result<Exception, Event>> UpdateAsync(Event eventAlert);
        Task<Result<Exception, IEnumerable<Event>>> GetAll();
        void DeleteAsync(Event eventAlert);
        void DeleteAsyncByPrinterDevice(Printer printer);
        Task<Result<Exception, IEnumerable<Event>>> RetrieveAllByStatus(int pdId, bool isClosed);
        Task<Result<Exception, IEnumerable<Event>>> GetAllOpenEventsByPrinter(int printerdId);
    }
}
