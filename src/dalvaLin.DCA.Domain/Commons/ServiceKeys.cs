/*
 * String keys naming each agent, plus the IsEnabled setting name. Every agent key starts with DCA,
 * unlike the ServiceNames values, so the two sets are not interchangeable.
 */
using System.Diagnostics.CodeAnalysis;

namespace dalvaLin.DCA.Domain.Commons;

[ExcludeFromCodeCoverage(Justification = "É uma classe estática, impossibilitando testes.")]
public static class ServiceKeys
{
    public const string Printer = "DCAPrinter";
    public const string Computer = "DCAWorkstation";
    public const string PrinterUSB = "DCAWorkstationUSB";
    public const string Queue = "DCAPrintQueue";
    public const string ThermalUSB = "DCAThermalMonitorUSB";
    public const string Thermal = "DCAThermalMonitor";
    public const string SupplyWatch = "DCASupplyWatch";
    public const string QueuesMonitor = "DCAQueuesMonitor";
    public const string Software = "DCAWorkstationSoftwareAgent";
    /// <summary>
    /// Unlike the other constants, this names a setting rather than an agent.
    /// </summary>
    public const string IsEnabled = "IsEnabled";


}
