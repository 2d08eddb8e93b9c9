/*
 * Creates one process-wide SimpleInjector container and resolves services from it. GetInstance
 * lazily builds the single IoC object under a lock, and its constructor registers all services
 * before Get can resolve any.
 */
using dalvaLin.DCA.Application.Features.Configuration;
using dalvaLin.DCA.Application.Features.ServiceMonitor;
using dalvaLin.DCA.Infra.Helper;
using dalvaLin.DCA.Infra.Ioc.SDK;
using dalvaLin.Sdk.DataCollector;
using SimpleInjector;
using System.Runtime.InteropServices;

namespace dalvaLin.DCA.Infra.Ioc
{
    public class IoC
    {
        private static IoC _instance = null;
        private static object _lock = new object();

        private static Container _container = new Container();

        public static IoC GetInstance()
        {
            lock (_lock)
            {
                if (_instance == null)
                {
                    _instance = new IoC();
                }
                return _instance;
            }
        }

        private IoC()
        {
            Configure();
        }

        private void Configure()
        {
            // The SDK comes from the settings factory, which runs on first resolution and is then
            // reused; the other registrations use the container's default transient lifestyle.
            _container.Register<DataCollectorSdk>(DataCollectorSdkSettings.SetupDataCollectorSdk, Lifestyle.Singleton);

            _container.Register<IAppSettingsHelper, AppSettingsHelper>();
            _container.Register<IServiceManager, ServiceManager>();
            _container.Register<IServiceMonitor, ServiceMonitor>();
            _container.Register<IConfigurationServices, ConfigurationService>();

            // The controller factory is chosen by the OS at registration time, so Windows hosts
            // get the Windows factory and all others the Linux one.
            if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
            {
                _container.Register<IServiceControllerFactory, WinServiceControllerFactory>();
            } else
            {
                _container.Register<IServiceControllerFactory, LinuxServiceControllerFactory>();
            }
        }

        public T Get<T>()
        {
            return (T)(object)_container.GetInstance(typeof(T));
        }
    }
}
