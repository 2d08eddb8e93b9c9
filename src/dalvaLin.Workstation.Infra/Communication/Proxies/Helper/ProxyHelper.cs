/*
 * Builds the WebProxy for outbound traffic from ProxySettings or GatewaySettings and prefers the
 * proxy when both are enabled. ConfigureProxy validates the IsEnabled strings, then dispatches to
 * CreateProxy, which decrypts credentials through CriptographyHelper, or to CreateGateway, which
 * uses none. Both build an http URI from host and port, bracketing IPv6 hosts. If that URI is
 * invalid, they write false under a settings key in appsettings.json through UpdateDynamic, which
 * walks colon-separated paths with SetValueRecursively.
 */
using dalvaLin.Infra.Results;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using dalvaLin.Workstation.Domain.Commons;
using dalvaLin.Workstation.Domain.Settings;
using Microsoft.Extensions.Options;
using System.Linq.Expressions;
using System.Net;

namespace dalvaLin.Workstation.Infra.Communication.Proxies.Helper
{
    public class ProxyHelper : IProxyHelper
    {

        /// <summary>
        /// Snapshots taken once from IOptions; values that UpdateDynamic writes to disk do not
        /// change them.
        /// </summary>
        private ProxySettings _proxySettings;
        private GatewaySettings _gatewaySettings;

        public ProxyHelper(
            IOptions<ProxySettings> proxySettings,
            IOptions<GatewaySettings> gatewaySettings)
        {
            _proxySettings = proxySettings.Value;
            _gatewaySettings = gatewaySettings.Value;
        }

        public Result<Exception, WebProxy> ConfigureProxy()
        {
            // TryParse accepts only true or false in any case, so null, empty or "1" become
            // errors; because the proxy is checked first, a bad gateway value is ignored while the
            // proxy is enabled.
            if (!Boolean.TryParse(_proxySettings.IsEnabled, out var isProxyEnabled)) return new Exception("Proxy ISENABLED cannot be null, empty or whitespace");

            if (isProxyEnabled)
            {
                Console.BackgroundColor = ConsoleColor.White;
                Console.WriteLine("Proxy enabled.");
                Console.ResetColor();
                return CreateProxy();
            };

            if (!Boolean.TryParse(_gatewaySettings.IsEnabled, out var isGatewayEnabled)) return new Exception("Gateway ISENABLED cannot be null, empty or whitespace");

            if (isGatewayEnabled)
            {
                Console.BackgroundColor = ConsoleColor.White;
                Console.WriteLine("Gateway enabled.");
                Console.ResetColor();
                return CreateGateway();
            }

            return new Exception("Proxy and Gateway are not enabled");
        }

        public Result<Exception, WebProxy> CreateProxy()
        {

            string proxyHost = _proxySettings.Host;
            string proxyPort = _proxySettings.Port;

            // Both values are ciphertexts in CriptographyHelper's format; empty ones become empty
            // credentials, and a MAC or key failure throws out of this method uncaught.
            string proxyUser = CriptographyHelper.Decrypt(_proxySettings.Username, AppDataHelper.GetAppDatakey());
            string proxyPassword = CriptographyHelper.Decrypt(_proxySettings.Password, AppDataHelper.GetAppDatakey());

            string[] bypassedHosts = _proxySettings.BypassedHosts.ToArray();

            if (Uri.TryCreate($"http://{ResolveAddressType(proxyHost)}:{proxyPort}", UriKind.Absolute, out var uri))
            {
                var proxyCredentials = new NetworkCredential(proxyUser, proxyPassword);
                // The false argument routes local addresses through the proxy too, unless they
                // appear in bypassedHosts.
                return new WebProxy(uri, false, bypassedHosts, proxyCredentials);
            }

            // The write's result is ignored; the returned error is the same either way.
            UpdateDynamic(AgentSettingsKeys.IsEnabled, false);

            return new Exception("Failed to configure Web Proxy");
        }
        public Result<Exception, WebProxy> CreateGateway()
        {

            string gatewayHost = _gatewaySettings.Host;
            string gatewayPort = _gatewaySettings.Port;

            string[] bypassedHosts = _gatewaySettings.BypassedHosts.ToArray();

            if (Uri.TryCreate($"http://{ResolveAddressType(gatewayHost)}:{gatewayPort}", UriKind.Absolute, out var uri))
            {
                return new WebProxy(uri, false, bypassedHosts);
            }

            UpdateDynamic("GatewaySettings:IsEnabled", false);

            return new Exception("Failed to configure Web Proxy");
        }

