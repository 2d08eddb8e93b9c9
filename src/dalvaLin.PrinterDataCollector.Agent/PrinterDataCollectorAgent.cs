/*
 * Runs a printer data collector as a set of timer-driven jobs that share one cancellation token.
 * The constructor loads the JSON settings file and environment variables, and ends the process if
 * that fails. StartAsync then does one of two things. If the service is disabled, it stops the
 * Linux service and returns. Otherwise it runs the SDK setup, resolves services from the IoC
 * container, downloads the remote configuration once and resets the monitoring status. It then
 * starts five timers: configuration download, printer monitoring, event collection, discovery and
 * readings removal. Stop cancels the token and disposes whichever timers exist.
 */
using Microsoft.Extensions.Configuration;
using FensaTra.SDK.Setup;
using dalvaLin.PrinterDataCollector.Application.Features.AddressesToMonitor.Interfaces;
using dalvaLin.PrinterDataCollector.Application.Features.Configuration;
using dalvaLin.PrinterDataCollector.Application.Features.Discovery;
using dalvaLin.PrinterDataCollector.Application.Features.Events;
using dalvaLin.PrinterDataCollector.Application.Features.Printers.Readings;
using dalvaLin.PrinterDataCollector.Domain.Commons;
using dalvaLin.PrinterDataCollector.Domain.Features.Discovery;
using dalvaLin.Workstation.Infra.Helper;
using dalvaLin.PrinterDataCollector.Infra.Ioc;
using dalvaLin.PrinterDataCollector.Infra.Settings;
using dalvaLin.Sdk.DataCollector;
using System.Runtime.InteropServices;

namespace dalvaLin.PrinterDataCollector.Agent;

/// <summary>
/// StartAsync must complete before any callback runs, because the service fields are assigned only
/// there; Stop is also usable before StartAsync because every timer is null-checked.
/// </summary>
public class PrinterDataCollectorAgent
{
    private readonly IConfiguration _configuration;
    private IAddressToMonitorService _addressToMonitorService;
    private IDiscoveryService _discoveryService;
    private IDeviceEventsCollectorService _deviceEventsCollectorService;
    private IConfigurationService _configurationService;
    private IDiscoveryDailySearchRepository _discoveryDailySearchRepository;
    private IAppSettingsHelper _appSettingsHelper;
    private IReadingsService _readingsService;

    /// <summary>
    /// Created once and never replaced, so after Stop every later use of its token sees
    /// cancellation.
    /// </summary>
    private CancellationTokenSource _cancellationTokenSource;

    private Timer? _timerOfMonitor;
    private Timer? _timerOfDiscovery;
    private Timer? _timerOfEventMonitor;
    private Timer? _timerOfConfigurationDownload;
    /// <summary>
    /// Period the download timer was last set to; ExecuteDownloadConfiguration compares the current
    /// setting against it to notice a change.
    /// </summary>
    private TimeSpan _timerPeriodOfConfigurationDownload;
    private TimeSpan _timerPeriodOfMonitoring;
    private Timer? _timerOfReadingsRemoval;

    public PrinterDataCollectorAgent()
    {
        try
        {
            _configuration = new ConfigurationBuilder()
        .AddJsonFile(Paths.AppSettings, optional: false, reloadOnChange: false)
        .AddEnvironmentVariables()
        .Build();
        }
        catch (Exception ex)
        {
            // FailFast terminates the process at once, so no later code runs with _configuration
            // unassigned.
            Environment.FailFast($"Failed to read file {Paths.AppSettings}", ex);
        }

        _cancellationTokenSource = new CancellationTokenSource();
    }

