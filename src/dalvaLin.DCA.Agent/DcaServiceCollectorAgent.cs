/*
 * Runs two periodic jobs: a remote configuration download loop and a timer-driven service
 * management cycle. SetupTimersToExecuteAsync first downloads configuration through a resilience
 * pipeline. Only after that succeeds does it start the service timer, then it loops, waiting for
 * either the current download interval to elapse or a new interval to arrive from a local options
 * reload. Reload callbacks normalize the interval and push it into a one-slot channel, which the
 * loop drains so only the newest value counts. Timer ticks run service management on the thread
 * pool, and a semaphore lets only one cycle run at a time.
 */
using dalvaLin.DCA.Agent.Resilience;
using dalvaLin.DCA.Application.Features.Configuration;
using dalvaLin.DCA.Application.Features.Services.Management;
using dalvaLin.DCA.Domain.Features.Services.Appsettings;
using dalvaLin.DCA.Infra.Logging;
using dalvaLin.Infra.Results;
using torrelio.SharedKernel.Exceptions;
using Polly.CircuitBreaker;
using System.Threading.Channels;
using Microsoft.Extensions.Options;
using Exception = System.Exception;
using InvalidOperationException = System.InvalidOperationException;

namespace dalvaLin.DCA.Agent;

public class DcaServiceCollectorAgent : IDcaServiceCollectorAgent, IDisposable
{
    /// <summary>
    /// Default service management period in minutes, since it is later passed to
    /// TimeSpan.FromMinutes.
    /// </summary>
    private const int DEFAULT_SERVICE_MONITORATION = 4;

    private readonly IServiceMonitor _serviceMonitor;
    private readonly IConfigurationService _configurationService;
    private readonly ILog _log;
    private readonly IOptionsMonitor<Appsettings> _appsettingsMonitor;
    private readonly ResiliencePipelines _resiliencePipelines;
    private readonly TimeProvider _timeProvider;
    /// <summary>
    /// Count of one, taken with a zero timeout, so an overlapping timer tick skips its cycle
    /// instead of queuing behind the running one.
    /// </summary>
    private readonly SemaphoreSlim _serviceMonitorSemaphore = new(1, 1);
    /// <summary>
    /// Built with capacity one and DropOldest, so reload callbacks never block and a newer interval
    /// replaces an unread older one; the download loop is the only reader.
    /// </summary>
    private readonly Channel<TimeSpan> _downloadIntervalChanges;
    private readonly IDisposable _downloadIntervalSubscription;

    private Timer? _serviceManagementTimer;
    /// <summary>
    /// Captured when periodic work starts and read by timer callbacks, which have no token of their
    /// own.
    /// </summary>
    private CancellationToken _stoppingToken;
    /// <summary>
    /// Held as ticks in a long so Interlocked.Exchange can swap it atomically when reload callbacks
    /// race.
    /// </summary>
    private long _lastObservedDownloadIntervalTicks;
    private bool _disposed;

    public DcaServiceCollectorAgent(IServiceMonitor serviceMonitor,
                                    IConfigurationService configurationService,
                                    ILog logger,
                                    IOptionsMonitor<Appsettings> appsettingsMonitor,
                                    ResiliencePipelines resiliencePipelines,
                                    TimeProvider timeProvider)
    {
        _serviceMonitor = serviceMonitor;
        _configurationService = configurationService;
        _log = logger;
        _appsettingsMonitor = appsettingsMonitor;
        _resiliencePipelines = resiliencePipelines;
        _timeProvider = timeProvider;
        _downloadIntervalChanges = Channel.CreateBounded<TimeSpan>(new BoundedChannelOptions(1)
        {
            FullMode = BoundedChannelFullMode.DropOldest,
            SingleReader = true,
            SingleWriter = false,
            AllowSynchronousContinuations = false
        });

        // Seeds the last observed interval so a later reload carrying the same value publishes
        // nothing.
        var initialInterval = GetEffectiveDownloadInterval(
            _appsettingsMonitor.CurrentValue.DownloadInterval,
            "local configuration");
        _lastObservedDownloadIntervalTicks = initialInterval.Ticks;
        _downloadIntervalSubscription = _appsettingsMonitor.OnChange((settings, _) => PublishDownloadInterval(settings.DownloadInterval));

        _log.Dbg("Start of Agent.");
    }

