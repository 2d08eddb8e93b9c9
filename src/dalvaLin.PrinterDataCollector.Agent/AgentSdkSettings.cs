/*
 * Configures, starts and services the agent SDK. SetupAgentSDK loads appsettings, prepares the
 * live-update helper and registers three remote listeners and a live-update hook. It then applies
 * identity, logging, proxy and HTTP-client settings, starts the SDK and reports the outcome of the
 * last live update. The listeners start forced monitoring, cancel it, or download fresh monitoring
 * settings; the hook either runs an installer or hands off to the Linux updater. State lives in
 * static fields, so the static callbacks read the configuration that SetupAgentSDK set, and
 * StopForcedMonitoring cancels the source that ForceMonitoring created.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using FensaTra.SDK.Modules.Agent.Models;
using FensaTra.SDK.Modules.LiveUpdate;
using FensaTra.SDK.Modules.LiveUpdate.Models;
using FensaTra.SDK.Modules.Logs.Model;
using FensaTra.SDK.Setup;
using torrelio.SharedKernel.Exceptions;
using dalvaLin.Infra.Results;
using dalvaLin.PrinterDataCollector.Application.Features.AddressesToMonitor.Interfaces;
using dalvaLin.PrinterDataCollector.Application.Features.Configuration;
using dalvaLin.PrinterDataCollector.Application.Features.Discovery;
using dalvaLin.PrinterDataCollector.Application.Features.ForceMonitor;
using dalvaLin.PrinterDataCollector.Domain.Commons;
using dalvaLin.PrinterDataCollector.Domain.Exceptions;
using dalvaLin.PrinterDataCollector.Domain.Exceptions.IO;
using dalvaLin.PrinterDataCollector.Domain.Exceptions.Monitoring;
using dalvaLin.PrinterDataCollector.Domain.Exceptions.Security;
using dalvaLin.PrinterDataCollector.Domain.Features.AddressesToMonitor;
using dalvaLin.PrinterDataCollector.Domain.Features.SnmpEntries;
using ProxySettings = dalvaLin.Workstation.Domain.Settings.ProxySettings;
using GatewaySettings = dalvaLin.Workstation.Domain.Settings.GatewaySettings;
using dalvaLin.Workstation.Infra.Communication.Proxies.Helper;
using dalvaLin.PrinterDataCollector.Infra.Ioc;
using dalvaLin.PrinterDataCollector.Infra.Settings;
using dalvaLinDcaUtils.LiveUpdate;
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Http;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;

namespace dalvaLin.PrinterDataCollector.Agent
{
    public class AgentSdkSettings
    {
        /// <summary>
        /// The static live-update callbacks read this after setup, so they rely on SetupAgentSDK
        /// having filled it first.
        /// </summary>
        private static IConfiguration _configuration = null;
        private static IConfigurationService _configurationService;
        /// <summary>
        /// Each ForceMonitoring call replaces this, so StopForcedMonitoring can only cancel the
        /// latest forced run.
        /// </summary>
        private static CancellationTokenSource _cancellationTokenSource;
        private static ForceMonitorService _forceMonitorService;
        /// <summary>
        /// Rebuilt on every SetupAgentSDK call with the current work folder, and used after Start
        /// to report the previous update and clear extracted files.
        /// </summary>
        private static LiveUpdateUtils _liveUpdateUtils;

        /// <summary>
        /// The steps must run in this order: configuration before anything that reads it, Setup
        /// before Start, and the live-update report only after Start succeeds. A failure in Setup
        /// or Start comes back as a Result failure, not an exception, so a caller can simply call
        /// this method again.
        /// </summary>
        public Result<Exception, AgentSDK> SetupAgentSDK()
        {
            _configuration = null;

            try
            {
                // appsettings is required and reloads on change, while the dev file is optional.
                // Later sources override earlier ones, so environment variables win over both
                // files.
                _configuration = new ConfigurationBuilder()
                   .AddJsonFile(Paths.AppSettings, optional: false, reloadOnChange: true)
                   .AddJsonFile(Paths.DevAppSettings, optional: true, reloadOnChange: false)
                   .AddEnvironmentVariables()
                   .Build();
            }
            catch (Exception ex)
            {
                // FailFast ends the process at once, so no code below ever sees a null
                // configuration.
                Environment.FailFast($"Failed read file {Paths.AppSettings}", ex);
            }

            Console.WriteLine("Workfolder: " + _configuration["WorkFolder"]);
            Console.WriteLine("Current diretctory: " + Directory.GetCurrentDirectory());

            // This must follow the configuration build because it reads the work folder from it.
            SetupLiveUpdateUtils();

            // Each listener pairs an address from ListenersSettings with the action the SDK runs
            // for it.
            GenericListenerParams genericListenerForceMonitor = new(ListenersSettings.SearchAddressStart, ForceMonitoring);

            GenericListenerParams genericListenerStopMonitor = new(ListenersSettings.SearchAddressStop, () => StopForcedMonitoring());

            GenericListenerParams genericListenerUpdateSettings = new(ListenersSettings.MonitoringSettingsUpdated, () => UpdateSettings());

            var resultSdkSetup = AgentSDK.Instance.Setup((config) =>
            {
                // The organization id and API address come from the "AgentSdkSettings" section.
                // The address is joined directly to APISettings.SdkApi, with no separator added.
                var agentSdkSection = _configuration.GetSection("AgentSdkSettings");

                config.SetAgentDisplayName(AgentSettings.DisplayName)
                .SetAgentType(AgentSettings.AgentType)
                .SetServiceName(AgentSettings.ServiceName)
                .SetVersion(SDKSettings.ProductVersion)
                .SetModule(AgentSettings.Module)
                .SetHostType(AgentSettings.HostType)
                .SetTenantName(_configuration["TenantName"])
                .SetOrganizationId(agentSdkSection["OrganizationId"])
                .SetServerAddress($"{agentSdkSection["ApiAddress"]}{APISettings.SdkApi}")
                .SetLoggingFileConfig(1024 * 1024 * 10, LoggingLevelEnum.Debug, 100) // 10Mb, LoggingLevelEnum.Debug, 100 files of 10Mb
                .SetRequestTimeout(TimeSpan.FromMinutes(AgentSettings.RequestTimeOutMinutes))
                .SetWorkFolder(_configuration["WorkFolder"])
                .SetIdentityScopes("dalvalin-agent-sdk-api dalvalin-agent-sdk-logs-api " +
                "dalvalin-dca-api dalvalin-printer-agent-data-collector-api")
                .AddGenericListeners(genericListenerForceMonitor, genericListenerStopMonitor, genericListenerUpdateSettings)
                .AddLiveUpdate(ConfigLiveUpdate);

                // A missing proxy or gateway section falls back to a default settings object, so
                // ConfigureProxy always receives a value.
                var webProxyDssSdk = new ProxyHelper(Microsoft.Extensions.Options.Options.Create(_configuration.GetSection(ProxySettings.Position).Get<ProxySettings>() ?? new ProxySettings()),
                    Microsoft.Extensions.Options.Options.Create(_configuration.GetSection(GatewaySettings.Position).Get<GatewaySettings>() ?? new GatewaySettings())).ConfigureProxy();

                WebProxy? proxy = null;

                if (webProxyDssSdk.IsSuccess)
                {
                    proxy = webProxyDssSdk.Success;
                }
                else
                {
                    // A proxy failure is only shown on the console, and setup continues with proxy
                    // left null.
                    Console.BackgroundColor = ConsoleColor.DarkRed;

                    Console.ForegroundColor = ConsoleColor.White;

                    Console.WriteLine($"An error occurred while configuring the proxy. Message: {webProxyDssSdk.Failure.Message}");

                    Console.ResetColor();
                }

                if (proxy is not null)
                {
                    config.SetProxy(proxy);
                }

                // A private service collection builds the IHttpClientFactory handed to the SDK.
                // Its default-named client gets a handler that carries the same proxy value, which
                // may be null.
                var serviceCollection = new Microsoft.Extensions.DependencyInjection.ServiceCollection();

                serviceCollection.AddHttpClient()
                .AddHttpClient(Microsoft.Extensions.Options.Options.DefaultName)
                .ConfigurePrimaryHttpMessageHandler(() =>
                {
                    return new HttpClientHandler
                    {
                        Proxy = proxy
                    };
                });

                var httpClientFactory = serviceCollection.BuildServiceProvider().GetService<IHttpClientFactory>();

                config.SetHttpClientFactory(httpClientFactory);

            }, showLogMessages: true, aggregateLogsOnWorkFolderLogs: false);

            // A Setup failure returns before Start is tried, so a retry repeats the whole
            // sequence.
            if (resultSdkSetup.IsFailure)
            {
                Console.BackgroundColor = ConsoleColor.DarkRed;

                Console.WriteLine($"An error occurred in the agent SDK setup. ErrorCode: {0}. Message: {resultSdkSetup.Failure.Message}");

                Console.ResetColor();

                return resultSdkSetup.Failure;
            }

            dalvaLin.Infra.Results.Result<Exception, string> result = AgentSDK.Instance.Start();

            if (result.IsFailure)
            {
                Console.BackgroundColor = ConsoleColor.DarkRed;

                Console.WriteLine($"An error occurred while starting the agent SDK: {result.Failure.Message}");

                Console.ResetColor();

                return result.Failure;
            }

            Console.BackgroundColor = ConsoleColor.DarkGreen;

            Console.WriteLine("Agent SDK Started");

            Console.ResetColor();

            // Both calls catch and log their own exceptions, so a failure in either still returns
            // the started SDK.
            NotifyLiveupdateWhenCalled();

            ClearOldFiles();

            return AgentSDK.Instance;
        }

        /// <summary>
        /// Downloads are saved as WorkFolder/Downloads/{name}-{version}.zip. For example, name
        /// "agent" and version "2.1.0" give agent-2.1.0.zip in that folder.
        /// </summary>
        public static LiveUpdateConfiguration ConfigLiveUpdate(LiveUpdateConfigurationBuilder builder)
        {
            var stage = builder.SaveFileAs((name, version) => Path.Combine(_configuration["WorkFolder"], "Downloads", $"{name}-{version}.zip"));

            // On Windows no OnDownloading step is added.
            if (!RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
            {
                stage = stage.OnDownloading((packageInfo) => Task.FromResult("")); // explict set empty to DO NOT validade download
            }

            // UpdateAgent is the update step and receives a file path as its only argument.
            return stage.OnUpdating(UpdateAgent).Build();
        }

        // listener 

        public static void ForceMonitoring()
        {
            // Every dependency is fetched from the IoC container again on each call.
            IDiscoveryService discoveryService = IoC.GetInstance().Get<IDiscoveryService>();

            IAddressToMonitorService addressToMonitorService = IoC.GetInstance().Get<IAddressToMonitorService>();

            IAddressToMonitorRepository addressToMonitorRepository = IoC.GetInstance().Get<IAddressToMonitorRepository>();

            IPrinterCommunicationServiceFactory printerCommunicationServiceFactory = IoC.GetInstance().Get<IPrinterCommunicationServiceFactory>();

            ISnmpEntryRepository snmpEntryRepository = IoC.GetInstance().Get<ISnmpEntryRepository>();

            // Each call creates a new source and overwrites the static one that
            // StopForcedMonitoring reads.
            _cancellationTokenSource = new CancellationTokenSource();

            _forceMonitorService = new ForceMonitorService(_cancellationTokenSource, discoveryService,
                addressToMonitorService, addressToMonitorRepository, printerCommunicationServiceFactory, snmpEntryRepository);

            // The returned task is not awaited, so the listener returns at once while monitoring
            // goes on.
            _forceMonitorService.ForceMonitoringAsync();
        }

        public void StopForcedMonitoring()
        {
            AgentSDK.Log.Information("Received request to stop forced monitoring.");

            try
            {
                // If no forced run has started, a fresh source is created just so Cancel has a
                // target. The next ForceMonitoring replaces it.
                if (_cancellationTokenSource == null)
                {
                    _cancellationTokenSource = new CancellationTokenSource();
                }

                _cancellationTokenSource.Cancel();

                AgentSDK.Log.Information("Forced monitoring successfully stopped.");
            }
            catch (Exception ex)
            {
                DisplayErrorMessage(new StopMonitoringException("Failed to stop an running monitoring", ex), "stop an running monitoring");
            }
        }

        private void SetupLiveUpdateUtils()
        {
            // Configuration keys are case-insensitive, so "Workfolder" reads the same value as
            // "WorkFolder".
            string workfolder = _configuration["Workfolder"];

            _liveUpdateUtils = new(workfolder);

            _liveUpdateUtils.AddInstallArgs($"WORKFOLDER={workfolder}");
        }

        private static void UpdateAgent(string filePath)
        {
            AgentSDK.Log.Information("Received request to update agent.");

            try
            {
                // On Linux the downloaded file path is not used. LinuxLiveUpdate.Update gets the
                // configuration and the systemd unit name instead.
                if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
                {
                    LinuxLiveUpdate.Update(_configuration, "torrelio-dca-printer-network-agent");
                    return;
                }

                // Elsewhere, only the files in the packages folder are deleted, not its
                // subfolders. The zip is then extracted there, and the first file found is run
                // with /quiet.
                string packagePath = Path.Combine(_configuration["WorkFolder"], "packages");

                if (Directory.Exists(packagePath))
                {
                    DirectoryInfo directory = new DirectoryInfo(packagePath);
                    foreach (FileInfo file in directory.GetFiles()) file.Delete();
                }
                else
                {
                    Directory.CreateDirectory(packagePath);
                }

                ZipFile.ExtractToDirectory(filePath, packagePath);

                DirectoryInfo directoryPackagePath = new DirectoryInfo(packagePath);

                Process setup = Process.Start(directoryPackagePath.GetFiles()[0].FullName, "/quiet");

                // This callback stays blocked until the installer process exits.
                setup.WaitForExit();

                setup.Close();
            }
            catch (SecurityException ex)
            {
                DisplayErrorMessage(new PermissionException($"Couldn't have rights to access path: {filePath}", ex), "to update the Printer Monitor smart service");

                AgentSDK.LiveUpdate.NotifyUpdateStatus(LiveUpdateStatusEnum.Error, SDKSettings.ProductVersion, ex.ToString());
            }
            catch (Exception ex)
            {
                DisplayErrorMessage(new UpdateException($"Failed to process files for updating agent", ex), "update the Printer Monitor smart service");

                AgentSDK.LiveUpdate.NotifyUpdateStatus(LiveUpdateStatusEnum.Error, SDKSettings.ProductVersion, ex.ToString());
            }
        }

        private void NotifyLiveupdateWhenCalled()
        {
            try
            {
                // The product version decides the outcome, which is reported to the SDK as
                // Success, or as Error with the message.
                _liveUpdateUtils.IsLiveUpdateSuccessfull(SDKSettings.ProductVersion,
                onSuccess: () => AgentSDK.LiveUpdate.NotifyUpdateStatus(LiveUpdateStatusEnum.Success, SDKSettings.ProductVersion, null),
                onFailed: (errorMessage) => AgentSDK.LiveUpdate.NotifyUpdateStatus(LiveUpdateStatusEnum.Error, SDKSettings.ProductVersion, errorMessage));
            }
            catch (Exception ex)
            {
                DisplayErrorMessage(ex, "update the agent via liveupdate");
            }
        }

        private void ClearOldFiles()
        {
            try
            {
                _liveUpdateUtils.ClearOldExtractedFiles();
            }
            catch (Exception ex)
            {
                DisplayErrorMessage(ex, "clear old files");
            }
        }

        private void UpdateSettings()
        {
            _configurationService = IoC.GetInstance().Get<IConfigurationService>();

            // .Result blocks the listener thread until the download finishes. A failure is only
            // logged.
            dalvaLin.Infra.Results.Result<Exception, dalvaLin.Infra.Results.Unit> result = _configurationService.DownloadConfiguration().Result;

            if (result.IsFailure)
            {
                DisplayErrorMessage(result.Failure, "monitorate smart services");

                return;
            }

            AgentSDK.Log.Information("Real time remote configurations downloaded successfully.");
        }

        /// <summary>
        /// A BusinessException is logged with its message and error code, and the message argument
        /// goes unused. Any other exception logs "An error occurred while trying to {message}."
        /// with the full exception at debug level. For example, "clear old files" gives "An error
        /// occurred while trying to clear old files."
        /// </summary>
        private static void DisplayErrorMessage(Exception ex, string message)
        {
            if (ex is BusinessException)
            {
                BusinessException businessException = ex as BusinessException;

                AgentSDK.Log.Error("An error occurred while trying to to monitor smart services. " +
                    $"Reason: {businessException.Message} Error code: {businessException.ErrorCode}");

                AgentSDK.Log.Debug($"Exception: {businessException.InnerException}");

                return;
            }

            AgentSDK.Log.Error($"An error occurred while trying to {message}.");

            AgentSDK.Log.Debug($"Exception: {ex}");
        }
    }
}
