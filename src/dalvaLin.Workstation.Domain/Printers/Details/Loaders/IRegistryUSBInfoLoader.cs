/*
 * Reads a USB port and a serial number for a device registry key.
 */
namespace dalvaLin.Workstation.Domain.Printers.Details.Loaders;
public interface IRegistryUSBInfoLoader
{
    string LoadUSBPortFromRegistry(string deviceRegKey);
    string LoadSerialNumberFromRegistry(string deviceRegKey);
}
