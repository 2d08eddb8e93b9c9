namespace dalvaLin.PrinterDataCollector.Domain.Features.Supplies;

/// <summary>
/// Represents a printer consumable supply, such as ink cartridges or toner.
/// </summary>
public class Supply:EntityBase
{

    /// <summary>
    /// The supply name.
    /// </summary>
    public string Description { get; set; }

    /// <summary>
    /// The supply manufacturer reference number
    /// </summary>
    public string PartNumber { get; set; }

    /// <summary>
    /// The supply color, values for black, unknown ROP3 code, cyan...
    /// </summary>
    public string Color { get; set; }

    /// <summary>
    /// The supply level, remaining supply amount expressed in MaxCapacity.
    /// </summary>
    public int LoadStatus { get; set; }

    /// <summary>
    /// The supply serial number.
    /// </summary>
    public string SerialNumber { get; set; }

    /// <summary>
    /// The supply kind, toner or ink.
    /// </summary>
    public string Type { get; set; }

    /// <summary>
    /// The level of the supply when it is full, full reservoir.
    /// </summary>
    public int MaxCapacity { get; set; }

}
