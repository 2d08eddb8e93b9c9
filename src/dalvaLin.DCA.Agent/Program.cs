/*
 * Boots the agent. A proxy-configuration command-line mode bypasses startup; otherwise a generic
 * host is built that runs as a Windows service when launched as one, waits for and loads the
 * appsettings file from a resolved path, configures Serilog from the resulting configuration, and
 * registers the agent's services for dependency injection. Worker is the hosted service that runs
 * once the host starts. The service-controller implementation is chosen by operating system.
 * Failures while building or running the host are logged as fatal, not rethrown.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using dalvaLin.DCA.Agent.Orbix;
using dalvaLin.DCA.Agent.Resilience;
using dalvaLin.DCA.Agent.SDK;
using dalvaLin.DCA.Application.Features.Configuration;
using dalvaLin.DCA.Application.Features.Files;
using dalvaLin.DCA.Application.Features.Proxy;
using dalvaLin.DCA.Application.Features.Resolvers;
using dalvaLin.DCA.Application.Features.Services.Configuration;
using dalvaLin.DCA.Application.Features.Services.Factory;
using dalvaLin.DCA.Application.Features.Services.Management;
using dalvaLin.DCA.Application.Features.Settings;
using dalvaLin.DCA.Domain.Commons;
using dalvaLin.DCA.Domain.Features.Files;
using dalvaLin.DCA.Domain.Features.Resolvers;
using dalvaLin.DCA.Domain.Features.Services.Appsettings;
using dalvaLin.DCA.Infra;
using dalvaLin.DCA.Infra.Helper;
using dalvaLin.DCA.Infra.Logging;
using dalvaLin.DCA.Infra.ProcessManagement;
using dalvaLin.Sdk.DataCollector;
using Serilog;
using System.Diagnostics.CodeAnalysis;
using System.IO.Abstractions;
using System.Runtime.InteropServices;
using DcaProcessManager = dalvaLin.DCA.Domain.Features.Process.IProcessManager;
using DcaProcessExecutor = dalvaLin.DCA.Domain.Features.Process.IProcessExecutor;

namespace dalvaLin.DCA.Agent
{
    [ExcludeFromCodeCoverage(Justification = "Program.cs, sem sentido testar")]
    public class Program
    {
        public static void Main(string[] args)
        {
            // Triggers only when the first argument is exactly "--config-proxy". The full args
            // array, flag included, is passed on, and the host is never built.
            if (args.Length > 0 && args[0] == "--config-proxy")
            {
                LinuxProxyConfigHelper.Config(args);
                return;
            }

            // Exceptions from building or running the host are caught here, so Main returns
            // normally after logging them.
            try
            {
                CreateHostBuilder(args).Build().Run();
            }
            catch (Exception e)
            {
                Log.Fatal(e, "DCA terminated unexpectedly.");
            }
        }

        public static IHostBuilder CreateHostBuilder(string[] args) =>
            Host.CreateDefaultBuilder(args)
                 .UseWindowsService()
                .ConfigureAppConfiguration((hostingContext, config) =>
                {
                    // Runs while configuration is being built, so it can block host construction
                    // for about ten seconds while the file is missing or empty.
                    SafelyAddConfigFile(config);
                })
                .UseSerilog((context, logger) =>
                {
                    logger.ConfigureUnifiedLogging(context.Configuration);
                })

                .ConfigureServices((hostingContext, services) =>
                {
                    // Binds Appsettings to the whole configuration root rather than a section. Any
                    // provider with matching keys, such as environment variables or command-line
                    // arguments, also feeds it.
                    services.Configure<Appsettings>(hostingContext.Configuration);
                    services.AddHostedService<Worker>();

                    // One shared instance, so cancelling it affects every component that resolves
                    // it.
                    services.AddSingleton<CancellationTokenSource>();
                    services.AddSingleton(TimeProvider.System);

                    services.AddSingleton<ILog, DcaLogger>();
                    services.AddSingleton<IAgentSdkWrapper, AgentSdkWrapper>();
                    services.AddSingleton<ISdkClient, SdkClient>();
                    // Transient registrations create a new instance on each resolution. A
                    // transient injected into a singleton lives as long as that singleton.
                    services.AddTransient<ISdkConfigurator, SdkConfigurator>();
                    services.AddSingleton<IDcaServiceCollectorAgent, DcaServiceCollectorAgent>();
                    services.AddSingleton<ResiliencePipelines>();
                    services.AddSingleton<IOrbixConfigurationWriter, OrbixConfigurationWriter>();

                    services.AddTransient<IServiceMonitor, ServiceMonitor>();
                    services.AddTransient<IServiceManager, ServiceManager>();
                    services.AddTransient<IServiceHandler, ServiceHandler>();
                    services.AddTransient<IServiceConfigurator, ServiceConfigurator>();
                    services.AddTransient<IServiceFactory, ServiceFactory>();
                    services.AddTransient<IConfigurationService, ConfigurationService>();

                    services.AddTransient<DcaProcessManager, ProcessManager>();

                    services.AddSingleton<IFileSystem, FileSystem>();
                    services.AddSingleton<IFileService, FileService>();
                    services.AddSingleton<IPathResolver, PathResolver>();
                    services.AddTransient<IAppsettingsHelper, AppsettingsHelper>();
                    services.AddTransient<IWebProxyService, WebProxyService>();
                    services.AddTransient<DcaProcessExecutor, ProcessExecutor>();

                    // Decided once, at registration time, from the running OS.
                    if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
                        services.AddTransient<IServiceControllerFactory, WinServiceControllerFactory>();
                    else
                        services.AddTransient<IServiceControllerFactory, LinuxServiceControllerFactory>();
                });

        /// <summary>
        /// Polls up to ten times, one second apart, until the file opens and is non-empty. On
        /// success the loop breaks before sleeping. If the file becomes readable on the third
        /// attempt, it waits about 2 s in total.
        /// </summary>
        public static void SafelyAddConfigFile(IConfigurationBuilder configBuilder)
        {
            var appSettings = Paths.AppSettings;
            var maxAttemps = 10;
            for (var i = 0; i < maxAttemps; i++)
            {
                try
                {
                    Console.ForegroundColor = ConsoleColor.Cyan;
                    Console.WriteLine($"[INFO] - Trying to load appsettings from '{appSettings}'.");
                    Console.ResetColor();

                    // FileShare.ReadWrite lets the file open while another process still holds it
                    // for writing. An empty file counts as not ready, just like an open failure.
                    using (var fs = new FileStream(appSettings, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                        if (fs.Length > 0) break;
                }
                catch (Exception e)
                {
                    Console.ForegroundColor = ConsoleColor.DarkRed;
                    Console.WriteLine($"[ERROR] - Exception occurred while trying to add appsettings.json to configuration: {e}");
                    // i is zero-based, so the first failure reports '0' times.
                    Console.WriteLine($"Waiting 1s until next retry. Already tried '{i}' times.");
                    Console.ResetColor();
                }
                Thread.Sleep(1000);
            }

            // Added as required, with reload on change. If the file is still absent after all
            // attempts, the error surfaces when configuration is built and reaches the catch in
            // Main.
            configBuilder.AddJsonFile(appSettings, false, true);

            Console.ForegroundColor = ConsoleColor.Green;
            Console.WriteLine($"[INFO] - Successfully loaded appsettings.json from '{appSettings}' to memory.");
            Console.ResetColor();
        }
    }
}
