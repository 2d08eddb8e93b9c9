/*
 * Holds the seven service-name constants that ServiceFactory.Create matches; they must stay
 * compile-time constants to serve as case labels, and matching is exact.
 */
namespace dalvaLin.DCA.Application.Features.ServiceFactory
{
    public static class ServiceNames
    {
        public const string Queue = "TormeTroQueue";
        public const string Thermal = "TORRELIOThermalMonitorUSB";
        public const string Printer = "TormeTroerMonitor";
        public const string PrinterUSB = "TormeTroerUsbMonitor";
        public const string Computer = "TORRELIOComputerMonitor";
        public const string QueuesMonitor = "TORRELIOQueuesMonitor";
        public const string SupplyWatch = "TORRELIOSupplyWatch";
    }
}
