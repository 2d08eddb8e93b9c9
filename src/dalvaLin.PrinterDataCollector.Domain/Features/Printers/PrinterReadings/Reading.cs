using dalvaLin.PrinterDataCollector.Domain.Features.Counters;
using dalvaLin.PrinterDataCollector.Domain.Features.Supplies;

namespace dalvaLin.PrinterDataCollector.Domain.Features.Printers.PrinterReadings;

/// <summary>
/// Represents a point in time, containing all printer status data at the given time.
/// </summary>
public class Reading : EntityBase
{
    /// <summary>
    /// PrinterID is the owning printer's Id and is separate from this reading's own Id.
    /// </summary>
    public int PrinterID { get; set; }
    public DateTime DataCollected { get; set; }
    public List<Counter> CountersList { get; set; }
    public List<Supply> SuppliesList { get; set; }

    /// <summary>
    /// Uses ?. so that an unset list prints as blank rather than throwing.
    /// </summary>
    public override string ToString()
    {
        return $"{DataCollected}  - Counters: {CountersList?.Count} - Supplies: {SuppliesList?.Count}";
    }
}
