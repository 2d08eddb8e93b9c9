using System;
using System.Net;
using FensaTra.SDK.Common.Exceptions;
using dalvaLin.DCA.Domain.Features.Services.Appsettings;
using dalvaLin.DCA.Domain.Features.Proxy;
using dalvaLin.Infra.Results;
using dalvaLin.Workstation.Infra.Communication.Proxies.Helper;

namespace dalvaLin.DCA.Application.Features.Proxy
{
    public class WebProxyService(IAppsettingsHelper appSettingsHelper) : IWebProxyService
    {
        private readonly IAppsettingsHelper _appsettingsHelper = appSettingsHelper;

        public Result<Exception, WebProxy> GetGateway(GatewaySettings gatewaySettings)
        {
            // The host is checked before the port, so when both are blank the host message is the
            // one returned.
            if (string.IsNullOrWhiteSpace(gatewaySettings.Host))
            {
                return new NullOrEmptyException("GateWay host cannot be null, empty or whitespace");
            }

            if (string.IsNullOrWhiteSpace(gatewaySettings.Port))
            {
                return new NullOrEmptyException("GateWay port cannot be null, empty or whitespace");
            }

            if (Uri.TryCreate("http://" + ProxyHelper.ResolveAddressType(gatewaySettings.Host) + ":" + gatewaySettings.Port, UriKind.RelativeOrAbsolute, out Uri? uriResult))
            {
                // In this WebProxy constructor, false is bypassOnLocal, so local addresses are not
                // bypassed unless they appear in BypassedHosts.
                return new WebProxy(uriResult, false, gatewaySettings.BypassedHosts);
            }
            else
            {
                // Invalid gateway settings, set disabled in appsettings
                var loadAppsettingsResult = _appsettingsHelper.LoadAppsettings();
                // Appsettings are loaded fresh instead of reusing the passed settings, so every
                // other section is saved back as currently stored and only the gateway section
                // changes.
                if (loadAppsettingsResult.IsFailure)
                {
                    return new System.Exception("Failed to load appsettings while trying to configure a disabled Gateway.");
                }

                var appsettings = loadAppsettingsResult.Success;
                // Because Host and Port are set to empty strings, a later GetGateway call with
                // these saved settings stops at the blank-host check.
                appsettings.GatewaySettings = new GatewaySettings
                {
                    IsEnabled = false,
                    Host = string.Empty,
                    Port = string.Empty,
                    BypassedHosts = []
                };

                // Save the updated settings
                Result<Exception, bool> saveResult = _appsettingsHelper.SaveChanges(appsettings);
                if (saveResult.IsFailure)
                {
                    return new System.Exception("Failed to configure Gateway and save disabled settings: " + saveResult.Failure.Message);
                }

                // Even when the save succeeds, the caller still gets a failure, so no gateway
                // proxy is built from the invalid settings.
                return new System.Exception("Failed to configure Gateway. Setting to false by default.");
            }
        }

        public Result<Exception, WebProxy> GetProxy(ProxySettings proxySettings)
        {
            if (string.IsNullOrWhiteSpace(proxySettings.Host))
            {
                return new NullOrEmptyException("Proxy host cannot be null, empty or whitespace");
            }

            if (string.IsNullOrWhiteSpace(proxySettings.Port))
            {
                return new NullOrEmptyException("Proxy port cannot be null, empty or whitespace");
            }

            if (Uri.TryCreate("http://" + ProxyHelper.ResolveAddressType(proxySettings.Host) + ":" + proxySettings.Port, UriKind.RelativeOrAbsolute, out Uri? uriResult))
            {
                // Credentials are skipped only when both username and password are empty. If just
                // one is set, both go through decryption.
                if (string.IsNullOrEmpty(proxySettings.Username) && string.IsNullOrEmpty(proxySettings.Password))
                {
                    return new WebProxy(uriResult, false, proxySettings.BypassedHosts);
                }

                // Stored credentials are encrypted and are decrypted on every call using the key
                // from AppDataHelper.
                string decryptedUsername = CriptographyHelper.Decrypt(proxySettings.Username, AppDataHelper.GetAppDatakey());
                string decryptedPassword = CriptographyHelper.Decrypt(proxySettings.Password, AppDataHelper.GetAppDatakey());

                NetworkCredential credential = new(decryptedUsername, decryptedPassword);
                return new WebProxy(uriResult, false, proxySettings.BypassedHosts, credential); // Authenticate Proxy
            }
            else
            {
                // Invalid proxy settings, set disabled in appsettings
                var loadAppsettingsResult = _appsettingsHelper.LoadAppsettings();
                if (loadAppsettingsResult.IsFailure)
                {
                    return new System.Exception("Failed to load appsettings while trying to configure a disabled Proxy.");
                }

                var appsettings = loadAppsettingsResult.Success;
                // Host and Port are cleared so the next GetProxy with these settings fails at the
                // blank-host check rather than retrying the URI.
                appsettings.ProxySettings = new ProxySettings
                {
                    IsEnabled = false,
                    Host = string.Empty,
                    Port = string.Empty,
                    BypassedHosts = []
                };

                // Save the updated settings
                var saveResult = _appsettingsHelper.SaveChanges(appsettings);
                if (saveResult.IsFailure)
                {
                    return new System.Exception("Failed to configure Proxy and save disabled settings: " + saveResult.Failure.Message);
                }

                // The caller receives a failure even after a successful save, so no proxy is
                // returned for settings that could not form a URI.
                return new System.Exception("Failed to configure Proxy. Setting to false by default.");
            }
        }
    }
}
