/*
 * Bundles an Event and a Printer into one mutable object.
 */
namespace dalvaLin.Sdk.DataCollector.Domain.Events;
using dalvaLin.PrinterDataCollector.Domain.Features.Events;
using dalvaLin.PrinterDataCollector.Domain.Features.Printers;
public class PackedEvent
{
    /// <summary>
    /// Both properties stay null until assigned, because default! only silences nullability
    /// warnings.
    /// </summary>
    public Event Event { get; set; } = default!;
    public Printer Printer { get; set; } = default!;
}
