/*
 * Turns one Alert into an Event; EventGenerator returns null when filtered.
 */
using dalvaLin.PrinterDataCollector.Domain.Features.Events;

namespace dalvaLin.PrinterDataCollector.Infra.PrinterEvents.Events
{
    public interface IEventGenerator
    {
        Event GetEvent(Alert alert);
    }
}
