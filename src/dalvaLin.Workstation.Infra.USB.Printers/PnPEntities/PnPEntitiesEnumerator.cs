/*
 * Lists USB printers and scanners as PnPEntity objects by querying WMI once per service name and
 * passing each device ID, with the class GUID for that kind, to the factory. Printers are appended
 * before scanners into one shared list, and nothing is deduplicated, so an ID returned by both
 * queries yields two entries; if neither query matches, the list is empty.
 */
using dalvaLin.Workstation.Domain.Printers.PnPEntities;
using dalvaLin.Workstation.Infra.USB.Printers.PnPEntities.DevicePath;
using dalvaLin.Workstation.Infra.USB.Printers.PnPEntities.Factories;

namespace dalvaLin.Workstation.Infra.USB.Printers.PnPEntities
{
    public class PnPEntitiesEnumerator(IPnPEntityFactory pnpEntityFactory, IDevicePathEnumerator devicePathEnumerator) : IPnPEntitiesEnumerator
    {
        private readonly IPnPEntityFactory _pnpEntityFactory = pnpEntityFactory;
        private readonly IDevicePathEnumerator _devicePathEnumerator = devicePathEnumerator;
        private readonly string _usbDeviceClassGuid = "{28d78fad-5a12-11d1-ae5b-0000f803a8c2}";
        private readonly string _usbScanClassGuid = "{6bdd1fc6-810f-11d0-bec7-08002be2092f}";

        public List<PnPEntity> Enumerate()
        {
            var pnpEntities = new List<PnPEntity>();

            EnumPrinters(pnpEntities);
            EnumScanners(pnpEntities);

            return pnpEntities;
        }

        private void EnumPrinters(List<PnPEntity> destination)
        {
            var query = "Select * From Win32_PnPEntity Where Service='usbprint'";
            // Each device ID found becomes one entity built with the printer class GUID; the
            // scanner method mirrors this with its own service filter and GUID.
            foreach (var devicePath in _devicePathEnumerator.Enumerate(query))
            {
                destination.Add(_pnpEntityFactory.Create(devicePath, _usbDeviceClassGuid));
            }
        }
        private void EnumScanners(List<PnPEntity> destination)
        {
            var query = "Select * From Win32_PnPEntity Where Service='usbscan'";
            foreach (var devicePath in _devicePathEnumerator.Enumerate(query))
            {
                destination.Add(_pnpEntityFactory.Create(devicePath, _usbScanClassGuid));
            }
        }
    }
}
