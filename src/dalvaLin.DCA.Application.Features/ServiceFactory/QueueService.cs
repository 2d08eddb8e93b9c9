/*
 * Writes the agent's service, gateway and proxy values into the appsettings under the
 * Directories.PrintQueueAgent subfolder. Unlike the other services, every key path here sits under
 * an AgentSettings section, and the address goes to OrbixSettings:BaseUrl with OrganizationId
 * spelled differently from the Orbix:OrganizationID key used elsewhere. Configure combines the
 * subfolder onto settings.FolderLocation, loads through a fresh AppSettingsHelper, corrects the
 * work folder, applies each value, and saves once at the end; failures return as the Result's
 * exception.
 */
using dalvaLin.DCA.Domain.Features.ServiceMonitor;
using dalvaLin.DCA.Infra.Helper;
using EVVETOAgents.SDK.Setup;
using dalvaLin.Infra.Results;
using dalvaLin.DCA.Domain.Features.Appsettings;

namespace dalvaLin.DCA.Application.Features.ServiceFactory
{

    public class QueueService : IService
    {

        public Result<Exception, bool> Configure(Appsettings settings)
        {
            try
            {
                
                // The combined path overwrites settings.FolderLocation and feeds the load below,
                // so the incoming object must hold the base folder rather than a service
                // subfolder.
                settings.FolderLocation = Path.Combine(settings.FolderLocation, Directories.PrintQueueAgent);
                AgentSDK.Log.Trace($"Queue's appsettings location: {settings.FolderLocation}");

                var appsettingsHelper = new AppSettingsHelper();

                var result = appsettingsHelper.LoadAppsettings(settings.FolderLocation);
                // On a failed load nothing is updated or saved; the helper's failure is passed
                // straight back.
                if (result.IsFailure)
                {
                    return result.Failure;
                }

                // The work folder lives at AgentSettings:OrbixSettings:WorkFolder here, not the
                // Agent:WorkFolder path the USB printer and thermal services use.
                appsettingsHelper.SanitizeWorkFolderPath(keyPath: "AgentSettings:OrbixSettings:WorkFolder", serviceFolder: Directories.PrintQueueAgent);

                // service settings 
                appsettingsHelper.UpdateRecursively(keyPath: "AgentSettings:ServiceSettings:ServiceEnabled:IsEnabled", newValue: settings.IsEnabled);
                appsettingsHelper.UpdateRecursively(keyPath: "AgentSettings:OrbixSettings:BaseUrl", newValue: settings.ApiAddress);
                appsettingsHelper.UpdateRecursively(keyPath: "AgentSettings:OrbixSettings:TenantName", newValue: settings.Tenant);
                appsettingsHelper.UpdateRecursively(keyPath: "AgentSettings:OrbixSettings:OrganizationId", newValue: settings.OrganizationId);
                AgentSDK.Log.Trace($"Queue's appsettings after service settings updated: {appsettingsHelper.JsonValue}");


                // optional gateway setting
                appsettingsHelper.UpdateRecursively(keyPath: "AgentSettings:GatewaySettings:IsEnabled", newValue: settings.Gateway.IsEnabled);
                // Gateway keys are written even when Gateway.IsEnabled is false; a null Gateway
                // throws and is caught below, so SaveChanges never runs.
                appsettingsHelper.UpdateRecursively(keyPath: "AgentSettings:GatewaySettings:Host", newValue: settings.Gateway.Host);
                appsettingsHelper.UpdateRecursively(keyPath: "AgentSettings:GatewaySettings:Port", newValue: settings.Gateway.Port);
                appsettingsHelper.UpdateRecursively(keyPath: "AgentSettings:GatewaySettings:BypassedHosts", newValue: settings.Gateway.BypassedHosts);
                AgentSDK.Log.Trace($"Queue's appsettings after optional gateway settings: {appsettingsHelper.JsonValue}");


                // optional proxy settings
                appsettingsHelper.UpdateRecursively(keyPath: "AgentSettings:ProxySettings:IsEnabled", newValue: settings.Proxy.IsEnabled);
                appsettingsHelper.UpdateRecursively(keyPath: "AgentSettings:ProxySettings:Host", newValue: settings.Proxy.Host);
                appsettingsHelper.UpdateRecursively(keyPath: "AgentSettings:ProxySettings:Port", newValue: settings.Proxy.Port);
                appsettingsHelper.UpdateRecursively(keyPath: "AgentSettings:ProxySettings:Username", newValue: settings.Proxy.Username);
                appsettingsHelper.UpdateRecursively(keyPath: "AgentSettings:ProxySettings:Password", newValue: settings.Proxy.Password);
                appsettingsHelper.UpdateRecursively(keyPath: "AgentSettings:ProxySettings:BypassedHosts", newValue: settings.Proxy.BypassedHosts);
                // This trace omits JsonValue, so the proxy username and password just set are not
                // logged.
                AgentSDK.Log.Trace("Queue's appsettings after optional proxy settings updated");


                // Runs only after the load succeeded and no update threw.
                appsettingsHelper.SaveChanges();
            }
            catch (Exception ex)
            {
                // The caught exception is returned as the failure value, so callers inspect the
                // Result instead of catching.
                return ex;
            }

            return true;
        }
    }
}
