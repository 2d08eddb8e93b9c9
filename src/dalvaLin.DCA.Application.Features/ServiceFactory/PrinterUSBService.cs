/*
 * Writes the agent's service, gateway and proxy values into the appsettings held under the
 * Directories.WorkstationAgentUSB subfolder. Configure combines that subfolder onto
 * settings.FolderLocation, loads it through a fresh AppSettingsHelper, corrects Agent:WorkFolder,
 * sets each value by a colon-separated key path, and calls SaveChanges only at the end. A failed
 * load or any thrown exception comes back as the Result's failure, and true means the whole
 * sequence ran.
 */
using dalvaLin.DCA.Domain.Features.ServiceMonitor;
using dalvaLin.DCA.Infra.Helper;
using EVVETOAgents.SDK.Setup;
using dalvaLin.Infra.Results;
using dalvaLin.DCA.Domain.Features.Appsettings;

namespace dalvaLin.DCA.Application.Features.ServiceFactory
{

    public class PrinterUSBService : IService
    {

        public Result<Exception, bool> Configure(Appsettings settings)
        {
            try
            {
                                
                // The combined path replaces settings.FolderLocation and is what the load below
                // reads, so the object passed in must still hold the base folder, not a service
                // subfolder.
                settings.FolderLocation = Path.Combine(settings.FolderLocation, Directories.WorkstationAgentUSB);
                AgentSDK.Log.Trace($"Printer USB's appsettings location: {settings.FolderLocation}");

                var appsettingsHelper = new AppSettingsHelper();
                                
                var result = appsettingsHelper.LoadAppsettings(settings.FolderLocation);
                // A failed load returns before any key is touched or saved.
                if(result.IsFailure)
                {
                    return result.Failure;
                }

                // Runs after a successful load and before the updates, with this service's folder
                // name; the queues monitor and supply watch services skip this step.
                appsettingsHelper.SanitizeWorkFolderPath(keyPath: "Agent:WorkFolder", serviceFolder: Directories.WorkstationAgentUSB);

                // service settings 
                appsettingsHelper.UpdateRecursively(keyPath: "ServiceEnabled:IsEnabled", newValue: settings.IsEnabled);
                appsettingsHelper.UpdateRecursively(keyPath: "Orbix:AgentSDKAddress", newValue: settings.ApiAddress);
                appsettingsHelper.UpdateRecursively(keyPath: "Orbix:TenantName", newValue: settings.Tenant);
                appsettingsHelper.UpdateRecursively(keyPath: "Orbix:OrganizationID", newValue: settings.OrganizationId);
                AgentSDK.Log.Trace($"Printer USB's appsettings after service settings updated: {appsettingsHelper.JsonValue}");


                // optional gateway setting
                appsettingsHelper.UpdateRecursively(keyPath: "GatewaySettings:IsEnabled", newValue: settings.Gateway.IsEnabled);
                // Every gateway key is written whatever Gateway.IsEnabled holds, so a disabled
                // gateway still gets its host, port and bypass list copied; a null Gateway throws
                // here and is caught below.
                appsettingsHelper.UpdateRecursively(keyPath: "GatewaySettings:Host", newValue: settings.Gateway.Host);
                appsettingsHelper.UpdateRecursively(keyPath: "GatewaySettings:Port", newValue: settings.Gateway.Port);
                appsettingsHelper.UpdateRecursively(keyPath: "GatewaySettings:BypassedHosts", newValue: settings.Gateway.BypassedHosts);
                AgentSDK.Log.Trace($"Printer USB's appsettings after optional gateway settings: {appsettingsHelper.JsonValue}");


                // optional proxy settings
                appsettingsHelper.UpdateRecursively(keyPath: "ProxySettings:IsEnabled", newValue: settings.Proxy.IsEnabled);
                appsettingsHelper.UpdateRecursively(keyPath: "ProxySettings:Host", newValue: settings.Proxy.Host);
                appsettingsHelper.UpdateRecursively(keyPath: "ProxySettings:Port", newValue: settings.Proxy.Port);
                appsettingsHelper.UpdateRecursively(keyPath: "ProxySettings:Username", newValue: settings.Proxy.Username);
                appsettingsHelper.UpdateRecursively(keyPath: "ProxySettings:Password", newValue: settings.Proxy.Password);
                appsettingsHelper.UpdateRecursively(keyPath: "ProxySettings:BypassedHosts", newValue: settings.Proxy.BypassedHosts);
                // Unlike the two traces above, this one leaves out JsonValue, so the proxy
                // username and password just set do not reach the trace log.
                AgentSDK.Log.Trace("Printer USB's appsettings after optional proxy settings updated");


                // Reached only when the load succeeded and no earlier call threw.
                appsettingsHelper.SaveChanges();
            }
            catch (Exception ex)
            {
                // Any exception, including one from a null settings, Gateway or Proxy, becomes the
                // failure value instead of propagating.
                return ex;
            }

            return true;
        }
    }
}
