/*
 * Points a caller-supplied Appsettings at the software monitor agent's subfolder, loads that
 * folder's appsettings through AppSettingsHelper, writes the service, gateway and proxy values
 * under AgentSettings-prefixed colon-separated keys, and saves. A load failure, or any exception
 * thrown along the way, comes back as the failure side of the Result instead of being thrown, and
 * success is reported as true. The helper calls run in a fixed order: load first, then the
 * work-folder sanitize and the updates, then SaveChanges last.
 */
using dalvaLin.DCA.Domain.Features.Appsettings;
using dalvaLin.DCA.Domain.Features.ServiceMonitor;
using dalvaLin.DCA.Infra.Helper;
using EVVETOAgents.SDK.Setup;
using System;
using System.IO;
using dalvaLin.Infra.Results;
using dalvaLin.Infra.Results;

namespace dalvaLin.DCA.Application.Features.ServiceFactory;

/// <summary>
/// Configure appsettings for software.
/// </summary>
public class SoftwareService : IService
{
    public Result<Exception, bool> Configure(Appsettings settings)
    {
        try
        {
            // The combined path is written back into the caller's settings object, so the caller
            // sees the subfolder afterwards and a repeat call on the same object combines onto the
            // already extended path.
            settings.FolderLocation = Path.Combine(settings.FolderLocation, Directories.SoftwareMonitorAgent);
            AgentSDK.Log.Trace("Software's appsettings location: " + settings.FolderLocation);

            var helper = new AppSettingsHelper();

            // If loading fails, the helper's failure is returned as it is and no update or save is
            // attempted.
            var loadResult = helper.LoadAppsettings(settings.FolderLocation);
            if (loadResult.IsFailure)
            {
                return loadResult.Failure!;
            }

            helper.SanitizeWorkFolderPath("AgentSettings:OrbixSettings:WorkFolder", Directories.SoftwareMonitorAgent);

            // Update Service Settings
            helper.UpdateRecursively("AgentSettings:ServiceSettings:ServiceEnabled:IsEnabled", settings.IsEnabled);
            helper.UpdateRecursively("AgentSettings:OrbixSettings:BaseUrl", settings.ApiAddress);
            helper.UpdateRecursively("AgentSettings:OrbixSettings:TenantName", settings.Tenant);
            helper.UpdateRecursively("AgentSettings:OrbixSettings:OrganizationId", settings.OrganizationId);

            // This trace and the one below log the whole document as loaded and updated so far.
            AgentSDK.Log.Trace($"Software's appsettings after service settings updated: {helper.JsonValue}");

            // Update Gateway Settings
            helper.UpdateRecursively("AgentSettings:GatewaySettings:IsEnabled", settings.Gateway.IsEnabled);
            helper.UpdateRecursively("AgentSettings:GatewaySettings:Host", settings.Gateway.Host);
            helper.UpdateRecursively("AgentSettings:GatewaySettings:Port", settings.Gateway.Port);
            helper.UpdateRecursively("AgentSettings:GatewaySettings:BypassedHosts", settings.Gateway.BypassedHosts);

            AgentSDK.Log.Trace($"Software's appsettings after optional gateway settings: {helper.JsonValue}");

            // Update Proxy Settings
            helper.UpdateRecursively("AgentSettings:ProxySettings:IsEnabled", settings.Proxy.IsEnabled);
            helper.UpdateRecursively("AgentSettings:ProxySettings:Host", settings.Proxy.Host);
            helper.UpdateRecursively("AgentSettings:ProxySettings:Port", settings.Proxy.Port);
            helper.UpdateRecursively("AgentSettings:ProxySettings:Username", settings.Proxy.Username);
            helper.UpdateRecursively("AgentSettings:ProxySettings:Password", settings.Proxy.Password);
            helper.UpdateRecursively("AgentSettings:ProxySettings:BypassedHosts", settings.Proxy.BypassedHosts);

            AgentSDK.Log.Trace("Software's appsettings optional proxy settings updated.");

            // Reached only when every update above finished without throwing; an exception from
            // any step, SaveChanges included, is caught below and returned as the Result's
            // failure.
            helper.SaveChanges();
        }
        catch (Exception ex)
        {
            return ex;
        }

        return true;
    }
}
