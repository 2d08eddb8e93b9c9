/*
 * String keys whose values match their property names.
 */
namespace dalvaLin.PrinterDataCollector.Infra.Settings;

public static class ListenersSettings
{
    public static string SearchAddressStart => "SearchAddressStart";
    public static string SearchAddressStop => "SearchAddressStop";
    public static string MonitoringSettingsUpdated => "MonitoringSettingsUpdated";
}
