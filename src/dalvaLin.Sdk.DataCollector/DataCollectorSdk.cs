/*
 * Wraps the collector API behind one lazily created singleton. Setup applies the caller's settings
 * and validates them, then builds a service provider with a proxy-aware default HTTP client,
 * creates the base API client and marks the SDK ready. Each dispatch method checks that flag first
 * and returns a Result instead of throwing, so validation failures, unsuccessful API replies and
 * thrown exceptions all come back as failure values. Device data and configuration use the shared
 * base client, monitoring status uses a client rooted at the collector path, and events go through
 * the agent SDK's event module.
 */
using Microsoft.Extensions.DependencyInjection;
using dalvaLin.Infra.Results;
using dalvaLin.PrinterDataCollector.Domain.Exceptions.Argument;
using dalvaLin.PrinterDataCollector.Domain.Exceptions.Communication;
using dalvaLin.PrinterDataCollector.Domain.Exceptions.InvalidOperation;
using dalvaLin.PrinterDataCollector.Infra.Settings;
using dalvaLin.Sdk.DataCollector.Domain.StatusInfo;
using dalvaLin.Sdk.DataCollector.Domain.Events;
using dalvaLin.Sdk.DataCollector.Domain.Payload;
using Microsoft.Extensions.Http;
using FensaTra.SDK.Setup;

namespace dalvaLin.Sdk.DataCollector;

public class DataCollectorSdk
{
    /// <summary>
    /// Created on first read of Instance; the private constructor keeps it the only instance, and
    /// PayloadService reads its settings from it.
    /// </summary>
    private static DataCollectorSdk? _instance;

    /// <summary>
    /// Set only as Setup's last step, so a Setup that fails validation or URI parsing leaves every
    /// public method returning SdkNotConfiguredException.
    /// </summary>
    private bool _setupWasCalled;
    private ServiceProvider? _services;
    private SdkBaseApi? _sdkBase;

    internal readonly Domain.Settings _settings = new();

    private DataCollectorSdk() { }

    public static DataCollectorSdk Instance => _instance ??= new DataCollectorSdk();

    public Result<Exception, DataCollectorSdk> Setup(Action<Domain.Settings> sdkSettingsConfiguration)
    {
        // The configurator writes straight into the shared settings before validation, so values
        // from a rejected or earlier call stay stored unless overwritten.
        sdkSettingsConfiguration(_settings);

        var validateResult = _settings.Validate();
        if (validateResult.IsFailure)
        {
            return validateResult.Failure;
        }

        var services = new ServiceCollection();
        // Registers the unnamed default client with a handler using the configured proxy; the
        // lambda reads _settings when the handler is built, not at registration.
        services.AddHttpClient(Microsoft.Extensions.Options.Options.DefaultName)
            .ConfigurePrimaryHttpMessageHandler(() => new HttpClientHandler { Proxy = _settings.WebProxy });

        _services = services.BuildServiceProvider();

        var httpClientFactory = _services.GetService<IHttpClientFactory>();

        Uri apiUri;
        try
        {
            // The Uri constructor throws on a malformed or relative address; that exception
            // becomes the returned failure instead of propagating.
            apiUri = new Uri(_settings.ApiAddress);
        }
        catch (Exception exception)
        {
            return exception;
        }

        _sdkBase = new SdkBaseApi(
            httpClientFactory,
            apiUri,
            _settings.TenantName);

        _setupWasCalled = true;

        // Returns the singleton itself, so further calls can chain from the success value.
        return _instance;
    }

