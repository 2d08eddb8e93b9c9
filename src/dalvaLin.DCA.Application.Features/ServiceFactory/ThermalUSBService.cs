/*
 * Runs the same load, update and save sequence as the software agent's configuration, but for the
 * USB thermal monitor's subfolder and with that agent's key layout. Keys sit at the document root
 * rather than under AgentSettings, and the API address and organization go to
 * Orbix:AgentSDKAddress and Orbix:OrganizationID. Load failures and thrown exceptions are returned
 * in the Result, and success is true.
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
/// Configure appsettings for thermal usb.
/// </summary>
public class ThermalUSBService : IService
{
    public Result<Exception, bool> Configure(Appsettings settings)
    {
        try
        {
            // Overwrites the caller's FolderLocation with the subfolder path, so the same
            // Appsettings object stays changed for whoever uses it next.
            settings.FolderLocation = Path.Combine(settings.FolderLocation, Directories.ThermalMonitorUSB);
            AgentSDK.Log.Trace("Thermal's appsettings location: " + settings.FolderLocation);

            var helper = new AppSettingsHelper();

            var loadResult = helper.LoadAppsettings(settings.FolderLocation);
            if (loadResult.IsFailure)
            {
                return loadResult.Failure!;
            }

            // The work folder is at Agent:WorkFolder here, unlike the OrbixSettings key nested
            // under AgentSettings that the software agent uses.
            helper.SanitizeWorkFolderPath("Agent:WorkFolder", Directories.ThermalMonitorUSB);

            // Update Service Settings
            helper.UpdateRecursively("ServiceEnabled:IsEnabled", settings.IsEnabled);
            // These key names differ from the software agent's, with AgentSDKAddress in place of
            // BaseUrl and OrganizationID with a capital ID, so the same values land under
            // different names in this agent's file.
            helper.UpdateRecursively("Orbix:AgentSDKAddress", settings.ApiAddress);
            helper.UpdateRecursively("Orbix:TenantName", settings.Tenant);
            helper.UpdateRecursively("Orbix:OrganizationID", settings.OrganizationId);

            AgentSDK.Log.Trace($"USB Thermal's  appsettings after service settings updated: {helper.JsonValue}");

            // Update Gateway Settings
            helper.UpdateRecursively("GatewaySettings:IsEnabled", settings.Gateway.IsEnabled);
            helper.UpdateRecursively("GatewaySettings:Host", settings.Gateway.Host);
            helper.UpdateRecursively("GatewaySettings:Port", settings.Gateway.Port);
            helper.UpdateRecursively("GatewaySettings:BypassedHosts", settings.Gateway.BypassedHosts);

            AgentSDK.Log.Trace($"USB Thermal's appsettings after optional gateway settings: {helper.JsonValue}");

            // Update Proxy Settings
            helper.UpdateRecursively("ProxySettings:IsEnabled", settings.Proxy.IsEnabled);
            helper.UpdateRecursively("ProxySettings:Host", settings.Proxy.Host);
            helper.UpdateRecursively("ProxySettings:Port", settings.Proxy.Port);
            helper.UpdateRecursively("ProxySettings:Username", settings.Proxy.Username);
            helper.UpdateRecursively("ProxySettings:Password", settings.Proxy.Password);
            helper.UpdateRecursively("ProxySettings:BypassedHosts", settings.Proxy.BypassedHosts);

            // Logs only that the proxy settings were applied, not the document contents.
            AgentSDK.Log.Trace("USB Thermal's appsettings updated with optional proxy settings.");

            // Reached only when loading succeeded and no update above threw.
            helper.SaveChanges();
        }
        catch (Exception ex)
        {
            return ex;
        }

        return true;
    }
}
