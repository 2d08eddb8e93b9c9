/*
 * Writes the agent's service, gateway and proxy values into the appsettings under the
 * Directories.SupplyWatch subfolder. Configure combines that subfolder onto
 * settings.FolderLocation, loads through a fresh AppSettingsHelper, sets each value by a
 * colon-separated key path, and calls SaveChanges only at the end. Like the queues monitor
 * service, it does no work-folder correction after loading. A failed load or any thrown exception
 * returns as the Result's failure, and true means every step completed.
 */
using dalvaLin.DCA.Domain.Features.ServiceMonitor;
using dalvaLin.DCA.Infra.Helper;
using EVVETOAgents.SDK.Setup;
using dalvaLin.Infra.Results;
using dalvaLin.DCA.Domain.Features.Appsettings;

namespace dalvaLin.DCA.Application.Features.ServiceFactory
{

    public class SupplyWatchService : IService
    {

        public Result<Exception, bool> Configure(Appsettings settings)
        {
            try
            {
                
                // The combined path overwrites settings.FolderLocation and feeds the load, so the
                // object passed in must hold the base folder, not a service subfolder.
                settings.FolderLocation = Path.Combine(settings.FolderLocation, Directories.SupplyWatch);
                AgentSDK.Log.Trace($"Supply Watch's appsettings location: {settings.FolderLocation}");


                var appsettingsHelper = new AppSettingsHelper();

                var result = appsettingsHelper.LoadAppsettings(settings.FolderLocation);
                // A failed load returns before any key is changed or saved.
                if (result.IsFailure)
                {
                    return result.Failure;
                }


                // service settings 
                appsettingsHelper.UpdateRecursively(keyPath: "ServiceEnabled:IsEnabled", newValue: settings.IsEnabled);
                // Keys use the top-level Orbix and ServiceEnabled sections, not the queue
                // service's AgentSettings-prefixed layout.
                appsettingsHelper.UpdateRecursively(keyPath: "Orbix:AgentSDKAddress", newValue: settings.ApiAddress);
                appsettingsHelper.UpdateRecursively(keyPath: "Orbix:TenantName", newValue: settings.Tenant);
                appsettingsHelper.UpdateRecursively(keyPath: "Orbix:OrganizationID", newValue: settings.OrganizationId);
                AgentSDK.Log.Trace($"Supply Watch's appsettings after service settings updated: {appsettingsHelper.JsonValue}");


                // optional gateway setting 
                appsettingsHelper.UpdateRecursively(keyPath: "GatewaySettings:IsEnabled", newValue: settings.Gateway.IsEnabled);
                // Gateway keys are written whether or not Gateway.IsEnabled is set; a null Gateway
                // throws here and is caught below.
                appsettingsHelper.UpdateRecursively(keyPath: "GatewaySettings:Host", newValue: settings.Gateway.Host);
                appsettingsHelper.UpdateRecursively(keyPath: "GatewaySettings:Port", newValue: settings.Gateway.Port);
                appsettingsHelper.UpdateRecursively(keyPath: "GatewaySettings:BypassedHosts", newValue: settings.Gateway.BypassedHosts);
                AgentSDK.Log.Trace($"Supply Watch's appsettings after optional gateway settings: {appsettingsHelper.JsonValue}");


                // optional proxy settings
                appsettingsHelper.UpdateRecursively(keyPath: "ProxySettings:IsEnabled", newValue: settings.Proxy.IsEnabled);
                appsettingsHelper.UpdateRecursively(keyPath: "ProxySettings:Host", newValue: settings.Proxy.Host);
                appsettingsHelper.UpdateRecursively(keyPath: "ProxySettings:Port", newValue: settings.Proxy.Port);
                appsettingsHelper.UpdateRecursively(keyPath: "ProxySettings:Username", newValue: settings.Proxy.Username);
                appsettingsHelper.UpdateRecursively(keyPath: "ProxySettings:Password", newValue: settings.Proxy.Password);
                appsettingsHelper.UpdateRecursively(keyPath: "ProxySettings:BypassedHosts", newValue: settings.Proxy.BypassedHosts);
                // This trace leaves out JsonValue, so the proxy username and password just written
                // are not logged.
                AgentSDK.Log.Trace("Supply Watch's appsettings after optional proxy settings updated");


                // Runs only after a successful load with no update throwing.
                appsettingsHelper.SaveChanges();
            }
            catch (Exception ex)
            {
                // The caught exception becomes the failure value.
                return ex;
            }

            return true;
        }
    }
}
