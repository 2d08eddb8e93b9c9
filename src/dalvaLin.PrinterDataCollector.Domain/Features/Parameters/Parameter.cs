/*
 * Name/value setting entity; CollectionName returns the fixed name "Parameter".
 */
namespace dalvaLin.PrinterDataCollector.Domain.Features.Parameters;

public class Parameter : EntityBase
{
    public static string CollectionName => "Parameter";

    public string Name { get; set; }
    public string Value { get; set; }
}
