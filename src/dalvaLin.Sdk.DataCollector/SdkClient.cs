/*
 * Sets up the SDK and fills its data cache. Setup builds Settings through the caller's callback,
 * validates and persists them, and obtains a config manager from ConfigManagerProvider. It then
 * compares the server's reported version with the product version of the local DataCollector dll
 * to choose how UpdateLatestData refills the cache. Each step returns its failure as a Result, and
 * Setup stops at the first failing step.
 */
using System.Net;
using torrelio.SharedKernel.Exceptions;
using torrelio.SharedKernel.Loggers;
using dalvaLin.Infra.Results;
using dalvaLin.Infra.Results.Exceptions;
using dalvaLin.Sdk.DataCollector.Data.Repositories;
using dalvaLin.Sdk.DataCollector.Domain;
using dalvaLin.Sdk.DataCollector.Exceptions.Generics;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using DcaException = dalvaLin.Sdk.DataCollector.Exceptions.Specifics;
using DDDCodeError = dalvaLin.DCA.Domain.Exceptions.Codes.Error;
using DDDCodeWarning = dalvaLin.DCA.Domain.Exceptions.Codes.Warning;

namespace dalvaLin.Sdk.DataCollector;

public class SdkClient: ISdkClient
{
    private readonly ConfigManagerProvider _provider;

    public SdkClient(ConfigManagerProvider provider)
    {
        _provider = provider;
    }

    public Result<Exception, SdkClient> Setup(Action<Settings> sdkSettingsConfiguration)
    {
        var settings = new Settings();
        // The callback fills the settings before any validation, and an exception it throws is not
        // caught here.
        sdkSettingsConfiguration(settings);

        // Validation happens inside SaveSettings, so an empty AgentToken, DeviceType or TenantName
        // returns its ArgumentException before the provider is used.
        var savingConfigResult = SaveSettings(settings);
        if (savingConfigResult.IsFailure) return savingConfigResult.Exception;
      
        var managerResult = _provider.GetConfigManager(settings.WebProxy);
        if (managerResult.IsFailure) return managerResult.Exception;
        var configManager = managerResult.Success;
        
        var versionResult = GetAgentCurrentVersion();
        if (versionResult.IsFailure) return versionResult.Exception;

        var response = configManager.GetVersion();
        // Defaults to a full reload; only a successful response with a matching version switches
        // to the key-by-key load.
        var updateRequired = true;
        // A response that is not a success skips saving and comparing versions, leaving
        // updateRequired true.
        if (response.IsSuccessStatusCode == true)
        {
            var currentVersion = versionResult.Success.Replace(" ", "");
            // A missing body or version field gives an empty string, which can never equal a
            // non-empty local version.
            var result = response.ContentAsJson?.Value.Value<string?>("version") ?? string.Empty;
            // The server version is cut to at most its first 14 characters before normalization.
            var apiVersion = !string.IsNullOrEmpty(result) ? result.Substring(0, Math.Min(14, result.Length)).Replace("-", ".").Replace(" ", "").Replace(";", "") : string.Empty;
            // The raw server value is stored, not the normalized apiVersion.
            _provider.SaveConfig("apiVersion", new Dictionary<string, object> { { "value", result } });
            
            if (apiVersion == currentVersion)
            {
                updateRequired = false;
            }

            _provider.SaveConfig("agentVersion", new Dictionary<string, object> { { "value", currentVersion } });
        } 

        // UpdateLatestData reads _provider.ConfigManager, not the local configManager.
        var updateLatestDataResult = UpdateLatestData(updateRequired);
        if (updateLatestDataResult.IsFailure) return updateLatestDataResult.Exception;
        return updateLatestDataResult.Success;
    }

    public async Task<Result<Exception, string>> GetConfigAsync()
    {
        var content = await _provider.GetConfigAsync();
        return content.IsFailure ? content.Exception : content.Success;
    }

