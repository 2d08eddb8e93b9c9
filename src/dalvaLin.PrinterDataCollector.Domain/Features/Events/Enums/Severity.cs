/*
 * Alert severities. The numbering skips 2, so casting 2 yields an unnamed value.
 */
namespace dalvaLin.PrinterDataCollector.Domain.Features.Events.Enums;

public enum Severity
{
    Other = 1,
    Critical = 3,
    Warning = 4,
    WarningBinaryChangedEvent = 5
}
