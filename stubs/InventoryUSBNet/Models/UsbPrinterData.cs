// Stand-in for the outside USB inventory library (InventoryUSBNet): what GetPrivateInformation
// read from a printer. Numbers are kept as the text the printer answered.
namespace InventoryUSBNet.Models;

public class UsbPrinterData
{
    public string Manufacturer { get; set; }
    public string Model { get; set; }
    public string? SerialNumber { get; set; }
    public string? Firmware { get; set; }
    public List<UsbCounter> Counters { get; set; } = [];
    public List<UsbSupply> Supplies { get; set; } = [];
}

public class UsbCounter
{
    public string Type { get; set; }
    public string Number { get; set; }
    public string NumberColor { get; set; }
    public string NumberBlack { get; set; }
}

public class UsbSupply
{
    public string ModelName { get; set; }
    public string SerialNumber { get; set; }
    public string PartNumber { get; set; }
    public string ColorType { get; set; }
    public string Type { get; set; }
    public string StatusPercent { get; set; }
    public string MaxCapacity { get; set; }
}
