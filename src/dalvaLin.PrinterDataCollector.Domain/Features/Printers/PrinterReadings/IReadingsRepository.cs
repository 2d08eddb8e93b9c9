/*
 * Storage contract for printer readings, listed per printer ID or by age and removed one at a time
 * by ID.
 */
using dalvaLin.Infra.Results;

namespace dalvaLin.PrinterDataCollector.Domain.Features.Printers.PrinterReadings
{
    public interface IReadingsRepository
    {
        Task<Result<Exception, Reading>> AddAsync(Reading readings);
        Task<Result<Exception, IEnumerable<Reading>>> GetAllByPrinterID(int printerID);
        /// <summary>
        /// The argument is an age in days, not a date.
        /// </summary>
        Task<Result<Exception, IEnumerable<Reading>>> GetAllBydate(int daysOld);
        void Remove(int readingsID);
    }
}
