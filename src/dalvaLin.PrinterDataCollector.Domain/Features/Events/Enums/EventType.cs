/*
 * Event categories with fixed numbers from 7 to 15. There is no member for 10 or 11.
 */
namespace dalvaLin.PrinterDataCollector.Domain.Features.Events.Enums;

public enum EventType
{
    PrinterOffline = 7,
    PrinterNoPaper = 8,
    PrinterNoTonner = 9,
    PrinterJammed = 12,
    PrinterOtherProblem = 13,
    PrinterWarningProblem = 14,
    PrinterCriticalWarning = 15
}