    public async Task SetupTimersToExecuteAsync(CancellationToken stoppingToken)
    {
        // Stored before the timer is created inside SetupTimersWithRetryAsync, so the first tick
        // already sees the real token.
        _stoppingToken = stoppingToken;

        try
        {
            var downloadInterval = await SetupTimersWithRetryAsync(stoppingToken);
            await RunConfigurationDownloadLoopAsync(downloadInterval, stoppingToken);
        }
        catch (OperationCanceledException) when (stoppingToken.IsCancellationRequested)
        {
            _log.Info("Agent periodic operations canceled.");
        }
        catch (Exception ex)
        {
            LogFailure(ex, "agent periodic operations");
        }
    }

    private async Task<TimeSpan> SetupTimersWithRetryAsync(CancellationToken stoppingToken)
    {
        // Only a starting value; the pipeline callback overwrites it when a download succeeds.
        var downloadInterval = DownloadIntervalPolicy.Default;

        await _resiliencePipelines.InitialSetupPipeline.ExecuteAsync(async ct =>
        {
            _log.Info("Attempting initial configuration download...");
            var downloadConfiguration = await _configurationService.DownloadAndSaveConfigurationAsync();

            if (downloadConfiguration.IsFailure)
            {
                // Turns a failed result into an exception so the pipeline treats it as a failure;
                // if it escapes the pipeline, the timer is never created and the download loop
                // never starts.
                throw new InvalidOperationException($"Failed to download remote configurations: {downloadConfiguration.Failure.Message}");
            }

            downloadInterval = GetEffectiveDownloadInterval(downloadConfiguration.Success, "initial remote configuration");
        }, stoppingToken);

        SetupServiceManagementTimer();

        _log.Info("Initial setup completed successfully.");

        return downloadInterval;
    }

    private async Task RunConfigurationDownloadLoopAsync(TimeSpan initialInterval, CancellationToken stoppingToken)
    {
        // Applies any interval that was published during the initial download, so it is not lost.
        var downloadInterval = GetLatestPendingDownloadInterval(initialInterval);

        while (!stoppingToken.IsCancellationRequested)
        {
            _log.Info("The next remote configuration download will run after '{DownloadInterval}'.", downloadInterval);

            var intervalUpdate = await WaitForDelayOrIntervalChangeAsync(downloadInterval, stoppingToken);

            // A changed interval restarts the wait with the new value instead of downloading at
            // once, e.g. 10 minutes into a 30-minute wait, a reload to 5 minutes means the next
            // download comes 5 minutes later.
            if (intervalUpdate.HasValue)
            {
                downloadInterval = intervalUpdate.Value;
                continue;
            }

            // A null result means the download was skipped or failed, so the previous interval is
            // kept.
            var updatedInterval = await ExecuteDownloadConfigurationAsync(stoppingToken);

            if (updatedInterval.HasValue)
            {
                downloadInterval = updatedInterval.Value;
            }

            // Local reloads that arrived during the download take priority over the interval
            // returned by the server.
            downloadInterval = GetLatestPendingDownloadInterval(downloadInterval);
        }
    }

    private async Task<TimeSpan?> WaitForDelayOrIntervalChangeAsync(TimeSpan downloadInterval, CancellationToken stoppingToken)
    {
        // Two separate linked sources let either waiter be canceled on its own without touching
        // the caller's stopping token.
        using var cancellationCoordinator = CancellationTokenSource.CreateLinkedTokenSource(stoppingToken);

        using var intervalChangeCancellation = CancellationTokenSource.CreateLinkedTokenSource(stoppingToken);
        var delayTask = Task.Delay(downloadInterval, _timeProvider, cancellationCoordinator.Token);
        var intervalChangeTask = _downloadIntervalChanges.Reader.ReadAsync(intervalChangeCancellation.Token).AsTask();

        await Task.WhenAny(delayTask, intervalChangeTask);

        // Only a successfully read interval wins; if stopping was requested, both tasks are
        // canceled and the other branch rethrows through the delay task.
        if (intervalChangeTask.IsCompletedSuccessfully)
        {
            await cancellationCoordinator.CancelAsync();
            await IgnoreCancellationAsync(delayTask);
            return GetLatestPendingDownloadInterval(intervalChangeTask.Result);
        }

        await intervalChangeCancellation.CancelAsync();
        await IgnoreCancellationAsync(intervalChangeTask);
        // Surfaces cancellation of the delay when stopping was requested, which ends the loop.
        await delayTask;

        // Null tells the loop that the full interval elapsed and a download is due.
        return null;
    }

