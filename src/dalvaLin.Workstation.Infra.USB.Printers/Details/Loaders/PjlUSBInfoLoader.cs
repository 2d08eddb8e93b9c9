/*
 * Reads a device's serial number through the injected PJL request, turning a null reply into an
 * empty string.
 */
using InventoryUSBNet.PjlCommunication;
using dalvaLin.Workstation.Domain.Printers.Details.Loaders;

namespace dalvaLin.Workstation.Infra.USB.Printers.Details.Loaders
{
    public class PjlUSBInfoLoader(IPjlRequest pjlRequest) : IPjlUSBInfoLoader
    {
        private readonly IPjlRequest _pjlRequest = pjlRequest;

        public string GetSerialNumber(string devicePath) => _pjlRequest.InfoConfig(devicePath) ?? string.Empty;
    }
}
