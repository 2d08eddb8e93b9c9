/*
 * Holds fixed API route strings as static getter-only properties that return the same literal on
 * every call.
 */
namespace dalvaLin.Workstation.Infra.Settings
{
    public class APISettings
    {
        public static string SdkApi => "/agent-sdk";

        public static string CollectorApi => "/printer-agent-data-collector-api";
        /// <summary>
        /// Repeats the CollectorApi prefix, then adds the version and remote-settings segments.
        /// </summary>
        public static string RemoteSettings => "/printer-agent-data-collector-api/v1/remote-settings";
        public static string DeviceApi => "/dca-api/v1/Devices";
        public static string PrinterSearchStatus => "printer-agent-data-collector-api/v1/remote-settings/printer-search-status";
    }
}
