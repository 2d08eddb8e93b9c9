/*
 * Builds a PnPEntity from a device ID and class GUID by deriving its device path and registry key,
 * then asking the registry loader for its port name.
 */
using dalvaLin.Workstation.Domain.Printers.Details.Loaders;
using dalvaLin.Workstation.Domain.Printers.PnPEntities;

namespace dalvaLin.Workstation.Infra.USB.Printers.PnPEntities.Factories
{
    public class PnPEntityFactory(IRegistryUSBInfoLoader registryInfoLoader) : IPnPEntityFactory
    {
        private readonly IRegistryUSBInfoLoader _registryInfoLoader = registryInfoLoader;
        private readonly string _usbDevicesSubKey = @"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Control\DeviceClasses\";

        public PnPEntity Create(string deviceID, string deviceClassGuid)
        {
            var devicePath = @"\\?\" + deviceID.Replace(@"\", "#", StringComparison.Ordinal) + "#" + deviceClassGuid;
            // This also rewrites the backslashes of the "\\?\" prefix: for ID USB\A\B and class
            // {g}, devicePath is \\?\USB#A#B#{g} and deviceKey is ##?#USB#A#B#{g}.
            var deviceKey = devicePath.Replace(@"\", "#", StringComparison.Ordinal);
            var deviceRegKey = _usbDevicesSubKey + deviceClassGuid + @"\" + deviceKey + @"\#\Device Parameters";

            return new PnPEntity()
            {
                DevicePath = devicePath,
                PortName = _registryInfoLoader.LoadUSBPortFromRegistry(deviceRegKey),
                DeviceRegKey = deviceRegKey
            };
        }
    }
}
