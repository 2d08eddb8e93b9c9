/*
 * Writes the agent's service, gateway and proxy values into the appsettings under the
 * Directories.QueuesMonitor subfolder. Configure combines that subfolder onto
 * settings.FolderLocation, loads through a fresh AppSettingsHelper, sets each value by a
 * colon-separated key path, and saves once at the end. Unlike the USB printer, thermal and queue
 * services, it makes no work-folder correction after loading. A failed load or any thrown
 * exception returns as the Result's failure; true means every step ran.
 */
using dalvaLin.DCA.Domain.Features.ServiceMonitor;
using dalvaLin.DCA.Infra.Helper;
using EVVETOAgents.SDK.Setup;
using dalvaLin.Infra.Results;
using dalvaLin.DCA.Domain.Features.Appsettings;

namespace dalvaLin.DCA.Application.Features.ServiceFactory
{

    public class QueuesMonitorService : IService
    {

        public Result<Exception, bool> Configure(Appsettings settings)
        {
            try
            {
                
                // The combined path replaces settings.FolderLocation and is what the load below
                // reads, so the incoming object must still hold the base folder.
                settings.FolderLocation = Path.Combine(settings.FolderLocation, Directories.QueuesMonitor);
                AgentSDK.Log.Trace($"Queues Monitor's appsettings location: {settings.FolderLocation}");


                var appsettingsHelper = new AppSettingsHelper();

                var result = appsettingsHelper.LoadAppsettings(settings.FolderLocation);
                // Returning here leaves the loaded document unchanged and unsaved.
                if (result.IsFailure)
                {
                    return result.Failure;
                }


                // service settings 
                appsettingsHelper.UpdateRecursively(keyPath: "ServiceEnabled:IsEnabled", newValue: settings.IsEnabled);
                // Keys use the top-level Orbix and ServiceEnabled sections, matching the USB
                // printer, thermal and supply watch services rather than the queue service's
                // AgentSettings layout.
                appsettingsHelper.UpdateRecursively(keyPath: "Orbix:AgentSDKAddress", newValue: settings.ApiAddress);
                appsettingsHelper.UpdateRecursively(keyPath: "Orbix:TenantName", newValue: settings.Tenant);
                appsettingsHelper.UpdateRecursively(keyPath: "Orbix:OrganizationID", newValue: settings.OrganizationId);
                AgentSDK.Log.Trace($"Queues Monitor's appsettings after service settings updated: {appsettingsHelper.JsonValue}");


                // optional gateway setting
                appsettingsHelper.UpdateRecursively(keyPath: "GatewaySettings:IsEnabled", newValue: settings.Gateway.IsEnabled);
                // All gateway keys are copied regardless of Gateway.IsEnabled; a null Gateway
                // throws here and ends the method through the catch below.
                appsettingsHelper.UpdateRecursively(keyPath: "GatewaySettings:Host", newValue: settings.Gateway.Host);
                appsettingsHelper.UpdateRecursively(keyPath: "GatewaySettings:Port", newValue: settings.Gateway.Port);
                appsettingsHelper.UpdateRecursively(keyPath: "GatewaySettings:BypassedHosts", newValue: settings.Gateway.BypassedHosts);
                AgentSDK.Log.Trace($"Queues Monitor's appsettings after optional gateway settings: {appsettingsHelper.JsonValue}");


                // optional proxy settings
                appsettingsHelper.UpdateRecursively(keyPath: "ProxySettings:IsEnabled", newValue: settings.Proxy.IsEnabled);
                appsettingsHelper.UpdateRecursively(keyPath: "ProxySettings:Host", newValue: settings.Proxy.Host);
                appsettingsHelper.UpdateRecursively(keyPath: "ProxySettings:Port", newValue: settings.Proxy.Port);
                appsettingsHelper.UpdateRecursively(keyPath: "ProxySettings:Username", newValue: settings.Proxy.Username);
                appsettingsHelper.UpdateRecursively(keyPath: "ProxySettings:Password", newValue: settings.Proxy.Password);
                appsettingsHelper.UpdateRecursively(keyPath: "ProxySettings:BypassedHosts", newValue: settings.Proxy.BypassedHosts);
                // No JsonValue in this trace, so the proxy username and password just written stay
                // out of the log.
                AgentSDK.Log.Trace("Queues Monitor's appsettings after optional proxy settings updated");


                // Reached only if the load succeeded and no update threw.
                appsettingsHelper.SaveChanges();
            }
            catch (Exception ex)
            {
                // Any exception becomes the failure value instead of propagating.
                return ex;
            }

            return true;
        }
    }
}
