/*
 * Decides whether printers are monitored, either by manufacturer or by model together with
 * manufacturer.
 */
namespace dalvaLin.Workstation.Domain.FilterRules;

public interface IMonitoringFilterService
{
    bool ShouldMonitorManufacturer(string manufacturer);
    bool ShouldMonitorModel(string model, string manufacturer);
}
