/*
 * Exposes fixed relative route paths as static read-only properties. Each getter returns a literal
 * starting with a slash, with no host part and no stored state.
 */
namespace dalvaLin.DCA.Infra.Settings
{
    public class APISettings
    {

        public static string SdkApi
        {

            get { return "/agent-sdk"; }
        }

        public static string CollectorApi
        {

            get { return "/printer-agent-data-collector-api"; }
        }

        public static string RemoteURLSettings
        {

            get { return "/dca-api/v1/remote-settings"; }
        }

        public static string DeviceApi
        {

            get { return "/dca-api/v1/Devices"; }
        }

        /// <summary>
        /// This path is the remote-settings route with a services segment appended, so changing one
        /// route does not update the other.
        /// </summary>
        public static string RemoteServicesRules
        {
            get { return "/dca-api/v1/remote-settings/services"; }
        }

    }
}