        /// <summary>
        /// Only IPv6 literals change; DNS names, IPv4 and unrecognised hosts pass through as given.
        /// </summary>
        public static object ResolveAddressType(string proxyHost)
        {
            try
            {
                switch (Uri.CheckHostName(proxyHost))
                {
                    case UriHostNameType.IPv4:
                        return proxyHost;
                    case UriHostNameType.IPv6:
                        return FormatIPv6Address(proxyHost);
                    default:
                        return proxyHost;
                }
            }
            catch
            {
                throw new Exception("Unable to validate proxy address");
            }

        }


        /// <summary>
        /// Rewrites the whole appsettings.json in filePath, which defaults to the folder of the
        /// settings file the agent reads (Paths.AppSettings). Any read, parse or write error comes back as the failure value.
        /// </summary>
        public Result<Exception, Unit> UpdateDynamic<T>(string sectionPathKey, T value, string filePath = "")
        {
            // filePath names a directory; appsettings.json is appended to it below.
            if (string.IsNullOrEmpty(filePath))
            {
                filePath = Path.GetDirectoryName(Paths.AppSettings);
            }

            try
            {
                var jsonFile = Path.Combine(filePath, "appsettings.json");
                // Untyped deserialization yields a JObject for a JSON object, which the dynamic
                // indexing in SetValueRecursively relies on.
                var jsonObj = JsonConvert.DeserializeObject(File.ReadAllText(jsonFile))!;

                SetValueRecursively(sectionPathKey, jsonObj, value);

                string output = JsonConvert.SerializeObject(jsonObj, Formatting.Indented);
                File.WriteAllText(jsonFile, output);

                return Unit.Successful;
            }
            catch (Exception ex)
            {
                return ex;
            }
        }


        private static object FormatIPv6Address(string proxyHost)
        {
            return $"[{proxyHost}]";
        }

        /// <summary>
        /// Splitting with a limit of 2 peels off one segment per call, so
        /// "GatewaySettings:IsEnabled" sets jsonObj["GatewaySettings"]["IsEnabled"] and creates any
        /// missing intermediate object on the way.
        /// </summary>
        private void SetValueRecursively<T>(string sectionPathKey, dynamic jsonObj, T value)
        {
            var remainingSections = sectionPathKey.Split(":", 2);
            var currentSection = remainingSections[0];

            if (remainingSections.Length > 1)
            {
                var nextSection = remainingSections[1];

                if (jsonObj[currentSection] == null)
                    jsonObj[currentSection] = new JObject();

                SetValueRecursively(nextSection, jsonObj[currentSection], value);
            }
            else
            {
                jsonObj[currentSection] = value!;
            }
        }

        /// <summary>
        /// Walks the same path as SetValueRecursively and also inserts empty objects for missing
        /// intermediate sections; the leaf is converted to T through dynamic.
        /// </summary>
        private T GetValueRecursively<T>(string sectionPathKey, dynamic jsonObj)
        {
            var remainingSections = sectionPathKey.Split(":", 2);
            var currentSection = remainingSections[0];

            if (remainingSections.Length > 1)
            {
                var nextSection = remainingSections[1];

                if (jsonObj[currentSection] == null)
                    jsonObj[currentSection] = new JObject();

                return GetValueRecursively<T>(nextSection, jsonObj[currentSection]);
            }

            return jsonObj[currentSection];
        }

    }
}