    public async Task StartAsync()
    {
        // A missing or non-boolean IsEnabled value makes bool.Parse throw, so StartAsync fails
        // instead of treating the service as enabled.
        if (!bool.Parse(_configuration.GetSection("ServiceEnabled")["IsEnabled"]))
        {
            if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
            {
                // On other platforms the method just returns with no timers started.
                LinuxServiceHelper.StopSelf();
            }
            return;
        }
        var worker = new SDKWorker(_configuration);
        await worker.ExecuteSDKConfigurationAsync(stoppingToken: _cancellationTokenSource.Token);

        // The resolved object is discarded; later code reaches the SDK through
        // DataCollectorSdk.Instance.
        IoC.GetInstance().Get<DataCollectorSdk>();
        // The settings classes keep the parameter repository their constructor is given in a
        // static field, which every static setting reads; building them here sets it.
        IoC.GetInstance().Get<EventSettings>();
        IoC.GetInstance().Get<MonitorationSettings>();
        IoC.GetInstance().Get<DiscoverySettings>();
        _addressToMonitorService = IoC.GetInstance().Get<IAddressToMonitorService>();
        _discoveryService = IoC.GetInstance().Get<IDiscoveryService>();
        _deviceEventsCollectorService = IoC.GetInstance().Get<IDeviceEventsCollectorService>();
        _configurationService = IoC.GetInstance().Get<IConfigurationService>();
        _discoveryDailySearchRepository = IoC.GetInstance().Get<IDiscoveryDailySearchRepository>();
        _appSettingsHelper = IoC.GetInstance().Get<IAppSettingsHelper>();
        _readingsService = IoC.GetInstance().Get<IReadingsService>();

        // Awaited before any timer exists, and its result is not checked; the download timer
        // repeats it about 10 seconds later.
        await _configurationService.DownloadConfiguration();


        await ResetMonitoringStatusAsync();

        // GetTimerDownloadSettings reads through _appSettingsHelper, so this call has to follow
        // the resolution of that helper above.
        ConfigureDownloadSettings(GetTimerDownloadSettings());
        ConfigureMonitoringSettings();
        ConfigureEventsSettings();

        // The timer ticks every minute, but IntervalIsValid lets a tick do work only when the
        // current hour and minute equal a stored schedule.
        _timerOfDiscovery = new Timer(ExecuteDiscovery, null, TimeSpan.FromSeconds(10), TimeSpan.FromMinutes(1));
        // Old readings are removed once a day, the first time about 10 seconds after start.
        _timerOfReadingsRemoval = new Timer(ExecuteRemoval, null, TimeSpan.FromSeconds(10), TimeSpan.FromDays(1));
    }

    private async Task ResetMonitoringStatusAsync()
    {
        // Goes through the SDK singleton, which exists only after the SDK setup above has run.
        await DataCollectorSdk.Instance.SendMonitoringStatusAsync(0, true, false);
    }

    public void Stop()
    {
        // Cancelling first lets callbacks already running see the token; Timer.Dispose does not
        // wait for a running callback to finish.
        _cancellationTokenSource.Cancel();

        _timerOfMonitor?.Dispose();
        _timerOfDiscovery?.Dispose();
        _timerOfEventMonitor?.Dispose();
        _timerOfConfigurationDownload?.Dispose();
        _timerOfReadingsRemoval?.Dispose();
        AgentSDK.Log.Information("Stopped service.");
    }

    private void ConfigureEventsSettings()
    {
        // Default read from EventSettings, which works only after EventSettings has been built in
        // StartAsync.
        var intervalExecuteEvent = EventSettings.IntervalCollectEvents;
        var intervalExecuteEventMonitoration = _configuration?["intervalExecuteEventMonitoration"];

        if (!string.IsNullOrWhiteSpace(intervalExecuteEventMonitoration))
        {
            // Convert.ToInt32 throws on a non-numeric value, and nothing here catches it, so
            // StartAsync fails; "30" gives a 30-minute period logged as 00:30h, while 1500 logs as
            // 01:00h because hh shows only the hours within a day.
            intervalExecuteEvent = Convert.ToInt32(intervalExecuteEventMonitoration);
            AgentSDK.Log.Information($"The interval of printers events monitoring will be {intervalExecuteEvent}m ({TimeSpan.FromMinutes(intervalExecuteEvent):hh\\:mm}h)");
        }
        else
        {
            AgentSDK.Log.Information($"The interval of printers events monitoration will use its default value of {intervalExecuteEvent}m ({TimeSpan.FromMinutes(intervalExecuteEvent):hh\\:mm}h)");
        }

        _timerOfEventMonitor = new Timer(ExecuteEventsMonitoration, null, TimeSpan.FromSeconds(10), TimeSpan.FromMinutes(intervalExecuteEvent));
    }

