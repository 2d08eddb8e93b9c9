/*
 * Executable file names of the agents. Three of them are the matching ServiceNames value plus
 * .exe: PrintQueue, Computer and Software. The rest do not follow the service names.
 */
namespace dalvaLin.DCA.Domain.Commons
{
    public static class ExeNames
    {
        public const string PrinterMonitor = "dalvaLin.PrinterDataCollector.Agent.exe";
        public const string WorkstationAgent = "TORRELIOComputerMonitor.exe";
        public const string WorkstationAgentUSB = "dalvaLin.Workstation.Agent.USB.exe";
        public const string PrintQueueAgent = "TormeTroQueue.exe";
        public const string QueuesMonitor = "DCAQueuesMonitor.exe";
        public const string Software = "TORRELIOSoftwareMonitor.exe";
        public const string SupplyWatch = "dalvaLin.SupplyWatch.Agent.exe";
        public const string ThermalMonitor = "dalvaLin.ThermalDataCollector.Agent.exe";
        public const string ThermalMonitorUSB = "dalvaLin.Thermal.USB.Agent.exe";
    }
}