    public async Task<Result<Exception, string>> GetServiceRulesAsync()
    {
        var content = await _provider.GetServiceRulesAsync();
        return content.IsFailure ? content.Exception : content.Success;
    }

    #region Process
    /// <summary>
    /// A full reload adds every local data file with its content. The up-to-date path reloads each
    /// file by key, meaning its name without ".json". Any exception, including a missing config
    /// manager, becomes an SdkNotConfiguredException carrying the same message.
    /// </summary>
    private Result<Exception, SdkClient> UpdateLatestData(bool updateRequired)
    {
        try
        {
            var configManager = _provider.ConfigManager;
            if (configManager == null) throw new DcaException.SdkNotConfiguredException("SetupSdk not called");

            if (updateRequired == true)
            {
                var localDataFiles = configManager.GetLocalsDataFiles();

                // Adds run on several threads. An exception from any of them surfaces as an
                // AggregateException, whose message the catch below passes on.
                Parallel.ForEach(localDataFiles, currentFileInstance =>
                {
                    configManager.Cache.Add(currentFileInstance.Key, currentFileInstance.Value);
                });
            }
            else
            {
                var localDataFiles = configManager.GetLocalDataFileNames();
                var nameWithoutExtension = new List<string>();

                foreach (var file in localDataFiles)
                {
                    // Every ".json" occurrence is removed, so "rules.json" becomes the key
                    // "rules".
                    nameWithoutExtension.Add(file.Replace(".json", ""));
                }

                Parallel.ForEach(nameWithoutExtension, key =>
                {
                    var content = configManager.GetByKey(key);
                    configManager.Cache.Add(key, content.Data);
                });
            }

            return this;
        }
        catch (Exception ex)
        {
            return new DcaException.SdkNotConfiguredException(ex.Message);
        }
    }

    /// <summary>
    /// Validates before writing, so invalid settings write nothing. It then stores the five strings
    /// through a ConfigCoreManager built on the setup instance keys. The proxy is not stored.
    /// </summary>
    private static Result<Exception, Unit> SaveSettings(Settings settings)
    {   
        var setupInstanceName = Constants.SetupInstanceKey;
        // Both key templates get the setup instance name in place of their "{0}" placeholder.
        var partialsKey = Constants.PartialConfigKey.Replace("{0}", setupInstanceName);  
        var configKey = Constants.ConfigKey.Replace("{0}", setupInstanceName);
        
        var validationResult = settings.Validate();
        if (validationResult.IsFailure) return validationResult.Exception;
        
        var configMg = new torrelio.SharedKernel.ConfigManager.ConfigCoreManager(configKey, Constants.DataCollectorConfigPath, partialsKey);
        
        configMg.SaveConfig(ConfigKeys.ApiAddress, settings.ApiAddress);
        configMg.SaveConfig(ConfigKeys.OrganizationId, settings.OrganizationId);
        configMg.SaveConfig(ConfigKeys.DeviceTypeName, settings.DeviceType);
        configMg.SaveConfig(ConfigKeys.TenantName, settings.TenantName);
        configMg.SaveConfig(ConfigKeys.AgentToken, settings.AgentToken);
        return Unit.Successful;
    }

    /// <summary>
    /// Reads ProductVersion from dalvaLin.DataCollector.dll in the app base directory; it returns an
    /// empty string when the version is absent and a failure when the file is missing.
    /// </summary>
    public Result<Exception, string> GetAgentCurrentVersion()
    {
        var currentDirectory = AppDomain.CurrentDomain.BaseDirectory;
        var assemblyPath = Path.Combine(currentDirectory, "dalvaLin.DataCollector.dll");
        
        if (!File.Exists(assemblyPath))
        {
            return new Exception("Could not find dll");
        }

        // Spaces are kept here; Setup removes them before comparing.
        var version = System.Diagnostics.FileVersionInfo.GetVersionInfo(assemblyPath).ProductVersion ?? string.Empty;
        return version;
    }
    #endregion
}
