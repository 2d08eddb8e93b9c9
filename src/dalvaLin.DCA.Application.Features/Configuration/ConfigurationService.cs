/*
 * Fetches remote settings and service rules through the SDK client, merges both into the locally
 * loaded appsettings, saves the result and returns the download interval the merged appsettings
 * hold. Both downloads start before appsettings are loaded, so the network calls overlap that
 * load. They are then awaited one at a time, and each is checked and deserialized before the next
 * step. The first failure at any step is returned as the result's exception and nothing is saved.
 * Anything thrown inside the method is caught and returned the same way.
 */
using System;
using Newtonsoft.Json;
using dalvaLin.DCA.Domain.Features.RemoteSettings;
using dalvaLin.DCA.Domain.Features.Services.Appsettings;
using dalvaLin.DCA.Infra.Logging;
using dalvaLin.Infra.Results;
using dalvaLin.Sdk.DataCollector;
using System.Threading.Tasks;

namespace dalvaLin.DCA.Application.Features.Configuration
{
    public class ConfigurationService : IConfigurationService
    {
        private readonly ISdkClient _sdkClient;
        private readonly IAppsettingsHelper _appSettingsHelper;
        private readonly ILog _log;

        public ConfigurationService(ISdkClient sdkClient, IAppsettingsHelper appsettingsHelper, ILog logger)
        {
            _sdkClient = sdkClient;
            _appSettingsHelper = appsettingsHelper;
            _log = logger;

            _log.Dbg("Start of Configuration Service.");
        }

        public async Task<Result<Exception, TimeSpan>> DownloadAndSaveConfigurationAsync()
        {
            TimeSpan downloadInterval;

            try
            {
                _log.Info("Trying to download configuration.");

                // These tasks are not awaited here, so both requests run while appsettings load.
                // If the appsettings load fails, the method returns before either task is awaited.
                Task<Result<Exception, string>> configurationTask = _sdkClient.GetConfigAsync();
                Task<Result<Exception, string>> serviceRulesTask = _sdkClient.GetServiceRulesAsync();
                var loadAppsettingsResult = _appSettingsHelper.LoadAppsettings();

                if (loadAppsettingsResult.IsFailure)
                {
                    _log.Err($"Failed to load appsettings: {loadAppsettingsResult.Failure}");
                    return loadAppsettingsResult.Failure;
                }

                _log.Info("Successfully loaded appsettings. Downloading remote configurations.");
                var appsettings = loadAppsettingsResult.Success;

                Result<Exception, string> configurationResult = await configurationTask;

                if (configurationResult.IsFailure)
                {
                    return configurationResult.Failure;
                }

                // Newtonsoft returns null instead of throwing for a body such as the JSON literal
                // null, which the check below handles. Malformed JSON throws and ends up in the
                // catch block.
                OrbixRemoteSettings? remoteSettings = JsonConvert.DeserializeObject<OrbixRemoteSettings>(configurationResult.Success);

                if (remoteSettings == null)
                {
                    return new NullReferenceException($"'remoteSettings' is null. Raw response: {configurationResult.Success}");
                }

                Result<Exception, string> serviceRulesResult = await serviceRulesTask;

                if (serviceRulesResult.IsFailure)
                {
                    return serviceRulesResult.Failure;
                }

                _log.Info($"Successfully downloaded remote configurations: {serviceRulesResult.Success}");

                ServiceRules? serviceRules = JsonConvert.DeserializeObject<ServiceRules>(serviceRulesResult.Success);

                if (serviceRules == null)
                {
                    return new NullReferenceException($"'serviceRules' is null. Raw response: {serviceRulesResult.Success}");
                }

                _log.Info("Successfully deserialized remote configurations.");
                _log.Info("Patching appsettings with remote configurations.");

                // This value is read before patching so it can be compared with the value
                // appsettings hold afterwards.
                TimeSpan remoteDownloadInterval = remoteSettings.DownloadInterval;

                appsettings.PatchRemoteConfig(remoteSettings);

                downloadInterval = appsettings.DownloadInterval;
                // A difference means the patch did not adopt the remote value. For example, if the
                // remote value is 00:07:00 and appsettings stay at 00:15:00, this warning is
                // logged and 00:15:00 is returned.
                if (remoteDownloadInterval != appsettings.DownloadInterval)
                {
                    _log.Warn("Unsupported DownloadInterval '{DownloadInterval}' received. Using default interval '{DefaultDownloadInterval}'.", remoteDownloadInterval, appsettings.DownloadInterval);
                }

                _log.Info("Patching appsettings with service rules.");
                appsettings.PatchServiceRules(serviceRules);

                _log.Info("Saving changes to appsettings.json.");
                // Appsettings are written once, after both patches. Any earlier failure returns
                // before this point, so the remote config is never saved without the service
                // rules.
                Result<Exception, bool> saveChangeResult = _appSettingsHelper.SaveChanges(appsettings);
                if (saveChangeResult.IsFailure)
                {
                    _log.Err("Failed to save appsettings: {SaveChangeFailureMessage}", saveChangeResult.Failure.Message);
                    return saveChangeResult.Failure;
                }
            }
            catch (Exception exception)
            {
                // Anything thrown in the try block, including JSON parse errors and faults from
                // the awaited SDK tasks, becomes a failure result and does not propagate.
                return exception;
            }

            _log.Info("Configuration download and local save completed successfully.");
            return downloadInterval;
        }
    }

    public interface IConfigurationService
    {
        Task<Result<Exception, TimeSpan>> DownloadAndSaveConfigurationAsync();
    }

}
