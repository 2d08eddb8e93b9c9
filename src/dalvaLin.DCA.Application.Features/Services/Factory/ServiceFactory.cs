/*
 * Maps a service name to a new IDcaService adapter, and every adapter shares the injected
 * appsettings helper.
 */
using dalvaLin.DCA.Domain.Features.Services;
using dalvaLin.DCA.Domain.Features.Services.Appsettings;
using dalvaLin.DCA.Infra.Exceptions;
using dalvaLin.DCA.Domain.Features.Services.Appsettings.Commons;

namespace dalvaLin.DCA.Application.Features.Services.Factory;

public class ServiceFactory : IServiceFactory
{
    private readonly IAppsettingsHelper _appsettingsHelper;

    public ServiceFactory(IAppsettingsHelper appsettingsHelper)
    {
        _appsettingsHelper = appsettingsHelper;
    }

    /// <summary>
    /// Factory returns the Service instance based on the service name.
    /// </summary>
    public IDcaService Create(string serviceName)
    {
        // Names must equal a ServiceNames constant exactly, case included. Each call builds a new
        // adapter, and any unmatched name, null included, throws ServiceNotFoundException rather
        // than returning null.
        return serviceName switch
        {
            ServiceNames.Printer => new PrinterService(_appsettingsHelper),
            ServiceNames.PrinterUSB => new PrinterUsbService(_appsettingsHelper),
            ServiceNames.Computer => new ComputerService(_appsettingsHelper),
            ServiceNames.PrintQueue => new PrintQueueService(_appsettingsHelper),
            ServiceNames.ThermalUSB => new ThermalMonitorUsbService(_appsettingsHelper),
            ServiceNames.Thermal => new ThermalMonitorService(_appsettingsHelper),
            ServiceNames.SupplyWatch => new SupplyWatchService(_appsettingsHelper),
            ServiceNames.QueuesMonitor => new QueuesMonitorService(_appsettingsHelper),
            ServiceNames.Software => new SoftwareService(_appsettingsHelper),
            _ => throw new ServiceNotFoundException($"Can't find a service in the factory for '{serviceName}'."),
        };
    }
}
