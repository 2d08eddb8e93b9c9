// Stand-in for the outside USB inventory library (InventoryUSBNet): manufacturer and model come
// from the IEEE 1284 device ID; the private information (serial, firmware, page counter) from the
// device ID and PJL INFO queries on the same device path.
using InventoryUSBNet.Models;

namespace InventoryUSBNet;

public class InventoryUsb : IInventoryUsb
{
    public string GetManufacturer(string devicePath) =>
        UsbPrinterPort.ReadDeviceId(devicePath).GetValueOrDefault("MFG", string.Empty);

    public string GetModel(string devicePath) =>
        UsbPrinterPort.ReadDeviceId(devicePath).GetValueOrDefault("MDL", string.Empty);

    public UsbPrinterData GetPrivateInformation(string manufacturer, string model, string devicePath)
    {
        var deviceId = UsbPrinterPort.ReadDeviceId(devicePath);
        var data = new UsbPrinterData
        {
            Manufacturer = manufacturer,
            Model = model,
            SerialNumber = deviceId.GetValueOrDefault("SN") ?? deviceId.GetValueOrDefault("SERN"),
            Firmware = deviceId.GetValueOrDefault("REV") ?? deviceId.GetValueOrDefault("FWVER")
        };

        // PJL INFO PAGECOUNT answers the total of printed pages, e.g. "PAGECOUNT=1234" or "1234".
        var pageCount = UsbPrinterPort.PjlLines(UsbPrinterPort.PjlQuery(devicePath, "@PJL INFO PAGECOUNT"))
            .Select(l => l.Contains('=') ? l.Split('=', 2)[1] : l)
            .FirstOrDefault();
        if (!string.IsNullOrEmpty(pageCount))
            data.Counters.Add(new UsbCounter { Number = pageCount.Trim(), Type = "Total" });

        return data;
    }
}
