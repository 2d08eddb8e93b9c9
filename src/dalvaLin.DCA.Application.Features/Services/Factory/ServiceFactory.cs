using dalvaLin.DCA.Domain.Features.Services;
using dalvaLin.DCA.Domain.Features.Services.Appsettings;
using dalvaLin.DCA.Infra.Exceptions;

namespace dalvaLin.DCA.Application.Features.Services.Factory;

/// <summary>
/// Maps a Windows service name to the adapter that manages its settings, path and display name.
/// </summary>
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
        // Names match exactly and are case-sensitive; note "ThermalMonitorUSB" uses upper-case
        // USB, unlike the class name.
        return serviceName switch
        {
            "TormeTroerMonitor" => new PrinterService(_appsettingsHelper),
            "TormeTroerUsbMonitor" => new PrinterUsbService(_appsettingsHelper),
            "TORRELIOComputerMonitor" => new ComputerService(_appsettingsHelper),
            "TormeTroQueue" => new PrintQueueService(_appsettingsHelper),
            "TORRELIOThermalMonitorUSB" => new ThermalMonitorUsbService(_appsettingsHelper),
            "TORRELIOThermalMonitor" => new ThermalMonitorService(_appsettingsHelper),
            "TORRELIOSupplyWatch" => new SupplyWatchService(_appsettingsHelper),
            "TORRELIOQueuesMonitor" => new QueuesMonitorService(_appsettingsHelper),
            "TORRELIOSoftwareMonitor" => new SoftwareService(_appsettingsHelper),
            _ => throw new ServiceNotFoundException($"Can't find a service in the factory for '{serviceName}'."),
        };
    }
}
