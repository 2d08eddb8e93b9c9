/*
 * Decides from repository filter rules whether a printer should be monitored, with the most
 * specific rule taking precedence. Each rule's filter type maps to yes or no through
 * FilterRuleResult, and every repository call is waited on synchronously.
 */
using dalvaLin.Infra.Results;
using dalvaLin.Workstation.Domain.FilterRules;
using dalvaLin.Workstation.Domain.Parameters;
using dalvaLin.Workstation.Domain.Settings.SDKSettings;

namespace dalvaLin.Workstation.Application.Features.FiltersRules;

public class MonitoringFilterService : IMonitoringFilterService
{
    private readonly IFilterModelsRepository _filterModelsRepository;

    public MonitoringFilterService(IFilterModelsRepository filterModelsRepository)
    {
        _filterModelsRepository = filterModelsRepository;
    }

    public bool ShouldMonitorManufacturer(string manufacturer)
    {
        var filterByManufacturer = 
            _filterModelsRepository.GetByManufacturerEmptyModelAsync(manufacturer).Result.Success;
    
        return filterByManufacturer == null || FilterRuleResult(filterByManufacturer!.FilterType);
    }

    /// <summary>
    /// Tries an exact model-and-manufacturer rule first, then a manufacturer rule with an empty
    /// model, then the default filter type.
    /// </summary>
    public bool ShouldMonitorModel(string model, string manufacturer)
    {
        var filterRuleByManufacturerAndModel = _filterModelsRepository.GetByModelAndManufacturerAsync(model, manufacturer).Result.Success;

        if (filterRuleByManufacturerAndModel != null)
            return FilterRuleResult(filterRuleByManufacturerAndModel.FilterType);

        var filterRuleByManufacturer = _filterModelsRepository.GetByManufacturerEmptyModelAsync(manufacturer).Result.Success;

        if (filterRuleByManufacturer != null)
            return FilterRuleResult(filterRuleByManufacturer.FilterType);

        var defaultFilterType = _filterModelsRepository.GetDefaultFilterTypeAsync().Result.Success;

        // The default is inverted: a default of MonitoringSpecific gives true here, so printers
        // without a rule are not monitored; BlockingSpecific gives false, so they are.
        return !(FilterRuleResult(defaultFilterType!));
    }

    /// <summary>
    /// Any filter type other than BlockingSpecific, unknown names included, maps to true.
    /// </summary>
    private static bool FilterRuleResult(string filterType)
    {
        return filterType switch
        {
            nameof(FilterTypes.MonitoringSpecific) => true,
            nameof(FilterTypes.BlockingSpecific) => false,
            _ => true
        };
    }
}
