/*
 * Maps a service name to a new IService that configures that service; each call builds a fresh
 * instance, and names outside the seven ServiceNames constants throw
 * DalvaLinServiceNotFoundException.
 */
using dalvaLin.Sdk.DataCollector.Exceptions.Specifics;

namespace dalvaLin.DCA.Application.Features.ServiceFactory
{
    public static class ServiceFactory
    {

        public static IService Create(string serviceName)
        {
            // A C# string switch compares ordinally and case-sensitively, so a name differing only
            // in case, or null, falls to default.
            switch (serviceName)
            {
                case ServiceNames.Printer:
                    return new PrinterService();

                case ServiceNames.PrinterUSB:
                    return new PrinterUSBService();

                case ServiceNames.Computer:
                    return new ComputerService();

                case ServiceNames.Queue:
                    return new QueueService();

                case ServiceNames.Thermal:
                    return new ThermalService();

                case ServiceNames.SupplyWatch:
                    return new SupplyWatchService();

                case ServiceNames.QueuesMonitor:
                    return new QueuesMonitorService();

                default:
                    // Unknown names throw instead of returning a Result, so callers must catch
                    // this exception.
                    throw new DalvaLinServiceNotFoundException($"Can't find a service for {serviceName}");
            }
        }
    }
}
