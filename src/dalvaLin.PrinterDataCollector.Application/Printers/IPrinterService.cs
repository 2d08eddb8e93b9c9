/*
 * Declares printer lookup, update and listing; GetPrinter takes a Printer rather than an id, and
 * every call returns a Result.
 */
using dalvaLin.Infra.Results;
using dalvaLin.PrinterDataCollector.Domain.Features.Printers;

namespace dalvaLin.PrinterDataCollector.Application.Features.Printers
{
    public interface IPrinterService
    {
        Task<Result<Exception, Printer>> GetPrinter(Printer printer);

        Task<Result<Exception, Printer>> Update(Printer printer);

        Task<Result<Exception, IEnumerable<Printer>>> GetAll();
    }
}
