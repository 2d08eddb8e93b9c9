/*
 * Runs the agent's lifecycle. The constructor loads the JSON settings file and environment
 * variables, and ends the process if the file cannot be read. StartServiceAsync first waits for
 * SDKWorker to set up the SDK, then resolves its services from the IoC container and downloads the
 * configuration once. After that it schedules two timers, one for periodic configuration downloads
 * and one for service monitoring. Both timer callbacks use fields that are only assigned in
 * StartServiceAsync. Every failure is logged through DisplayErrorMessage instead of being
 * rethrown.
 */
using dalvaLin.DCA.Domain.Commons;
using FensaTra.SDK.Setup;
using dalvaLin.DCA.Infra.Ioc;
using System.Diagnostics;
using dalvaLin.DCA.Domain.Features.Proxy;
using dalvaLin.DCA.Application.Features.Proxy;
using dalvaLin.DCA.Infra.Helper;
using dalvaLin.DCA.Infra.Settings;
using dalvaLin.Infra.Results;
using torrelio.SharedKernel.Exceptions;
using dalvaLin.DCA.Application.Features.Configuration;
using dalvaLin.DCA.Application.Features.ServiceMonitor;
using dalvaLin.DCA.Agent.SDK;
using dalvaLin.Sdk.DataCollector;
using Microsoft.Extensions.Configuration;
using EnvironmentVariablesExtensions = Microsoft.Extensions.Configuration.EnvironmentVariablesExtensions;
using dalvaLin.Infra.Results;
using dalvaLin.Infra.Results;

namespace dalvaLin.DCA.Agent;

public class DCAServiceControllerAgent
{
    private readonly IConfiguration _configuration;
    private IServiceMonitor _serviceMonitor;
    private IAppSettingsHelper _appSettingsHelper;
    private IConfigurationServices _configurationServices;
    private CancellationTokenSource _cancellationTokenSource;
    private Timer _timerServiceMonitoration;
    private Timer _timerDoConfigurationDownload;

    public DCAServiceControllerAgent()
    {
        try
        {
            // Environment variables are added after the JSON file, so a variable with the same key
            // overrides the file's value.
            _configuration = EnvironmentVariablesExtensions.AddEnvironmentVariables(new ConfigurationBuilder().AddJsonFile($"{Paths.AppSettings}", optional: false, reloadOnChange: false)).Build();
        }
        catch (Exception exception)
        {
            // FailFast ends the process at once, so no instance is ever left with an unset
            // configuration.
            Environment.FailFast($"Failed read {Paths.AppSettings}. Reason: {exception}");
        }
        // This one token is shared by the SDK setup retry loop and every monitoring run.
        _cancellationTokenSource = new CancellationTokenSource();
    }

