/*
 * Pairs each agent's operating-system service name with the display name shown for it. Every
 * display name is TORRELIO - followed by words, while each service name is a single token. Some
 * service names start with TORRELIO and others with TormeTro. PrintQueue, Computer and Software
 * equal their ExeNames executable names without the .exe.
 */
using System.Diagnostics.CodeAnalysis;

namespace dalvaLin.DCA.Domain.Features.Services.Appsettings.Commons;

[ExcludeFromCodeCoverage(Justification = "Classe sem lógica, apenas valores constanntes. Sem necessidade de testes.")]
public static class ServiceNames
{
    /// <summary>
    /// The service name has no spaces or hyphen, while the display name carries the "TORRELIO - "
    /// prefix. Renaming either one breaks the match with services that are already installed.
    /// </summary>
    public const string PrintQueue      = "TormeTroQueue";
    public const string PrintQueueDisplayName = "TORRELIO - Print Queue";

    public const string ThermalUSB      = "TORRELIOThermalMonitorUSB";
    public const string ThermalUSBDisplayName = "TORRELIO - Thermal Monitor USB";

    public const string Thermal         = "TORRELIOThermalMonitor";
    public const string ThermalDisplayName = "TORRELIO - Thermal Monitor";

    public const string Printer         = "TormeTroerMonitor";
    public const string PrinterDisplayName = "TORRELIO - Printer Monitor";

    /// <summary>
    /// Directories and ExeNames call this USB agent WorkstationAgentUSB, but its display name here
    /// says Printer Monitor USB.
    /// </summary>
    public const string PrinterUSB      = "TormeTroerUsbMonitor";
    public const string PrinterUSBDisplayName = "TORRELIO - Printer Monitor USB";

    public const string Computer        = "TORRELIOComputerMonitor";
    public const string ComputerDisplayName = "TORRELIO - Computer Monitor";

    public const string QueuesMonitor   = "TORRELIOQueuesMonitor";
    public const string QueuesMonitorDisplayName = "TORRELIO - Queues Monitor";

    public const string SupplyWatch     = "TORRELIOSupplyWatch";
    public const string SupplyWatchDisplayName = "TORRELIO - Supply Watch";

    public const string Software        = "TORRELIOSoftwareMonitor";
    public const string SoftwareDisplayName = "TORRELIO - Software Monitor";
}
