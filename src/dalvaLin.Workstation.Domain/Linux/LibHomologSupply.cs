/*
 * One supply reading with its read time, capacity and percent status. Its descriptive strings
 * default to empty rather than null.
 */
namespace dalvaLin.Workstation.Domain.Linux;

public class LibHomologSupply
{
    public DateTime DateTimeRead { get; set; }
    public int MaxCapacity { get; set; }
    public int StatusPercent { get; set; }
    public string ColorType { get; set; } = string.Empty;
    public string ModelName { get; set; } = string.Empty;
    public string PartNumber { get; set; } = string.Empty;
    public string SerialNumber { get; set; } = string.Empty;
    public string Type { get; set; } = string.Empty;
}
