/*
 * Reads the serial number and USB port values from a device's registry key through the injected
 * adapter, returning an empty string whenever the value is absent.
 */
using dalvaLin.Workstation.Domain.Printers.Details.Loaders;
using dalvaLin.Workstation.Infra.Registry;
using System.Globalization;

namespace dalvaLin.Workstation.Infra.USB.Printers.Details.Loaders
{
    public class RegistryUSBInfoLoader(IRegistryAdapter registryAdapter) : IRegistryUSBInfoLoader
    {
        private readonly IRegistryAdapter _registryAdapter = registryAdapter;

        public string LoadSerialNumberFromRegistry(string deviceRegKey)
        {
            string name = "Serial Number";
            var value = _registryAdapter.GetValue(deviceRegKey, name, null);
            return value == null ? string.Empty : (string)value;
        }

        public string LoadUSBPortFromRegistry(string deviceRegKey)
        {
            object? portValue = _registryAdapter.GetValue(deviceRegKey, "Port Number", null);
            if (portValue == null)
            {
                return string.Empty;
            }
            var usbPort = (int)portValue;
            // Pads the port to at least three digits, so a stored 5 yields "usb005" while 1234
            // yields "usb1234"; the cast above needs the stored value to be a boxed int.
            return "usb" + usbPort.ToString("D3", CultureInfo.CurrentCulture);
        }
    }
}
