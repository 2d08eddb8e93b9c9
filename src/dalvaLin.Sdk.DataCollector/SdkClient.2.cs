namespace dalvaLin.Sdk.DataCollector;

using System.Diagnostics.CodeAnalysis;
using DCA.Domain;
using DCA.Domain.Settings;
using Domain;
using Exceptions.Generics;
using Exceptions.Specifics;
using Infra.Results;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using System.Net;

/// <summary>
/// Classe responsável pela execução do client do sdk, e invocar dos serviços.
/// </summary>
[ExcludeFromCodeCoverage(Justification = "Classe sem lógica, apenas orquestração de chamadas. Testes desnecessários.")]
public class SdkClient : ISdkClient, IDisposable
{
    /// <summary>
    /// Configuração do sdk.
    /// </summary>
    internal readonly Settings _settings = new();

    /// <summary>
    /// Ao executar o método <see cref="ISdkClient.Setup(Action{Settings})"/>,
    /// o valor do mesmo será verdadeiro.
    /// </summary>
    bool _setupWasCalled = false;

    /// <summary>
    /// Serviço que contempla todas as requisições.
    /// </summary>
    SdkBaseApi? _sdkBase = null;

    private readonly ILogger<SdkClient> _logger;
    /// <summary>
    /// This instance owns the provider. Setup creates it, and Dispose releases it together with the
    /// HTTP handlers it created.
    /// </summary>
    ServiceProvider? _serviceProvider = null;

    private bool _disposed = false;

    /// <summary>
    /// Construtor simples e leve da classe.
    /// </summary>
    /// <param name="logger">Serviço de log injetado.</param>
    public SdkClient(ILogger<SdkClient> logger)
    {
        _logger = logger;
    }

    /// <summary>
    /// Este método prepara o client do sdk, 
    /// antes obrigatório de invocar qualquer outro método do mesmo.
    /// </summary>
    /// <returns>Retorna a si mesmo.</returns>
    public Result<Exception, SdkClient> Setup(Action<Settings> sdkSettingsConfiguration)
    {
        // The callback fills the shared settings before validation runs, so a failed Setup leaves
        // those values in place. Later calls still return SdkNotConfiguredException, because the
        // flag is set only at the end.
        sdkSettingsConfiguration(_settings);

        _logger.LogTrace("Setting up Data Collector SDK with Tenant: {TenantName}, API Address: {ApiAddress}.", _settings.TenantName, _settings.ApiAddress);

        var validationResult = _settings.Validate();

        if ( validationResult.IsFailure)
            return validationResult.Failure;

        var serviceCollection = new ServiceCollection();

        // The handler factory reads WebProxy each time a primary handler is created. It therefore
        // uses the settings as they stand when the client factory builds a handler.
        serviceCollection
            .AddHttpClient(Options.DefaultName)
            .ConfigurePrimaryHttpMessageHandler(() => new HttpClientHandler
            {
                Proxy = _settings.WebProxy
            });

        _serviceProvider = serviceCollection.BuildServiceProvider();

        var httpClientFactory = _serviceProvider.GetService<IHttpClientFactory>();

        if (httpClientFactory == null)
        {
            return new NullSdkException("HttpClientFactory is null. Cannot setup SDK.");
        }

        _sdkBase = new(httpClientFactory, new(_settings.ApiAddress), _settings.TenantName);

        // This is set only after validation and client creation both succeed. A Setup that returns
        // a failure never marks the client as configured.
        _setupWasCalled = true;

        return this;
    }

    /// <summary>
    /// Este método obtém o endpoint de configuração da API remota.
    /// </summary>
    /// <returns>Retorna o conteúdo da requisição em string, ou uma exceção em caso de falha.</returns>
    public async Task<Result<Exception, string>> GetConfigAsync()
    {
        // The setup check runs before the null check, so an unconfigured client gets the more
        // specific error.
        if (!_setupWasCalled)
        {
            return new SdkNotConfiguredException("Before everything, perform the SDK setup.");
        }

        if (_sdkBase is null)
        {
            return new NullSdkException("SDK base API is null.");
        }

        try
        {
            _logger.LogTrace("Getting remote configuration from '{ConfigEndpoint}'.", SdkSettings.RemoteSettings);

            var content = await _sdkBase.GetHttp(SdkSettings.RemoteSettings);
            if (content.ToApiResponse().Success)
            {
                _logger.LogTrace("Successfully retrieved remote configuration");

                // At trace level, the full response body is written to the log.
                _logger.LogTrace("Response: {ResponseBody}.", content.ResponseBody);
                return content.ResponseBody;
            }

            _logger.LogWarning("Failed to retrieve remote configuration. API response was not successful. Message: {ResponseMessage}.", content.Message);
            return new ResponseException($"Error API response: {content.Message}");
        }
        catch (Exception ex)
        {
            return new HttpException($"Error to connect to: {_settings.ApiAddress}{SdkSettings.RemoteSettings}", ex);
        }
    }

    /// <summary>
    /// Este método obtém o endpoint de regras de serviços da API remota.
    /// </summary>
    /// <returns>Retorna o conteúdo da requisição em string, ou uma exceção em caso de falha.</returns>
    public async Task<Result<Exception, string>> GetServiceRulesAsync()
    {
        if (!_setupWasCalled)
        {
            return new SdkNotConfiguredException("Before everything, performs the SDK setup");
        }

        if (_sdkBase is null)
        {
            return new NullSdkException("SDK base API is null.");
        }

        try
        {
            _logger.LogTrace("Getting remote service rules from '{RulesEndpoint}'.", SdkSettings.RemoteServicesRules);

            var content = await _sdkBase.GetHttp(SdkSettings.RemoteServicesRules);
            if (content.ToApiResponse().Success)
            {
                _logger.LogTrace("Successfully retrieved remote service rules.");

                _logger.LogTrace("Response: {ResponseBody}.", content.ResponseBody);
                return content.ResponseBody;
            }

            _logger.LogWarning("Failed to retrieve remote service rules. API response was not successful. Message: {ResponseMessage}.", content.Message);
            return new ResponseException($"Error API response: {content.Message}");
        }
        catch (Exception ex)
        {
            return new HttpException($"Error to connect to: {_settings.ApiAddress}{SdkSettings.RemoteServicesRules}", ex);
        }
    }

    public void Dispose()
    {
        Dispose(disposing: true);
        GC.SuppressFinalize(this);
    }

    protected virtual void Dispose(bool disposing)
    {
        // Repeated calls do nothing after the first.
        if (!_disposed)
        {
            if (disposing)
            {
                // Only managed resources are released, and only when called from Dispose().
                _logger?.LogDebug("Disposing service provider...");
                _serviceProvider?.Dispose();
                _serviceProvider = null;
            }
            _disposed = true;
        }
    }
}