    public async void StartServiceAsync()
    {
        SDKWorker sDKWorker = new SDKWorker(_configuration);

        // Awaiting here means AgentSDK.Log is configured before any logging below runs.
        await sDKWorker.ExecuteSDKConfigurationAsync(_cancellationTokenSource.Token);
        IoC.GetInstance().Get<DataCollectorSdk>();
        _serviceMonitor = IoC.GetInstance().Get<IServiceMonitor>();
        _appSettingsHelper = IoC.GetInstance().Get<IAppSettingsHelper>();
        _configurationServices = IoC.GetInstance().Get<IConfigurationServices>();

        try
        {
            // This first download runs right away; its Result is not inspected here, so only
            // thrown exceptions reach the catch below.
            await _configurationServices.DownloadConfigurationAsync();

            int intervalDownloadRemoteConfiguration = 240; // 240m = 4 hours
            // An empty or whitespace value keeps the 240-minute default, while "120" gives a
            // two-hour period. A non-numeric value makes Convert throw, which is caught and logged
            // below, and then neither timer is created.
            string? resultInterval = _appSettingsHelper.GetDynamic<string>("IntervalDownloadConfiguration", "").Success;
            if (!string.IsNullOrWhiteSpace(resultInterval))
            {
                intervalDownloadRemoteConfiguration = Convert.ToInt32(resultInterval);
                AgentSDK.Log.Information($"The interval of The interval of download the remote configurations will be {intervalDownloadRemoteConfiguration}m");
            }
            else
                AgentSDK.Log.Information($"The interval of The interval of download the remote configurations will use its default value of {intervalDownloadRemoteConfiguration}m");

            // The first refresh runs one minute after start and then repeats every interval, which
            // is every four hours with the default.
            _timerDoConfigurationDownload = new Timer(ExecuteDownloadConfigurationAsync, null, TimeSpan.FromMinutes(1), TimeSpan.FromMinutes(intervalDownloadRemoteConfiguration));

            int intervalExecuteMonitoration = 10;
            // Parsed the same way as the download interval, with a default of 10 minutes.
            string? resultIntervalExecuteMonitoration = _appSettingsHelper.GetDynamic<string>("IntervalExecuteMonitoration", "").Success;
            if (!string.IsNullOrWhiteSpace(resultIntervalExecuteMonitoration))
            {
                intervalExecuteMonitoration = Convert.ToInt32(resultIntervalExecuteMonitoration);
                AgentSDK.Log.Information($"The interval of service monitoring will be {intervalExecuteMonitoration}m");
            }
            else
                AgentSDK.Log.Information($"The interval of service monitoring will use its default value of {intervalExecuteMonitoration}m");

            // The first monitoring run starts 10 seconds after setup.
            _timerServiceMonitoration = new Timer(ExecuteServiceMonitorationAsync, null, TimeSpan.FromSeconds(10), TimeSpan.FromMinutes(intervalExecuteMonitoration));

            AgentSDK.Log.Information("DCA and Cloud Connector service started successfully.");
        }
        catch (Exception exception)
        {
            // A failure here leaves any timer that was already created still running.
            DisplayErrorMessage(exception, "setup service");
        }
    }

    public void StopService()
    {
        // The null-conditional covers a start that failed before this timer was created.
        _timerServiceMonitoration?.Dispose();
        AgentSDK.Log.Information("Service monitoring stopped.");
    }

    /// <summary>
    /// Timer callback. The catch keeps an exception from escaping this async void method onto the
    /// thread pool, where it would end the process.
    /// </summary>
    private async void ExecuteDownloadConfigurationAsync(object? state)
    {
        try
        {
            var monitorServicesResult = await _configurationServices.DownloadConfigurationAsync();
            // A failed Result is logged the same way as a thrown exception.
            if (monitorServicesResult.IsFailure)
                DisplayErrorMessage(monitorServicesResult.Failure, "download and locally save remote configurations");
            else
                AgentSDK.Log.Information("Succesfully downloaded and locally saved remote configuration.");
        }
        catch (Exception exception)
        {
            DisplayErrorMessage(exception, "download and locally save remote configurations");
        }
    }

    private async void ExecuteServiceMonitorationAsync(object? state)
    {
        try
        {
            // Passes the shared token, so cancelling it stops a run in progress.
            var result = await _serviceMonitor.ExecuteAsync(_cancellationTokenSource.Token, _configuration);

            if (result.IsFailure)
            {
                DisplayErrorMessage(result.Failure, "monitorate smart services");
                return;
            }

            AgentSDK.Log.Information("Smart Service monitoring completed successfully.");
        }
        catch (OperationCanceledException ex)
        {
            AgentSDK.Log.Information("Smart Services monitoring execution cancelled. " + ex.Message);
        }
        catch (Exception exception)
        {
            DisplayErrorMessage(exception, "monitorate smart services");
        }
    }

    private static void DisplayErrorMessage(Exception exception, string message)
    {
        // Business exceptions also log their ErrorCode, and only their inner exception goes to
        // debug; other exceptions log their message and their full text.
        if (exception is BusinessException businessException)
        {
            AgentSDK.Log.Error($"An error occurred while trying to {message}. Reason: {businessException?.Message} Error code: {businessException?.ErrorCode}");
            AgentSDK.Log.Debug($"Exception: {(object?)businessException?.InnerException ?? "No inner exception"}");
            return;
        }

        AgentSDK.Log.Error("An error occurred while trying to " + message + ". Reason: " + exception.Message);
        AgentSDK.Log.Debug($"Exception: {exception}");
    }
}
