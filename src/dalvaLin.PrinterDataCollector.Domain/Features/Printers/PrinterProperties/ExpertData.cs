/*
 * Export shapes for printer data. Both get SchemaVersion "1.0.0" in their constructor and have no
 * setter for it. ExpertData takes a printer's descriptive and capability fields through
 * ConvertToExpertData, while RawData holds counter and supply lists.
 */
using dalvaLin.PrinterDataCollector.Domain.Features.Counters;
using dalvaLin.PrinterDataCollector.Domain.Features.Supplies;


namespace dalvaLin.PrinterDataCollector.Domain.Features.Printers.PrinterProperties;

public class ExpertData
{
    public string SchemaVersion { get; }
    public string NameCollected { get; set; }
    public string PrinterType { get; set; }
    public string AddressName { get; set; }
    public string PortAddress { get; set; }
    public string MACAddress { get; set; }
    public string SubnetMask { get; set; }
    public string Firmware { get; set; }
    public string Location { get; set; }
    public string Contact { get; set; }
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

    /// <summary>
    /// Maps field by field. PrinterType is always "Network", PortAddress and SubnetMask are empty,
    /// and Brand, Model, SerialNumber and Id are not carried over. A null printer throws
    /// NullReferenceException.
    /// </summary>
    public static ExpertData ConvertToExpertData(Printer printer)
    {
        return new ExpertData
        {
            Contact = printer.Contact,
            Firmware = printer.FirmwareVersion,
            AddressName = printer.AddressName,
            IsColor = printer.IsColor,
            IsCopier = printer.IsCopier,
            IsDuplex = printer.IsDuplex,
            IsFax = printer.IsFax,
            IsPrint = printer.IsPrint,
            IsScan = printer.IsScan,
            Location = printer.Location,
            MACAddress = printer.Macaddress,
            PortAddress = "",
            NameCollected= printer.PrinterNameFromMib,
            PrinterType= "Network",
            SubnetMask = ""
        };
    }

}


public class RawData
{
    public string SchemaVersion { get; }

    /// <summary>
    /// Both lists stay null unless assigned, because the constructor does not create them.
    /// </summary>
    public List<Counter> Counters { get; set; }
    public List<Supply> Supplies { get; set; }


    public RawData()
    {
        SchemaVersion = "1.0.0";
    }

}