    private void ConfigureMonitoringSettings()
    {
        // The same key and the same 120-minute default are repeated in ExecuteMonitoration's
        // finally block, so the period set after each run matches this one.
        var intervalExecuteMonitoration = 120;
        var configuredIntervalExecuteMonitoration = _configuration?["IntervalExecuteMonitoration"];

        if (!string.IsNullOrWhiteSpace(configuredIntervalExecuteMonitoration))
        {
            intervalExecuteMonitoration = Convert.ToInt32(configuredIntervalExecuteMonitoration);
            AgentSDK.Log.Information($"The interval of execute monitoration will be {intervalExecuteMonitoration}m ({TimeSpan.FromMinutes(intervalExecuteMonitoration):hh\\:mm}h).");
        }
        else
        {
            AgentSDK.Log.Information($"The interval of printers monitoration will use its default value of {intervalExecuteMonitoration}m ({TimeSpan.FromMinutes(intervalExecuteMonitoration):hh\\:mm}h).");
        }

        _timerOfMonitor = new Timer(ExecuteMonitoration, null, TimeSpan.FromSeconds(10), TimeSpan.FromMinutes(intervalExecuteMonitoration));
    }

    private void ConfigureDownloadSettings(int timeIntervalDownload)
    {
        AgentSDK.Log.Debug($"Configuring download settings task for {timeIntervalDownload} minutes.");
        _timerPeriodOfConfigurationDownload = TimeSpan.FromMinutes(timeIntervalDownload);

        // Reusing the existing timer through Change keeps a single download timer, and the next
        // tick comes 10 seconds after the reconfiguration.
        if (_timerOfConfigurationDownload == null)
        {
            _timerOfConfigurationDownload = new Timer(ExecuteDownloadConfiguration, null, TimeSpan.FromSeconds(10), TimeSpan.FromMinutes(timeIntervalDownload));
        }
        else
        {
            _timerOfConfigurationDownload.Change(TimeSpan.FromSeconds(10), TimeSpan.FromMinutes(timeIntervalDownload));
        }
    }

    /// <summary>
    /// Re-read on every call through the settings helper, whereas _configuration is built once
    /// without reload; the default is 240 minutes.
    /// </summary>
    private int GetTimerDownloadSettings()
    {
        var intervalExecuteDownload = 240;
        string intervalDownloadConfigurations = _appSettingsHelper.GetDynamic<string>("IntervalDownloadConfiguration").Success;

        if (!string.IsNullOrWhiteSpace(intervalDownloadConfigurations))
        {
            intervalExecuteDownload = Convert.ToInt32(intervalDownloadConfigurations);
            AgentSDK.Log.Information($"The interval of download the remote configurations will be {intervalExecuteDownload}m ({TimeSpan.FromMinutes(intervalExecuteDownload):hh\\:mm}h).");
        }
        else
        {
            AgentSDK.Log.Information($"Could not read download settings time interval from configuration, using default value of {intervalExecuteDownload}m ({TimeSpan.FromMinutes(intervalExecuteDownload):hh\\:mm}h).");
        }

        return intervalExecuteDownload;
    }

