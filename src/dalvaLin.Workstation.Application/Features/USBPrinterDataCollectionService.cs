/*
 * Runs a hosted background job that, when the service-enabled setting reads true, sets up the
 * agent SDK, releases print queues left paused, downloads remote configuration and then starts
 * four timers. The monitoring timer collects USB printer data and dispatches each device through
 * the data-collector SDK. Sends that fail are stored as readings, and every stored reading is
 * retried in the same pass. The download timer refreshes remote configuration and then re-reads
 * both intervals through UpdateTimers, so the timer fields and _sendInfoMinutes are shared between
 * the setup methods and the callbacks. The other two timers prune old readings daily and retry
 * paused queues hourly.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Hosting;
using torrelio.SharedKernel.Exceptions;
using FensaTra.SDK.Setup;
using dalvaLin.Infra.Results;
using dalvaLin.Sdk.DataCollector;
using dalvaLin.Sdk.DataCollector.Domain.Payload;
using dalvaLin.Workstation.Application.Workers;
using dalvaLin.Workstation.Domain.Native;
using dalvaLin.Workstation.Domain.Orbix;
using dalvaLin.Workstation.Domain.PrintQueue;
using dalvaLin.Workstation.Domain.Printers.Collectors;
using dalvaLin.Workstation.Domain.Printers.Readings;
using dalvaLin.Workstation.Domain.Repository;
using dalvaLin.Workstation.Domain.Settings;
using dalvaLin.Workstation.Infra.Helper;
using dalvaLin.Workstation.Infra.OrbixRemoteSettings;
using dalvaLin.Workstation.Infra.SDK;
using dalvaLin.Workstation.Infra.Services;

namespace dalvaLin.Workstation.Application.Features;
public class USBPrinterDataCollectionService : BackgroundServiceExceptionHandler
{
    private readonly IUSBPrinterCollector _usbPrinterDataCollector;
    private readonly IOrbixIntegration _orbixIntegration;
    private readonly IOrbixDataCollectorIntegration _orbixDataCollectorIntegration;
    private readonly IRemoteConfiguration _remoteConfiguration;
    private readonly IAppSettingsHelper _appSettingsHelper;
    private readonly IReadingService _readingService;
    private readonly IPrintQueuePauseService _pauseService;
    private readonly IQueuePauseStatusHistoryRepository _historyRepository;
    private readonly INativeUtils _nativeUtils;
    private readonly IRemoteLogger _remoteLogger;
    private readonly IHostApplicationLifetime _lifetime;
    /// <summary>
    /// Timers live in fields so UpdateTimers can reschedule them and so they stay referenced after
    /// ExecuteInternalAsync returns; each is null until its setup step has run.
    /// </summary>
    private Timer? _timerOfConfigurationDownload;
    private Timer? _timerOfMonitoring;
    private Timer? _timerOfReadingRemoval;
    private Timer? _timerOfQueueUnpause;
    /// <summary>
    /// Monitoring interval last applied to _timerOfMonitoring, compared in UpdateTimers so that
    /// timer is only rescheduled when the value changes.
    /// </summary>
    private int _sendInfoMinutes;

    public USBPrinterDataCollectionService(
        IUSBPrinterCollector usbPrinterDataCollector,
        IOrbixIntegration orbixIntegration,
        IOrbixDataCollectorIntegration orbixDataCollectorIntegration,
        IRemoteConfiguration remoteConfiguration,
        IAppSettingsHelper appSettingsHelper,
        IReadingService readingService,
        IPrintQueuePauseService pauseService,
        IQueuePauseStatusHistoryRepository printQueueStatusHistoryRepository,
        INativeUtils nativeUtils,
        IRemoteLogger remoteLogger,
        IHostApplicationLifetime lifetime)
    {
        _usbPrinterDataCollector = usbPrinterDataCollector;
        _orbixIntegration = orbixIntegration;
        _orbixDataCollectorIntegration = orbixDataCollectorIntegration;
        _remoteConfiguration = remoteConfiguration;
        _appSettingsHelper = appSettingsHelper;
        _readingService = readingService;
        _pauseService = pauseService;
        _historyRepository = printQueueStatusHistoryRepository;
        _nativeUtils = nativeUtils;
        _remoteLogger = remoteLogger;
        _lifetime = lifetime;
    }

    /// <summary>
    /// The order matters: SDK setup, queue recovery, status reset and the first download all finish
    /// before any interval is read and any timer is created. The method then returns, and from that
    /// point all work happens on timer callbacks.
    /// </summary>
    protected override async Task ExecuteInternalAsync(CancellationToken cToken)
    {
        var isServiceEnabled =
            _appSettingsHelper.GetDynamic<bool>("ServiceEnabled:IsEnabled");

        // A flag that is not true ends the job before any timer exists; on Linux the whole host is
        // stopped too, while on other platforms the host keeps running with this service idle.
        if (!isServiceEnabled.Success)
        {
            if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
            {
                _lifetime.StopApplication();
            }

            return;
        }
        // SDK setup is awaited before the remaining steps, which log through AgentSDK and send
        // through DataCollectorSdk.Instance.
        await SetupAgentSDKAsync(cToken);

        _orbixDataCollectorIntegration.Initialize();

        // Runs queue recovery once, synchronously, at start, because the hourly timer below first
        // fires only after one hour.
        UnpauseQueues(null);

        await ResetMonitoringStatusAsync();

        // The result of this first download is not inspected and startup continues either way; it
        // does complete before the interval settings are read below.
        await _remoteConfiguration.DownloadConfigurationAsync();

        ConfigureDownloadSettings();

        ConfigureMonitoringSettings();

        // Timer para remover leituras antigas a cada day
        _timerOfReadingRemoval = new Timer(RemoveOldReadingsAsync, null, TimeSpan.FromSeconds(10), TimeSpan.FromDays(1));

        // Timer para verificar filas pausadas e tentar despausá-las a cada 1h
        _timerOfQueueUnpause = new Timer(UnpauseQueues, null, TimeSpan.FromHours(1), TimeSpan.FromHours(1));
    }

    /// <summary>
    /// Reads the history retention in days, defaulting to 20 when the setting is blank or not an
    /// integer ("30" gives 30, "abc" keeps 20). It then releases queues still recorded as paused
    /// and deletes history older than that many days. Exceptions are logged and swallowed, so
    /// neither the startup call nor a timer tick throws out of here.
    /// </summary>
    private void UnpauseQueues(object? state)
    {
        try
        {
            // Recupera filas que ficaram pausadas (por exemplo, após uma reinicialização inesperada)
            int historyDaysRemove = 20;
            string? historyDaysValue = _appSettingsHelper.GetDynamic<string>("Printers:PauseHistoryDays").Success;
            // A fresh watcher on each call, built from the same injected services; it carries
            // nothing over between runs.
            var queueHandler = new PrinterPauseWatcher(_nativeUtils, _pauseService, _historyRepository, _remoteLogger);
            if (!string.IsNullOrWhiteSpace(historyDaysValue))
            {
                if (int.TryParse(historyDaysValue, out var daysRemove))
                {
                    historyDaysRemove = daysRemove;
                }
            }
            queueHandler.RecoverUnreleasedQueues();
            queueHandler.RemoveOldHistoryEntries(TimeSpan.FromDays(historyDaysRemove));
        }
        catch (Exception ex)
        {
            AgentSDK.Log.Error("Failed to recover paused print queues on startup: " + ex.Message);
        }
    }

    /// <summary>
    /// Sends a fixed monitoring status through the SDK singleton once at startup.
    /// </summary>
    private async Task ResetMonitoringStatusAsync() => await DataCollectorSdk.Instance.SendMonitoringStatusAsync(0, true, false);

    private async Task SetupAgentSDKAsync(CancellationToken cToken)
    {
        var worker = new SDKWorker(_orbixIntegration);

        await worker.SetupAgentSDKAsync(cToken);
    }

    /// <summary>
    /// Callback of the configuration-download timer; it waits on the download's Result. On failure
    /// it logs and leaves both timers as they are. On success it re-reads both intervals through
    /// UpdateTimers.
    /// </summary>
    private async void DownloadConfigurationAsync(object? state)
    {
        AgentSDK.Log.Information("Starting configuration download.");
        Result<Exception, Unit> result = _remoteConfiguration.DownloadConfigurationAsync().Result;

        if (result.IsFailure)
        {
            DisplayErrorMessage(
                failMessage: "download remote configurations",
                exception: result.Failure
            );
            return;
        }

        UpdateTimers();
        AgentSDK.Log.Information("Successfully finished download configuration.");
    }

    /// <summary>
    /// Reads the download interval in minutes, defaulting to 240 (four hours). A non-numeric value
    /// makes Convert.ToInt32 throw, and the catch logs it while the default stays, because the
    /// assignment never completed. The timer is created after the try in every case and first fires
    /// one full interval from now.
    /// </summary>
    private void ConfigureDownloadSettings()
    {
        int downloadConfigurationInterval = 240;

        try
        {
            string downloadConfigurationIntervalSetting =
            _appSettingsHelper.GetDynamic<string>(AgentSettingsKeys.DownloadIntervals).Success;

            if (!string.IsNullOrWhiteSpace(downloadConfigurationIntervalSetting))
            {
                downloadConfigurationInterval = Convert.ToInt32(downloadConfigurationIntervalSetting);

                // hh shows only the hours part of the span, so 90 logs 01:30 while 1500 (25 hours)
                // logs 01:00.
                AgentSDK.Log.Information($"Download configuration interval will be {downloadConfigurationInterval}m" +
                    $" => {TimeSpan.FromMinutes(downloadConfigurationInterval):hh\\:mm}h");
            }
            else
                AgentSDK.Log.Information("Download configuration interval will be 4h.");
        }
        catch (Exception ex)
        {
            DisplayErrorMessage(
                failMessage: "configure the time to donwload settings",
                exception: ex
            );
        }

        _timerOfConfigurationDownload = new Timer(
            DownloadConfigurationAsync,
            null,
            TimeSpan.FromMinutes(downloadConfigurationInterval),
            TimeSpan.FromMinutes(downloadConfigurationInterval)
        );
    }

    /// <summary>
    /// Parses the monitoring interval with the same default and error handling as
    /// ConfigureDownloadSettings, then stores it for UpdateTimers and starts the monitoring timer.
    /// </summary>
    private void ConfigureMonitoringSettings()
    {
        int secondsToFirstCollectData = 240;

        try
        {
            string? sendInformationInterval = _appSettingsHelper.GetDynamic<string>(AgentSettingsKeys.SendMonitoringDataInterval).Success;

            if (!string.IsNullOrWhiteSpace(sendInformationInterval))
            {
                secondsToFirstCollectData = Convert.ToInt32(sendInformationInterval);

                AgentSDK.Log.Information($"Execute monitoration interval wiil be {secondsToFirstCollectData}m" +
                    $" => {TimeSpan.FromMinutes(secondsToFirstCollectData):hh\\:mm}h");
            }
            else
                AgentSDK.Log.Information("Execute monitoration interval wiil be 4h.");

        }
        catch (Exception ex)
        {
            DisplayErrorMessage(
                failMessage: "configure the time to send information",
                exception: ex
            );
        }

        _sendInfoMinutes = secondsToFirstCollectData;

        // The same number serves as the first delay in seconds and as the period in minutes. With
        // 240, the first collection runs 240 seconds after startup and then every 240 minutes. The
        // callback discards the task, so a tick does not wait for an earlier collection to finish.
        _timerOfMonitoring = new Timer(
           state => _ = CollectDataAsync(),
           null,
           TimeSpan.FromSeconds(secondsToFirstCollectData),
           TimeSpan.FromMinutes(secondsToFirstCollectData)
       );
    }

    /// <summary>
    /// Dispatches the freshly collected printers first, then resends the stored backlog. A printer
    /// is only ever logged and printed to the console here; the one persistent effect of a failure
    /// is a new stored reading.
    /// </summary>
    private async Task CollectDataAsync()
    {
        AgentSDK.Log.Information("Started to collect data, looking for printers.");

        // Collection is cancelled through ApplicationStopping, so it ends with host shutdown.
        var printers = await _usbPrinterDataCollector.CollectDataAsync(_lifetime.ApplicationStopping);

        AgentSDK.Log.Information($"Total printers monitored: {printers.Count}");
        foreach (var usbPrinter in printers)
        {
            var result = await DataCollectorSdk.Instance.DispatcherDeviceInformationAsync(DeviceInfo.ConvertToDevice(usbPrinter));
            if (result.IsFailure)
            {
                DisplayErrorMessage(
                    failMessage: $"dispatch {usbPrinter}",
                    exception: result.Failure
               );

                AgentSDK.Log.Error($"Couldn't send data collected from printer: {usbPrinter}, saving reading to try to send later");
                // The reading saved here is picked up again by the retry loop below in this same
                // run.
                _readingService.Add(usbPrinter);

                Console.BackgroundColor = ConsoleColor.DarkRed;
                Console.WriteLine($"{result.Failure} - {usbPrinter}");
                Console.ResetColor();
                continue;
            }

            AgentSDK.Log.Information($"Printer data collected sent successfully => {usbPrinter}");
            Console.BackgroundColor = ConsoleColor.DarkGreen;
            Console.WriteLine($"Printer data collected sent successfully: {usbPrinter}");
            Console.ResetColor();
        }

        // Every stored reading is resent, including the ones added a moment ago above. A reading
        // that is sent gets deleted. A reading that fails stays for the next tick until
        // RemoveOldReadingsAsync drops it after 15 days.
        var readingsResult = _readingService.GetAll();

        // A failed GetAll falls through to the same "no readings" log as an empty store.
        if (readingsResult.IsSuccess && readingsResult.Success.Any())
        {
            var readings = readingsResult.Success;
            AgentSDK.Log.Information($"Found {readings.Count()} readings.");

            foreach (var reading in readings)
            {
                var result = await DataCollectorSdk.Instance.DispatcherDeviceInformationAsync(DeviceInfo.ConvertToDevice(reading));
                if (result.IsFailure)
                {
                    DisplayErrorMessage(
                        failMessage: $"send data collected from printer {reading}",
                        exception: result.Failure
                   );
                    continue;
                }

                AgentSDK.Log.Information($"Reading data collected sent successfully -> {reading}, after scheduled monitoring.");

                _readingService.Remove(reading);
                AgentSDK.Log.Information($"Removed reading: {reading}from database.");
            }
        }
        else
            AgentSDK.Log.Information("No readings to send after scheduled monitoring.");
    }

    /// <summary>
    /// Uses a fixed 15-day age and runs 10 seconds after start, then once a day.
    /// </summary>
    private void RemoveOldReadingsAsync(object? state)
    {
        int daysOld = 15;

        AgentSDK.Log.Information($"Verifying if there are readings that are {daysOld} days or older do remove from database.");

        _readingService.RemoveByDaysOld(daysOld);

        AgentSDK.Log.Information($"Finished the readings removal verification.");
    }

    /// <summary>
    /// Both timers must exist; a blank or non-numeric setting uses the 240-minute default, and the
    /// monitoring timer is rescheduled only when its interval changes.
    /// </summary>
    private void UpdateTimers()
    {
        if (_timerOfConfigurationDownload is not null && _timerOfMonitoring is not null)
        {
            int sendInfoMinutes = GetIntervalMinutes(AgentSettingsKeys.SendMonitoringDataInterval);
            if (sendInfoMinutes != _sendInfoMinutes)
            {
                // Change resets both the due time and the period, so the next collection comes one
                // full interval from now. Here both values are in minutes.
                _timerOfMonitoring.Change(TimeSpan.FromMinutes(sendInfoMinutes), TimeSpan.FromMinutes(sendInfoMinutes));
                _sendInfoMinutes = sendInfoMinutes;
            }

            int downloadConfigMinutes = GetIntervalMinutes(AgentSettingsKeys.DownloadIntervals);
            // The download timer is rescheduled on every successful download, even when its value
            // is unchanged, which restarts its countdown.
            _timerOfConfigurationDownload.Change(TimeSpan.FromMinutes(downloadConfigMinutes), TimeSpan.FromMinutes(downloadConfigMinutes));
        }
    }

    /// <summary>
    /// Defaults to 240 whenever the setting does not parse as an integer; for example "90" gives
    /// 90, while "" or "4h" give 240.
    /// </summary>
    private int GetIntervalMinutes(string key) =>
        int.TryParse(_appSettingsHelper.GetDynamic<string>(key).Success, out var minutes) ? minutes : 240;


    /// <summary>
    /// A BusinessException also has its ErrorCode logged. In both branches the message goes to
    /// Error and the inner exception goes to Debug.
    /// </summary>
    private static void DisplayErrorMessage(string failMessage, Exception exception)
    {
        if (exception is BusinessException businessException)
        {
            AgentSDK.Log.Error(
                message: $"Failed to {failMessage}. Reason: {businessException.Message}. Error code: {businessException.ErrorCode}"
            );
            AgentSDK.Log.Debug(
                message: $"Inner Exception: {businessException.InnerException}"
            );
            return;
        }

        AgentSDK.Log.Error(message: $"Failed to {failMessage}. Reason: {exception.Message}.");
        AgentSDK.Log.Debug(message: $"Inner Exception: {exception.InnerException}");
    }
}
