/*
 * Training levels numbered 1 to 7 with no gaps, with Other and Unknown first.
 */
namespace dalvaLin.PrinterDataCollector.Domain.Features.Events.Enums;

public enum TrainingLevel
{
    Other = 1,
    Unknown = 2,
    Untrained = 3,
    Trained = 4,
    FieldService = 5,
    Management = 6,
    NoInterventionRequired = 7
}
