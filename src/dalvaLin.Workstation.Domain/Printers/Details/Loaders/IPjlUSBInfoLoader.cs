/*
 * Returns a serial number string for a given device path.
 */
namespace dalvaLin.Workstation.Domain.Printers.Details.Loaders;

public interface IPjlUSBInfoLoader
{
    string GetSerialNumber(string devicePath);
}
