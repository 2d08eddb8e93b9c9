/*
 * Declares event collection either across all printers or for one printer through a
 * caller-supplied communication service, and only the single-printer call yields a Printer.
 */
using dalvaLin.Infra.Results;
using dalvaLin.PrinterDataCollector.Domain.Features.Printers;

namespace dalvaLin.PrinterDataCollector.Application.Features.Events
{
    public interface IDeviceEventsCollectorService
    {
        Task<Result<Exception, Unit>> DoEventCollectorAllPrinters(CancellationToken cancellationToken);

        Task<Result<Exception, Printer>> EventCollector(IPrinterCommunicationService printerCommunicationService, CancellationToken cancellationToken);
    }
}
