namespace dalvaLin.PrinterDataCollector.Domain.Features.Counters;

/// <summary>
/// Represents a printer counter, such as pages printed or scanned.
/// </summary>
public class Counter : EntityBase
{

    /// <inheritdoc cref="Quantity.Total"/>
    public int Total { get; set; }

    /// <inheritdoc cref="Quantity.Mono"/>
    public int Mono { get; set; }

    /// <inheritdoc cref="Quantity.Color"/>
    public int Color { get; set; }

    /// <summary>
    /// Describes the operation type, eg: Print.
    /// Use <see cref="CounterTypes"/>
    /// </summary>
    public string Type { get; set; }
}
