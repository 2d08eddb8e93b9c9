/*
 * Data collected for one printer: counter and supply lists that start empty, capability flags, and
 * identity strings. The identity strings default to empty rather than null, so readers need no
 * null checks on them.
 */
namespace dalvaLin.Workstation.Domain.Linux;

public class LibHomologPrinterData
{
    public List<LibHomologCounter> Counters { get; set; } = [];
    public List<LibHomologSupply> Supplies { get; set; } = [];
    public bool IsColor { get; set; }
    public bool IsCopier { get; set; }
    public bool IsDuplex { get; set; }
    public bool IsFax { get; set; }
    public bool IsScan { get; set; }
    public bool IsLargeMedia { get; set; }
    public string Model { get; set; } = string.Empty;
    public string Manufacturer { get; set; } = string.Empty;
    public string SerialNumber { get; set; } = string.Empty;
    public string Firmware { get; set; } = string.Empty;
}
