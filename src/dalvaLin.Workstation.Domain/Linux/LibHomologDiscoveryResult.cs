/*
 * A discovery result is a printer list that starts empty. Each printer has a required model,
 * manufacturer, serial, and integer Vid and Pid.
 */
namespace dalvaLin.Workstation.Domain.Linux;

public class LibHomologDiscoveryResult
{
    public List<LibHomologDiscoveryPrinter> Printers { get; set; } = [];
}

public class LibHomologDiscoveryPrinter
{
    public required string Model { get; set; }
    public required string Manufacturer { get; set; }
    public required string SerialNumber { get; set; }
    public required int Vid { get; set; }
    public required int Pid { get; set; }
}
