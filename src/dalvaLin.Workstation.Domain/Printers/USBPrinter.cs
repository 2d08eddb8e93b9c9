/*
 * Live state of a USB printer: identity, firmware, latest counters and supplies, and the last
 * collection time. That time starts at DateTime.MinValue, so the first check asks for a
 * collection.
 */
using System.Diagnostics.CodeAnalysis;

namespace dalvaLin.Workstation.Domain.Printers;

[ExcludeFromCodeCoverage]
public class USBPrinter
{    
    public List<Counter> CountersList { get; set; } = [];
    public List<Supply> SuppliesList { get; set; } = [];
    public string? PortName { get; set; }
    public string? Manufacturer { get; set; }
    public string? Model { get; set; }
    public string? SerialNumber { get; set; }
    public string? Firmware { get; set; }
    public DateTime LastDataCollected { get; set; }

    public USBPrinter() 
    {
        LastDataCollected = DateTime.MinValue;
    }
    
    /// <summary>
    /// Due when the last collection plus the interval is before local now. For example, last at
    /// 10:00 with 15 minutes becomes due after 10:15.
    /// </summary>
    public bool ShouldCollectInformation(int intervalInMinutes) => LastDataCollected.AddMinutes(intervalInMinutes) < DateTime.Now;

    /// <summary>
    /// Replaces identity and list contents but leaves PortName and LastDataCollected unchanged. The
    /// counter and supply objects end up shared with the source.
    /// </summary>
    public void CopyFrom(USBPrinter source)
    {
        Manufacturer = source.Manufacturer;
        Model = source.Model;
        SerialNumber = source.SerialNumber;
        Firmware = source.Firmware;
        CountersList.Clear();
        CountersList.AddRange(source.CountersList);
        SuppliesList.Clear();
        SuppliesList.AddRange(source.SuppliesList);
    }    

    public void AddCounter(Counter counter)
    {
        // Counters with a zero or negative total are dropped.
        if(counter.Total > 0)
        {
            CountersList.Add(counter);
        }
    }

    public void AddSupply(Supply supply)
    {
        // Null supplies are ignored, and the list stops growing at 30 entries.
        if (supply != null && SuppliesList.Count  < 30)
        {
            SuppliesList.Add(supply);
        }
    }

    public override string ToString() => $"{Manufacturer} - {Model} - {SerialNumber} - {Firmware}";
}
