/*
 * Registers the agent's services in the dependency container. This covers a hosted collection
 * service, printer collection and detail loading chosen by operating system, and shared resolvers.
 * It also covers spooler, database, proxy, remote settings, filter, serial, reading and logging
 * services, and then the options bindings. Transient registrations give a new instance on each
 * resolution. Repositories, integrations and print-queue pause types are singletons shared for the
 * host's lifetime. Each interface is registered once, so the order of these lines does not decide
 * which implementation is resolved.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using InventoryUSBNet;
using InventoryUSBNet.PjlCommunication;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Options;
using dalvaLin.Workstation.Application.Features;
using dalvaLin.Workstation.Application.Features.FiltersRules;
using dalvaLin.Workstation.Application.Features.Collectors;
using dalvaLin.Workstation.Application.Features.Loaders;
using dalvaLin.Workstation.Domain.Printers.PnPEntities;
using dalvaLin.Workstation.Infra.Communication.Proxies.Helper;
using dalvaLin.Workstation.Infra.Data;
using dalvaLin.Workstation.Infra.Data.Common;
using dalvaLin.Workstation.Infra.Data.Context;
using dalvaLin.Workstation.Infra.Helper;
using dalvaLin.Workstation.Infra.Orbix;
using dalvaLin.Workstation.Infra.OrbixRemoteSettings;
using dalvaLin.Workstation.Infra.USB.Printers.Details.Loaders;
using dalvaLin.Workstation.Infra.USB.Printers.PnPEntities;
using dalvaLin.Workstation.Infra.USB.Printers.PnPEntities.DevicePath;
using dalvaLin.Workstation.Infra.USB.Printers.PnPEntities.Factories;
using dalvaLin.Workstation.Infra.Registry;
using dalvaLin.Workstation.Infra.Native;
using dalvaLin.Workstation.Application.Readings;
using dalvaLin.Workstation.Application.Spool;
using dalvaLin.Workstation.Domain.FilterRules;
using dalvaLin.Workstation.Domain.Native;
using dalvaLin.Workstation.Domain.Orbix;
using dalvaLin.Workstation.Domain.Parameters;
using dalvaLin.Workstation.Domain.PrintQueue;
using dalvaLin.Workstation.Domain.Printers.Collectors;
using dalvaLin.Workstation.Domain.Printers.Details.Resolvers;
using dalvaLin.Workstation.Domain.Printers.Details.Loaders;
using dalvaLin.Workstation.Domain.Printers.Readings;
using dalvaLin.Workstation.Domain.Repository;
using dalvaLin.Workstation.Domain.Serial;

namespace dalvaLin.Workstation.Agent.USB.HostBuilders;

internal static class ServiceBuilder
{
    [ExcludeFromCodeCoverage]
    public static IHostBuilder ConfigureServices(this IHostBuilder host)
    {
        // The callback runs during Build, before any service is resolved. AddHostedService makes
        // the host start USBPrinterDataCollectionService when it runs.
        return host.ConfigureServices((hostContext, services) => {
            // Services
            services.AddHostedService<USBPrinterDataCollectionService>();

            // Printers
            if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
            {
                // Windows gets the full USB chain: PnP entity enumeration, registry and device
                // path lookups, detail loading and PJL requests. None of these interfaces is
                // registered in the other branch, so on other platforms only types that do not
                // need them can be resolved.
                services
                    .AddTransient<IUSBPrinterCollector, WinUSBPrinterCollector>()
                    .AddTransient<IPnPEntitiesEnumerator, PnPEntitiesEnumerator>()
                    .AddTransient<IPnPEntityFactory, PnPEntityFactory>()
                    .AddTransient<IRegistryUSBInfoLoader, RegistryUSBInfoLoader>()
                    .AddTransient<IRegistryAdapter, RegistryAdapter>()
                    .AddTransient<IDevicePathEnumerator, DevicePathEnumerator>()
                    .AddTransient<IUSBPrinterDetailsLoader, USBPrinterDetailsLoader>()
                    .AddTransient<IInventoryUsb, InventoryUsb>()
                    .AddTransient<IPjlUSBInfoLoader, PjlUSBInfoLoader>()
                    .AddTransient<IPjlRequest, PjlRequest>();

                services.AddTransient<INativeUtils, NativeUtils>();
            }
            else
            {
                // Off Windows, only the collector and the native utilities are swapped. The
                // resolvers and every registration below are shared by both platforms.
                services
                    .AddTransient<IUSBPrinterCollector, LinuxUsbPrinterCollector>();
                
                services
                    .AddTransient<INativeUtils, LinuxNativeUtils>();
            }

            services.AddTransient<IModelResolver, ModelResolver>();
            services.AddTransient<IManufacturerResolver, ManufacturerResolver>();

            // Spooler
            services.AddTransient<IPrintQueuePauser, PrintQueuePauser>();

            // Database
            services.AddTransient<ILiteDbContext, LiteDbContext>();

            // HTTP
            services.AddTransient<IProxyHelper, ProxyHelper>();

            // Orbix settings
            services.AddTransient<IRemoteConfiguration, RemoteConfiguration>();

            // Orbix Filters and Serial rules
            services.AddTransient<IMonitoringFilterService, MonitoringFilterService>();
            services.AddTransient<IAppSettingsHelper, AppSettingsHelper>();
            services.AddTransient<IBlockSerialService, BlockSerialService>();
            services.AddTransient<IReadingService, ReadingService>();

            // Logging
            services.AddTransient<IRemoteLogger, OrbixLogger>();

            // Database repos
            services.AddSingleton<IParameterRepository, ParameterRepository>();
            // Because these are singletons, any transient they take in their constructor is
            // created once and kept for as long as they live.
            services.AddSingleton<IFilterModelsRepository, FilterModelsRepository>();
            services.AddSingleton<ISerialBlockRepository, SerialBlockRepository>();
            services.AddSingleton<IReadingRepository, ReadingRepository>();

            // Orbix
            services.AddSingleton<IOrbixIntegration, OrbixIntegration>();
            services.AddSingleton<IOrbixDataCollectorIntegration, OrbixDataCollectorIntegration>();

            // Print Queue pause service
            services.AddSingleton<IPrintQueuePauseService, PrintQueuePauseService>();
            services.AddSingleton<IQueuePauseStatusRepository, PrintQueueStatusRepository>();
            services.AddSingleton<IQueuePauseStatusHistoryRepository, PrintQueueStatusHistoryRepository>();

            // Calls ConfigBuilder's extension inside this same callback, so the seven settings
            // types are bound in the same container as the services above.
            services.ConfigureOptions(host);
        });
    }
}