    private async Task<TimeSpan?> ExecuteDownloadConfigurationAsync(CancellationToken stoppingToken)
    {
        // Stays null on every handled failure so the caller keeps its current interval.
        TimeSpan? updatedInterval = null;

        try
        {
            await _resiliencePipelines.ConfigDownloadPipeline.ExecuteAsync(async ct =>
            {
                var result = await _configurationService.DownloadAndSaveConfigurationAsync();

                if (result.IsFailure)
                {
                    throw new InvalidOperationException($"Remote configuration download failed: {result.Failure.Message}");
                }

                updatedInterval = GetEffectiveDownloadInterval(result.Success, "remote configuration");
                _log.Info("Remote configurations downloaded and saved successfully.");
            }, stoppingToken);
        }
        catch (BrokenCircuitException)
        {
            _log.Warn("Configuration download skipped - circuit breaker is open.");
        }
        catch (OperationCanceledException) when (stoppingToken.IsCancellationRequested)
        {
            throw;
        }
        catch (OperationCanceledException)
        {
            _log.Info("Configuration download canceled.");
        }
        catch (Exception ex)
        {
            LogFailure(ex, "remote configuration download");
        }

        return updatedInterval;
    }

    private void SetupServiceManagementTimer()
    {
        var serviceMonitorationInterval = DEFAULT_SERVICE_MONITORATION;

        // Falls back to the four-minute default unless the configured value passes validation.
        if (_appsettingsMonitor.CurrentValue.HasValidIMonitorationInterval())
            serviceMonitorationInterval = _appsettingsMonitor.CurrentValue.GetServiceMonitorationInterval();

        _log.Info($"The interval of service management will be '{serviceMonitorationInterval}m'");

        TimerCallback timerCallback = new(OnServiceMonitorationTimerElapsed);

        // The first cycle runs after 120 seconds, then every N minutes; with the default of 4 it
        // runs at 2, 6, 10 minutes and so on.
        var serviceManagementTimeToStart = TimeSpan.FromSeconds(120);
        var serviceManagementInterval = TimeSpan.FromMinutes(serviceMonitorationInterval);

        _serviceManagementTimer = new Timer(timerCallback, null, serviceManagementTimeToStart, serviceManagementInterval);

        // Uses the local wall clock rather than the injected TimeProvider, and only to log when
        // the first cycle runs.
        var startAt = TimeOnly.FromDateTime(DateTime.Now + serviceManagementTimeToStart);
        _log.Dbg($"Service management timer built. First monitoriation will happen at {startAt}");

        _log.Info("DCA and Cloud Connector service started successfully.");
    }

    private void OnServiceMonitorationTimerElapsed(object? state)
    {
        // Fire-and-forget, so every exception has to be caught inside, since nothing awaits this
        // task.
        _ = Task.Run(async () =>
        {
            try
            {
                _ = state;
                await ExecuteServiceMonitorationAsync(_stoppingToken);
            }
            catch (Exception ex)
            {
                LogFailure(ex, "service management (unhandled)");
            }
        });
    }

