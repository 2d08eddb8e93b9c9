/*
 * Holds one process-wide SimpleInjector container behind a lazily created IoC singleton. The first
 * GetInstance call runs the private constructor, which registers the SDK factory, repositories,
 * services and settings types. Later calls return that same object, and Get<T> resolves types from
 * its container.
 */
using dalvaLin.Sdk.DataCollector;
using dalvaLin.PrinterDataCollector.Domain.Features.AddressesToMonitor;
using dalvaLin.PrinterDataCollector.Domain.Features.Discovery;
using dalvaLin.PrinterDataCollector.Domain.Features.Events;
using dalvaLin.PrinterDataCollector.Domain.Features.Parameters;
using dalvaLin.PrinterDataCollector.Domain.Features.Printers;
using dalvaLin.PrinterDataCollector.Domain.Features.Printers.PrinterReadings;
using dalvaLin.PrinterDataCollector.Domain.Features.RemoteSettings;
using dalvaLin.PrinterDataCollector.Domain.Features.SnmpEntries;
using dalvaLin.PrinterDataCollector.Application.Features.AddressesToMonitor;
using dalvaLin.PrinterDataCollector.Application.Features.AddressesToMonitor.Interfaces;
using dalvaLin.PrinterDataCollector.Application.Features.Configuration;
using dalvaLin.PrinterDataCollector.Application.Features.Discovery;
using dalvaLin.PrinterDataCollector.Application.Features.Events;
using dalvaLin.PrinterDataCollector.Application.Features.Printers;
using dalvaLin.PrinterDataCollector.Application.Features.Printers.Readings;
using dalvaLin.PrinterDataCollector.Infra.CommunicationHelper;
using dalvaLin.PrinterDataCollector.Infra.Data;
using dalvaLin.PrinterDataCollector.Infra.Data.Common;
using dalvaLin.PrinterDataCollector.Infra.Data.Context;
using dalvaLin.PrinterDataCollector.Domain.Commons;
using dalvaLin.Workstation.Infra.Helper;
using dalvaLin.Workstation.Infra.Orbix;
using dalvaLin.PrinterDataCollector.Infra.Settings;

using SimpleInjector;

namespace dalvaLin.PrinterDataCollector.Infra.Ioc
{
  public class IoC
  {
    
    /// <summary>
    /// Guards lazy creation so that concurrent first calls build only one IoC and register the
    /// container once. A second registration of the same service would throw in SimpleInjector.
    /// </summary>
    private static readonly object _lock = new();
    private static IoC _instance;
    /// <summary>
    /// The container is static and shared, so every registration lands on this one container
    /// regardless of instance.
    /// </summary>
    private static readonly Container _container = new();

    public static IoC GetInstance()
    {
      lock (_lock) 
      {
        return (_instance == null ? (_instance = new IoC()) : _instance);
      }
    }

    /// <summary>
    /// Casts the container's untyped result to T. If a type cannot be resolved, the container
    /// throws instead of returning null.
    /// </summary>
    public T Get<T>()
    {
      return (T)_container.GetInstance(typeof(T));
    }

    private IoC()
    {
      Configure();
    }

    private void Configure()
    {
      // The factory runs only when DataCollectorSdk is first resolved, and its result is cached
      // for the container's lifetime. The settings files are therefore read at most once. A setup
      // failure terminates the process during that first resolution.
      _container.Register(DataCollectorSdkSettings.SetupDataCollectorSdk, Lifestyle.Singleton);

      // Registrations without an explicit lifestyle use the container's default, which is
      // transient unless changed, so each resolution builds a new object.
      _container.Register<IPrintersRepository, PrintersRepository>();
      _container.Register<IAddressToMonitorRepository, AddressToMonitorRepository>();
      _container.Register<IBroadcastRepository, BroadcastRepository>();
      _container.Register<IUnicastRepository, UnicastRepository>();
      _container.Register<ISnmpEntryRepository, SnmpEntryRepository>();
      _container.Register<IEventRepository, EventRepository>();
      _container.Register<IParameterRepository, ParameterRepository>();
      _container.Register<IDiscoveryDailySearchRepository, DiscoveryDailySearchRepository>();
      _container.Register<IFilterModelRepository, FilterModelRepository>();
      _container.Register<IBlockSerialRepository, BlockSerialRepository>();
      _container.Register<IBlockIpRepository, BlockIpRepository>();
      _container.Register<IReadingsRepository, ReadingsRepository>();

      _container.Register<IAddressToMonitorService, AddressToMonitorService>();
      _container.Register<IPrinterService, PrinterService>();
      _container.Register<IPrinterCommunicationService, PrinterCommunicationService>();
      _container.Register<IDiscoveryService, DiscoveryService>();
      _container.Register<IPrinterCommunicationServiceFactory, PrinterCommunicationServiceFactory>();
      // The context is explicitly transient, so every consumer that takes it gets its own
      // instance.
      _container.Register<ILiteDbContext, LiteDbContext>(Lifestyle.Transient);
      _container.Register<IDeviceEventsCollectorService, DeviceEventsCollectorService>();
      _container.Register<IConfigurationService, ConfigurationService>();
      _container.Register<IRemoteLogger, OrbixLogger>();
      _container.Register<IMonitorService, MonitorService>();
      _container.Register<IReadingsService, ReadingsService>();
      // The helper reads and writes this agent's own settings file.
      _container.Register<IAppSettingsHelper>(() => new AppSettingsHelper(Paths.AppSettings));
      _container.Register<AddressToMonitor>();

      _container.Register<EventSettings>();
      _container.Register<MonitorationSettings>();
      _container.Register<DiscoverySettings>();
      _container.Register<SDKSettings>();

      // Lets Get<T> build concrete classes that were never registered, using their constructors.
      // This is set before any resolution, while the container can still be changed.
      _container.Options.ResolveUnregisteredConcreteTypes = true;

    }
  }
}
