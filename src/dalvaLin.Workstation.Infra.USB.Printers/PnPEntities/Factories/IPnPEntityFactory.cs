/*
 * Abstraction that builds a PnPEntity from a device ID and class GUID.
 */
using dalvaLin.Workstation.Domain.Printers.PnPEntities;

namespace dalvaLin.Workstation.Infra.USB.Printers.PnPEntities.Factories
{
    public interface IPnPEntityFactory
    {
        PnPEntity Create(string deviceID, string deviceClassGuid);
    }
}