    private async Task ExecuteServiceMonitorationAsync(CancellationToken stoppingToken)
    {
        // Returns before the try block, so Release in finally runs only after the semaphore was
        // actually acquired.
        if (!await _serviceMonitorSemaphore.WaitAsync(0))
        {
            _log.Dbg("Service management already in progress, skipping this cycle.");
            return;
        }

        try
        {
            _log.Info("Starting to manage services.");

            // The monitor receives the pipeline's token, which is tied to the stopping token
            // passed below.
            await _resiliencePipelines.ServiceMonitorPipeline.ExecuteAsync(async ct =>
            {
                var result = await _serviceMonitor.ExecuteAsync(ct);

                if (result.IsFailure)
                {
                    throw new InvalidOperationException($"Service management failed: {result.Failure.Message}");
                }

                _log.Info("Service management finished successfully.");
            }, stoppingToken);
        }
        catch (OperationCanceledException ex)
        {
            _log.Info($"Service management canceled: {ex.Message}");
        }
        catch (Exception ex)
        {
            LogFailure(ex, "service management");
        }
        finally
        {
            _serviceMonitorSemaphore.Release();
        }
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    protected virtual void Dispose(bool disposing)
    {
        // Managed resources are released only on the first explicit Dispose; the flag is set
        // either way.
        if (!_disposed && disposing)
        {
            _log?.Dbg("Disposing timers, semaphores and option subscriptions...");
            _downloadIntervalSubscription?.Dispose();
            // Completes the channel so reload callbacks that arrive after disposal have their
            // writes rejected.
            _downloadIntervalChanges.Writer.TryComplete();
            _serviceManagementTimer?.Dispose();
            _serviceMonitorSemaphore?.Dispose();
        }

        _disposed = true;
    }

    private void PublishDownloadInterval(TimeSpan configuredInterval)
    {
        var effectiveInterval = GetEffectiveDownloadInterval(configuredInterval, "reloaded local configuration");
        var intervalTicks = effectiveInterval.Ticks;
        // Exchange returns the old value, so concurrent callbacks compare against the value stored
        // atomically, e.g. 30 min then 30 min publishes nothing, while 30 min then 5 min publishes
        // 5 min.
        var previousTicks = Interlocked.Exchange(ref _lastObservedDownloadIntervalTicks, intervalTicks);

        if (previousTicks != intervalTicks)
        {
            // With DropOldest this only fails once the channel is completed during disposal.
            _downloadIntervalChanges.Writer.TryWrite(effectiveInterval);
        }
    }

    private TimeSpan GetLatestPendingDownloadInterval(TimeSpan currentInterval)
    {
        // Drains every queued value and keeps the last one, so a burst of reloads collapses to the
        // newest interval.
        while (_downloadIntervalChanges.Reader.TryRead(out var pendingInterval))
        {
            currentInterval = pendingInterval;
        }

        return currentInterval;
    }

    private TimeSpan GetEffectiveDownloadInterval(TimeSpan configuredInterval, string source)
    {
        // The value is checked by DownloadIntervalPolicy; whenever normalization changes it, a
        // warning names the source so the rejected value can be traced.
        var effectiveInterval = DownloadIntervalPolicy.Normalize(configuredInterval);

        if (effectiveInterval != configuredInterval)
        {
            _log.Warn(
                "Unsupported DownloadInterval '{DownloadInterval}' in {Source}. Using default interval '{DefaultDownloadInterval}'.",
                configuredInterval,
                source,
                effectiveInterval);
        }

        return effectiveInterval;
    }

    /// <summary>
    /// Awaits the losing task after it has been canceled on purpose, so it is observed without
    /// raising.
    /// </summary>
    private static async Task IgnoreCancellationAsync(Task task)
    {
        try
        {
            await task;
        }
        catch (OperationCanceledException)
        {
            // The peer task was canceled intentionally while the manager is switching states.
        }
    }

    private void LogFailure(Exception ex, string operation)
    {
        _log.Dbg("An error occurred while trying to execute {Operation}.", operation);

        // Business exceptions are logged with their inner exception, message and error code, each
        // given a fallback text when missing.
        if (ex is BusinessException bEx)
        {
            _log.Err("Error: '{InnerException}'. Reason: '{Message}'. Error code: '{ErrorCode}'.",
                                    bEx.InnerException?.ToString() ?? "No inner exception",
                                    bEx.Message ?? "No message.",
                                    bEx.ErrorCode ?? "No error code.");

            return;
        }

        _log.Err("Error: {Exception}", ex);
    }
}
