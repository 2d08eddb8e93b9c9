// Stand-in for the outside USB inventory library (InventoryUSBNet): identity and private data of a
// USB printer read from its device path.
using InventoryUSBNet.Models;

namespace InventoryUSBNet;

public interface IInventoryUsb
{
    string GetManufacturer(string devicePath);
    string GetModel(string devicePath);
    UsbPrinterData GetPrivateInformation(string manufacturer, string model, string devicePath);
}
