/*
 * Contract for querying the printer at one monitored address, which is exposed as a property. One
 * method produces a Printer; the others take a Printer and return a Printer or a list of Events.
 * Each reports failure inside Result.
 */
using dalvaLin.Infra.Results;
using dalvaLin.PrinterDataCollector.Domain.Features.AddressesToMonitor;
using dalvaLin.PrinterDataCollector.Domain.Features.Events;

namespace dalvaLin.PrinterDataCollector.Domain.Features.Printers
{
    public interface IPrinterCommunicationService
    {
        AddressToMonitor AddressToMonitor { get; }
        
        Task<Result<Exception, Printer>> GetPrinterProperties();

        Task<Result<Exception, Printer>> LoadPrinterCounters(Printer printer);

        Task<Result<Exception, Printer>> LoadPrinterSupplies(Printer printer);

        Task<Result<Exception, List<Event>>> LoadPrinterEvents(Printer printer);
    }
}
