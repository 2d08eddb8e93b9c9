/*
 * One supply reading: description, part number, color, load status, serial, type, capacity and
 * read time. Strings stay null unless set.
 */
using System.Diagnostics.CodeAnalysis;

namespace dalvaLin.Workstation.Domain.Printers;

[ExcludeFromCodeCoverage]
public class Supply
{
    public string Description { get; set; }
    public string PartNumber { get; set; }
    public string Color { get; set; }
    public int LoadStatus { get; set; }
    public string SerialNumber { get; set; }
    public string Type { get; set; }
    public int MaxCapacity { get; set; }
    public DateTime ReadAt { get; set; }
}
