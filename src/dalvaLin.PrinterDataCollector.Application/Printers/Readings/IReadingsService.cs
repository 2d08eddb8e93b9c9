/*
 * Declares reading operations: adding from a Printer, listing by printer id and removing by
 * reading id or by age in days; AddReading reports with a bool and Remove with nothing, unlike the
 * two Result-returning methods.
 */
using dalvaLin.Infra.Results;
using dalvaLin.PrinterDataCollector.Domain.Features.Printers;
using dalvaLin.PrinterDataCollector.Domain.Features.Printers.PrinterReadings;

namespace dalvaLin.PrinterDataCollector.Application.Features.Printers.Readings
{
    public interface IReadingsService
    {
        bool AddReading(Printer printer);

        Task<Result<Exception, IEnumerable<Reading>>> GetAllByPrinterID(int printerID);

        Task<Result<Exception, bool>> RemoveByDaysOldAsync(int daysOld);
        void Remove(int readingsID);
    }
}
