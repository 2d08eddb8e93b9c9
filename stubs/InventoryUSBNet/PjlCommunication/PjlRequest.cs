// Stand-in for the outside USB inventory library (InventoryUSBNet.PjlCommunication): PJL requests
// sent straight to a USB printer by its device path.
namespace InventoryUSBNet.PjlCommunication;

public interface IPjlRequest
{
    /// <summary>Serial number from PJL INFO CONFIG, or null when the printer does not report one.</summary>
    string? InfoConfig(string devicePath);
}

public class PjlRequest : IPjlRequest
{
    public string? InfoConfig(string devicePath)
    {
        // INFO CONFIG lists "KEY=VALUE" lines; printers name the serial SERIALNUMBER or
        // "SERIAL NUMBER".
        foreach (var line in UsbPrinterPort.PjlLines(UsbPrinterPort.PjlQuery(devicePath, "@PJL INFO CONFIG")))
        {
            var pair = line.Split('=', 2);
            if (pair.Length == 2 && pair[0].Replace(" ", "").Trim().Equals("SERIALNUMBER", StringComparison.OrdinalIgnoreCase))
                return pair[1].Trim().Trim('"');
        }
        return null;
    }
}
