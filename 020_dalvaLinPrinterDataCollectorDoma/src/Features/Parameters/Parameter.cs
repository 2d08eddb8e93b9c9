namespace dalvaLin.PrinterDataCollector.Domain.Features.Parameters;

/// <summary>
/// A stored name/value pair. Values are kept as text, and callers parse them.
/// </summary>
public class Parameter : EntityBase
{
    public string Name { get; set; }
    public string Value { get; set; }
}
