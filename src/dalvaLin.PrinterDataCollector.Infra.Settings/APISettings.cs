/*
 * Relative API paths as static strings: RemoteSettings and PrinterSearchStatus extend the
 * CollectorApi path under v1, while DeviceApi sits under a separate root.
 */
namespace dalvaLin.PrinterDataCollector.Infra.Settings;

public class APISettings
{
    public static string SdkApi => "/agent-sdk";

    // End Point - Printer Agent Data Collector API
    public static string CollectorApi => "/printer-agent-data-collector-api";

    public static string RemoteSettings => "/printer-agent-data-collector-api/v1/remote-settings";

    public static string DeviceApi => "/dca-api/v1/Devices";

    public static string PrinterSearchStatus => "/printer-agent-data-collector-api/v1/remote-settings/printer-search-status";
}