    private void ExecuteMonitoration(object? state)
    {
        try
        {
            AgentSDK.Log.Information($"Starting a new scheduled printers monitoring.");
            // -1 is Timeout.Infinite for both due time and period, so the timer will not fire
            // again until the finally block re-arms it.
            _timerOfMonitor.Change(-1, -1);

            // An unparsable IntervalCollectInformation silently keeps the MonitorationSettings
            // default, unlike the Convert.ToInt32 keys, which throw.
            var intervalCollectInformation = MonitorationSettings.IntervalCollectInformation;
            if (int.TryParse(_configuration["IntervalCollectInformation"], out var configuredIntervalCollectInformation))
            {
                intervalCollectInformation = configuredIntervalCollectInformation;
            }

            AgentSDK.Log.Debug($"The interval of printers monitoring will be {intervalCollectInformation}m ({TimeSpan.FromMinutes(intervalCollectInformation):hh\\:mm}h).");
            // Blocking on the task runs the async monitor on the timer thread; the pause above keeps
            // only one such run active.
            var monitorAllPrintersResult = _addressToMonitorService.DoMonitorAllPrinters(_cancellationTokenSource.Token, intervalCollectInformation).GetAwaiter().GetResult();
            // Any failure that is not a BusinessException becomes null after the cast, and
            // DisplayErrorMessage then logs an empty reason and code.
            if (monitorAllPrintersResult.IsFailure)
            {
                string message = "monitor all found printers";
                DisplayErrorMessage(monitorAllPrintersResult.Failure as torrelio.SharedKernel.Exceptions.BusinessException, message);
            }
            else
            {
                AgentSDK.Log.Information("The monitoring of all found printers successfully finished.");
            }
        }
        catch (OperationCanceledException ex)
        {
            AgentSDK.Log.Information("Events monitor execution cancelled by the user, on monitoring step.");
            AgentSDK.Log.Debug("Cancelation message: " + ex.Message);
        }
        catch (Exception ex)
        {
            AgentSDK.Log.Debug($"monitoring error: {ex}");
        }
        finally
        {
            // Runs after success, failure or cancellation, so the timer is always re-armed; with
            // 120 the next run starts two hours after this one ends, not after it began.
            var intervalExecuteMonitoration = _configuration?["IntervalExecuteMonitoration"];
            int timerPeriodMonitor = 120;

            if (!string.IsNullOrWhiteSpace(intervalExecuteMonitoration))
            {
                timerPeriodMonitor = Convert.ToInt32(intervalExecuteMonitoration);
            }

            _timerOfMonitor.Change(TimeSpan.FromMinutes(timerPeriodMonitor), TimeSpan.FromMinutes(timerPeriodMonitor));
        }
    }

    private void ExecuteDiscovery(object? state)
    {
        try
        {
            if (IntervalIsValid())
            {
                AgentSDK.Log.Information("Trying to discover printers.");
                // Unlike monitoring and events, discovery does not pause its timer, because the
                // schedule check already limits a run to its matching minute.
                var discoveryResult = _discoveryService.DoDiscovery(_cancellationTokenSource.Token).GetAwaiter().GetResult();
                if (discoveryResult.IsFailure)
                {
                    string message = "discovery printers";
                    DisplayErrorMessage(discoveryResult.Failure as torrelio.SharedKernel.Exceptions.BusinessException, message);
                }
                else
                {
                    AgentSDK.Log.Debug($"New IP adresses to monitor found: {discoveryResult.Success}");
                }
                AgentSDK.Log.Information("Finished printers discovery.");
            }
        }
        catch (OperationCanceledException ex)
        {
            AgentSDK.Log.Information("Events monitor execution cancelled by the user, on discovery step.");
            AgentSDK.Log.Debug("Cancelation message: " + ex.Message);
        }
        catch (Exception ex)
        {
            AgentSDK.Log.Debug($"discovery error: {ex}");
        }
    }

