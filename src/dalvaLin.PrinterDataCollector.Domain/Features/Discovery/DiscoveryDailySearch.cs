/*
 * Entity giving a daily search time as separate Hours and Minutes.
 */
namespace dalvaLin.PrinterDataCollector.Domain.Features.Discovery;

public class DiscoveryDailySearch : EntityBase
{
    public int Hours { get; set; }
    public int Minutes { get; set; }
}
