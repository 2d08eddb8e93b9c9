/*
 * Decides whether a printer should be monitored, using block lists and filter rules held in three
 * repositories. The serial and IP checks allow monitoring only when no block entry exists. The
 * model check looks for a rule on the exact model and manufacturer, then for a rule on the
 * manufacturer alone, and finally falls back to the default filter type. Every repository call is
 * waited on through Result, so each method blocks its caller.
 */
using dalvaLin.PrinterDataCollector.Application.Features.AddressesToMonitor.Interfaces;
using dalvaLin.PrinterDataCollector.Domain.Features.RemoteSettings;
using System;

namespace dalvaLin.PrinterDataCollector.Application.Features.AddressesToMonitor;

public class MonitorService : IMonitorService
{
    private readonly IBlockIpRepository _blockIpRepository;
    private readonly IBlockSerialRepository _blockSerialRepository;
    private readonly IFilterModelRepository _filterModelRepository;

    public MonitorService(
        IBlockIpRepository blockIpRepository,
        IBlockSerialRepository blockSerialRepository,
        IFilterModelRepository filterModelRepository)
    {
        _blockIpRepository = blockIpRepository ?? throw new ArgumentNullException(nameof(blockIpRepository));
        _blockSerialRepository = blockSerialRepository ?? throw new ArgumentNullException(nameof(blockSerialRepository));
        _filterModelRepository = filterModelRepository ?? throw new ArgumentNullException(nameof(filterModelRepository));
    }

    public bool ShouldMonitorIp(string ip)
    {
        var blockIp = _blockIpRepository.GetByIpAsync(ip).Result;
        // Any entry found for the address blocks it; monitoring goes ahead only when the lookup
        // returns nothing.
        return blockIp.Success is null;
    }

    public bool ShouldMonitorManufacturer(string manufacturer)
    {
        var filterManufacturer = _filterModelRepository.GetByManufacturerAsync(manufacturer).Result;
        // A manufacturer with no rule is monitored; when a rule exists, its filter type decides.
        return filterManufacturer.Success is null || FilterRuleResult(filterManufacturer.Success.FilterType);
    }

    public bool ShouldMonitorModel(string model, string manufacturer)
    {
        var filterModel = _filterModelRepository.GetByModelAndManufacturerAsync(model, manufacturer).Result;
        if (filterModel.Success is not null)
        {
            return FilterRuleResult(filterModel.Success.FilterType);
        }

        var filterManufacturer = _filterModelRepository.GetByManufacturerAsync(manufacturer).Result;
        if (filterManufacturer.Success is not null)
        {
            return FilterRuleResult(filterManufacturer.Success.FilterType);
        }

        var defaultType = _filterModelRepository.GetDefaultFilterTypeAsync().Result;
        // The default is negated: a default of BlockingSpecific gives false from FilterRuleResult
        // and so lets an unlisted model through, while any other default value, including null,
        // turns it away.
        return !FilterRuleResult(defaultType.Success);
    }

    public bool ShouldMonitorSerial(string serial)
    {
        var blockSerial = _blockSerialRepository.GetBySerialAsync(serial).Result;
        return blockSerial.Success is null;
    }

    private static bool FilterRuleResult(string filterType)
    {
        // Only the exact text BlockingSpecific makes a rule reject; any other value, null
        // included, allows monitoring.
        return filterType switch
        {
            "BlockingSpecific" => false,
            _ => true
        };
    }
}
