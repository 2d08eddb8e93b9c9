/*
 * Holds event-name strings, where each property's value equals its own name through nameof, e.g.
 * "SearchAddressStart".
 */
namespace dalvaLin.Workstation.Domain.Commons;

public static class Listeners
{
    public static string SearchAddressStart { get; } = nameof(SearchAddressStart);
    public static string MonitoringSettingsUpdated { get; } = nameof(MonitoringSettingsUpdated);
}
