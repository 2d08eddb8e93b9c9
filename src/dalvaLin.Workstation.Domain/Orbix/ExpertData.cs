/*
 * Descriptive printer payload whose schema version is fixed at "1.0.0" in the constructor and
 * read-only afterwards. Both factory methods build it from a live USBPrinter or a stored Reading.
 * They copy only firmware and port name and set the type to "Local". All other strings stay null
 * and all flags stay false.
 */
using dalvaLin.Workstation.Domain.Printers;
using dalvaLin.Workstation.Domain.Readings;
using System.Text.Json.Serialization;

namespace dalvaLin.Workstation.Domain.Orbix;

public class ExpertData
{
    public string SchemaVersion { get; }
    public string? NameCollected { get; set; }
    public string? PrinterType { get; set; }
    public string? AddressName { get; set; }
    public string? PortAddress { get; set; }
    public string? MACAddress { get; set; }
    public string? SubnetMask { get; set; }
    public string? Firmware { get; set; }
    public string? Location { get; set; }
    public string? Contact { get; set; }
    public bool IsCopier { get; set; }
    public bool IsFax { get; set; }
    public bool IsColor { get; set; }
    public bool IsScan { get; set; }
    public bool IsDuplex { get; set; }
    public bool IsPrint { get; set; }

    public ExpertData()
    {
        SchemaVersion = "1.0.0";
    }

    public static ExpertData ConvertToExpertData(USBPrinter printer)
    {
        return new ExpertData { Firmware = printer.Firmware, PortAddress = printer.PortName, PrinterType = "Local" };
    }

    /// <summary>
    /// Mirrors the USBPrinter overload, so a stored reading yields the same payload its printer
    /// would.
    /// </summary>
    public static ExpertData ConvertToExpertData(Reading reading)
    {
        return new ExpertData { Firmware = reading.Firmware, PortAddress = reading.PortName, PrinterType = "Local" };
    }
}
