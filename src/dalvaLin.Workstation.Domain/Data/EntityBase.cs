/*
 * Base for stored entities, giving each an integer Id starting at zero.
 */
namespace dalvaLin.Workstation.Domain.Data;

public class EntityBase
{
    public int Id { get; set; }
    public EntityBase() { Id = 0; }
}
