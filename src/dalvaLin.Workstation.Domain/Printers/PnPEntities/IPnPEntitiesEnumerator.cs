/*
 * Returns a list of PnPEntity items synchronously, taking no filter argument.
 */
namespace dalvaLin.Workstation.Domain.Printers.PnPEntities;

public interface IPnPEntitiesEnumerator
{
    List<PnPEntity> Enumerate();
}