    private void ExecuteEventsMonitoration(object? state)
    {
        try
        {
            AgentSDK.Log.Information("Trying to monitor printers' events.");
            _timerOfEventMonitor.Change(-1, -1);
            // Checked after the pause on every tick, so while events are disabled the finally
            // block still re-arms the timer and the setting is read again later.
            if (EventSettings.EventsMonitorEnabled)
            {
                var monitorEventPrintersResult = _deviceEventsCollectorService.DoEventCollectorAllPrinters(_cancellationTokenSource.Token).GetAwaiter().GetResult();
                if (monitorEventPrintersResult.IsFailure)
                {
                    string message = "execute events monitoring";
                    DisplayErrorMessage(monitorEventPrintersResult.Failure as torrelio.SharedKernel.Exceptions.BusinessException, message);
                }
                else
                {
                    AgentSDK.Log.Information("Finished printer events monitoring successfully.");
                }
            }
            else
            {
                AgentSDK.Log.Information("Monitor printers' events is not enable");
            }
        }
        catch (OperationCanceledException ex)
        {
            AgentSDK.Log.Information("Events monitor execution cancelled by the user, on events step.");
            AgentSDK.Log.Debug("Cancelation message: " + ex.Message);
        }
        catch (Exception ex)
        {
            AgentSDK.Log.Debug($"events monitoring error: {ex}");
        }
        finally
        {
            // Configuration keys are case-insensitive, so this reads the same value that
            // ConfigureEventsSettings read at startup.
            var intervalExecuteEvent = _configuration?["intervalExecuteEventMonitoration"];
            int timerPeriodEventMonitor = EventSettings.IntervalCollectEvents;

            if (!string.IsNullOrWhiteSpace(intervalExecuteEvent))
            {
                timerPeriodEventMonitor = Convert.ToInt32(intervalExecuteEvent);
            }

            _timerOfEventMonitor.Change(TimeSpan.FromMinutes(timerPeriodEventMonitor), TimeSpan.FromMinutes(timerPeriodEventMonitor));
        }
    }

    private void ExecuteDownloadConfiguration(object? state)
    {
        AgentSDK.Log.Information("Starting to download remote configurations.");
        var timeIntervalConfigurationsDownload = GetTimerDownloadSettings();

        // For example, if the timer was set to 240 and the setting now returns 60, the periods
        // differ: the timer is reset and this tick skips the download, and the tick 10 seconds
        // later finds them equal and downloads.
        if (_timerPeriodOfConfigurationDownload != TimeSpan.FromMinutes(timeIntervalConfigurationsDownload))
        {
            ConfigureDownloadSettings(timeIntervalConfigurationsDownload);
            AgentSDK.Log.Debug($"The download configuration frequency was updated on server. New time is {timeIntervalConfigurationsDownload} minutes.");
            return;
        }

        // Blocks the timer thread until the download completes.
        var downloadResult = _configurationService.DownloadConfiguration().Result;

        if (downloadResult.IsFailure)
        {
            string message = "download remote configurations";
            DisplayErrorMessage(downloadResult.Failure as torrelio.SharedKernel.Exceptions.BusinessException, message);
            return;
        }

        AgentSDK.Log.Information("Remote configurations downloaded successfully.");
    }

    /// <summary>
    /// The returned task is not awaited, so this callback neither waits for the removal nor
    /// observes its outcome.
    /// </summary>
    private void ExecuteRemoval(object? state)
    {
        int daysOld = 15;
        _readingsService.RemoveByDaysOldAsync(daysOld);
    }

    /// <summary>
    /// Returns true only if some stored schedule equals the current local time to the minute;
    /// schedule Hours 9 and Minutes 5 form "9:5", which parses as 09:05. A null list or no match
    /// returns false.
    /// </summary>
    private bool IntervalIsValid()
    {
        var discoveryDailySearch = _discoveryDailySearchRepository.GetAll();
        if (discoveryDailySearch.Result.Success != null)
        {
            // Formatting to HH:mm and parsing back drops the seconds, so the equality test works
            // at minute precision.
            var timeNow = TimeSpan.Parse(DateTime.Now.ToString("HH:mm"), System.Globalization.CultureInfo.InvariantCulture);
            foreach (var schedule in discoveryDailySearch.Result.Success)
            {
                TimeSpan scheduleTime = TimeSpan.Parse(schedule.Hours + ":" + schedule.Minutes, System.Globalization.CultureInfo.InvariantCulture);
                if (timeNow == scheduleTime)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Both values are read with null-conditional access, so a null exception still produces a log
    /// line, with empty reason and code.
    /// </summary>
    private static void DisplayErrorMessage(torrelio.SharedKernel.Exceptions.BusinessException? businessException, string message)
    {
        AgentSDK.Log.Error($"An error occurred while trying to {message}. Reason: {businessException?.Message} Error code: {businessException?.ErrorCode}");
        // The cast to object? lets ?? choose between the inner exception and the fallback string.
        AgentSDK.Log.Debug($"Exception: {(object?)businessException?.InnerException ?? "No inner exception"}");
    }
}
