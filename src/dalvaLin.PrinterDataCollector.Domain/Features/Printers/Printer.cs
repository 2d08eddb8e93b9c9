/*
 * Printer entity holding identity, descriptive and capability fields, plus attached SNMP settings,
 * counters, supplies and events that are left out of its JSON form. LastDataCollected drives the
 * collection schedule through ShouldCollectInformation. CopyFrom refreshes an instance from
 * another one's values without touching its Id or attached data.
 */
using dalvaLin.PrinterDataCollector.Domain.Features.Counters;
using dalvaLin.PrinterDataCollector.Domain.Features.Events;
using dalvaLin.PrinterDataCollector.Domain.Features.SnmpEntries;
using dalvaLin.PrinterDataCollector.Domain.Features.Supplies;
using Newtonsoft.Json;

namespace dalvaLin.PrinterDataCollector.Domain.Features.Printers;

public class Printer : EntityBase
{
    /// <summary>
    /// Hides EntityBase.Id, so code holding a Printer as EntityBase reads the separate base Id
    /// instead.
    /// </summary>
    public new int Id { get; set; }
    public string AddressName { get; set; }
    public string Model { get; set; }
    public string Brand { get; set; }
    public string SerialNumber { get; set; }
    public string Macaddress { get; set; }
    public string FirmwareVersion { get; set; }
    public string Tag { get; set; }
    public string Location { get; set; }
    public string Contact { get; set; }
    public string PrinterNameFromMib { get; set; }
    public bool IsColor { get; set; }
    public bool IsScan { get; set; }
    public bool IsFax { get; set; }
    public bool IsCopier { get; set; }
    public bool IsPrint { get; set; }
    public bool IsDuplex { get; set; }
    [JsonIgnore]
    public SnmpEntry Snmpentry { get; set; }
    [JsonIgnore]
    public List<Counter> CountersList { get; set; }
    [JsonIgnore]
    public List<Supply> SuppliesList { get; set; }
    [JsonIgnore]
    public List<Event> EventsList { get; set; }
    public DateTime LastDataCollected { get; set; }
    public Printer()
    {
        // MinValue makes ShouldCollectInformation return true on the first check for any
        // non-negative interval.
        LastDataCollected = DateTime.MinValue;
    }

    /// <summary>
    /// Strict comparison: if the last collection was at 10:00 with a 15-minute interval, it returns
    /// false at exactly 10:15 and true just after.
    /// </summary>
    public bool ShouldCollectInformation(int intervalInMinutes)
    {
        return (LastDataCollected.AddMinutes(intervalInMinutes) < DateTime.Now);
    }

    /// <summary>
    /// Copies every descriptive and capability field and LastDataCollected, but not Id, Snmpentry
    /// or the three lists. A null argument throws NullReferenceException.
    /// </summary>
    public void CopyFrom(Printer newPrinter)
    {
        AddressName = newPrinter.AddressName;
        Brand = newPrinter.Brand;
        Contact = newPrinter.Contact;
        FirmwareVersion = newPrinter.FirmwareVersion;
        IsColor = newPrinter.IsColor;
        IsCopier = newPrinter.IsCopier;
        IsDuplex = newPrinter.IsDuplex;
        IsFax = newPrinter.IsFax;
        IsPrint = newPrinter.IsPrint;
        IsScan = newPrinter.IsScan;
        Location = newPrinter.Location;
        Macaddress = newPrinter.Macaddress;
        Model = newPrinter.Model;
        PrinterNameFromMib = newPrinter.PrinterNameFromMib;
        SerialNumber = newPrinter.SerialNumber;
        Tag = newPrinter.Tag;
        LastDataCollected = newPrinter.LastDataCollected;
    }

    public override String ToString()
    {
        return $"{Brand} {Model} - {SerialNumber} - {AddressName} - {Macaddress}";
    }
}