    public async Task<Result<Exception, Unit>> DispatcherDeviceInformationAsync(
        Domain.Payload.DeviceInfo deviceInfo)
    {
        if (_setupWasCalled == false)
        {
            return new SdkNotConfiguredException("Before everything, performs SDK setup");
        }

        if (deviceInfo == null)
        {
            return new DeviceInfoNullException("DeviceInfo is null");
        }

        // Packing wraps the device data with organization, device type and a creation timestamp
        // taken from these same settings.
        var packResult = Domain.Payload.PayloadService.ToPack(deviceInfo);
        if (packResult.IsFailure)
        {
            return packResult.Failure;
        }

        try
        {
            var response = await _sdkBase.PostHttp<Domain.Payload.Payload>(APISettings.DeviceApi, packResult.Success);

            // A reply that arrives but reports failure becomes a ResponseException with the API
            // message; only thrown exceptions become HTTPException.
            if (response.ToApiResponse().Success)
            {
                return Unit.Successful;
            }

            return new ResponseException($"Error Api response: {response.Message}");
        }
        catch (Exception exception)
        {
            // Exceptions from the request or from reading its reply are wrapped with the full
            // endpoint address.
            return new HTTPException(
                $"Error to connect to: {_settings.ApiAddress}{APISettings.DeviceApi}", exception);
        }
    }

    public async Task<Result<Exception, Unit>> DispatcherEventInformationAsync(
        EventInfo eventInfo)
    {
        if (_setupWasCalled == false)
        {
            return new SdkNotConfiguredException("Before everything, performs SDK setup");
        }

        if (eventInfo == null)
        {
            return new EventInfoNullException("EventInfo is null");
        }

        try
        {
            // Events bypass the HTTP client built in Setup and go to the agent SDK; any exception
            // it throws is wrapped with the event's ToString text.
            AgentSDK.Event.Send(eventInfo);
            return Unit.Successful;
        }
        catch (Exception exception)
        {
            return new HTTPException(
                $"Failed to send event info: {eventInfo}", exception);
        }
    }

    public async Task<Result<Exception, string>> GetConfigInformationAsync()
    {
        if (_setupWasCalled == false)
        {
            return new SdkNotConfiguredException("Before everything, performs SDK setup");
        }

        try
        {
            var response = await _sdkBase.GetHttp(APISettings.RemoteSettings);

            if (response.ToApiResponse().Success)
            {
                // The remote settings come back as the raw body text for the caller to parse.
                return response.ResponseBody.ToString();
            }

            return new ResponseException($"Error Api response: {response.Message}");
        }
        catch (Exception exception)
        {
            return new HTTPException(
                $"Error to connect to: {_settings.ApiAddress}{APISettings.RemoteSettings}", exception);
        }
    }

    public async Task<Result<Exception, Unit>> SendMonitoringStatusAsync(int count, bool isSearchFinished = false, bool cantDoSearch = false)
    {
        if (_setupWasCalled == false)
        {
            return new SdkNotConfiguredException("Before everything, performs SDK setup");
        }

        // Fails before any request when the agent token can't be obtained.
        var statusResult = StatusService.ToStatus(count, isSearchFinished, cantDoSearch);
        if (statusResult.IsFailure)
        {
            return statusResult.Failure;
        }

        try
        {
            var httpClientFactory = _services.GetService<IHttpClientFactory>();
            // Uses a separate client rooted at the collector path, so the shared base client used
            // by device and config calls keeps its base address.
            var collectorBase = new SdkBaseApi(
                httpClientFactory,
                new Uri(_settings.ApiAddress + APISettings.CollectorApi),
                _settings.TenantName);

            // The collector root comes from plain string concatenation of ApiAddress and
            // CollectorApi, and a Uri that fails to parse throws inside this try, so it surfaces
            // as HTTPException.
            var response = await collectorBase.PostHttp(APISettings.PrinterSearchStatus, statusResult.Success);

            if (response.ToApiResponse().Success)
            {
                return Unit.Successful;
            }

            return new ResponseException($"Error Api response: {response.Message}");
        }
        catch (Exception exception)
        {
            return new HTTPException(
                $"Error to connect to: {_settings.ApiAddress}{APISettings.PrinterSearchStatus}", exception);
        }

    }

}
