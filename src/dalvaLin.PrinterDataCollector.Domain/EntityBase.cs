/*
 * Shared base that gives each entity an integer Id starting at 0.
 */
namespace dalvaLin.PrinterDataCollector.Domain;

public class EntityBase
{
    public int Id { get; set; }

    public EntityBase()
    {
        Id = 0;
    }
}
