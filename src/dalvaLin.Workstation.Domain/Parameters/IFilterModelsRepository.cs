/*
 * Storage contract for FilterModels records, with asynchronous add, update and lookups by
 * manufacturer or model, each wrapped in a Result typed on Exception.
 */
using dalvaLin.Infra.Results;
using dalvaLin.Workstation.Domain.Settings.SDKSettings;

namespace dalvaLin.Workstation.Domain.Parameters;
public interface IFilterModelsRepository
{
    Task<Result<Exception, FilterModels>> AddAsync(FilterModels filters);
    Task<Result<Exception, FilterModels>> UpdateAsync(FilterModels filters);
    Task<Result<Exception, IEnumerable<FilterModels>>> GetAll();
    Task<Result<Exception, FilterModels>> GetByManufacturerEmptyModelAsync(string manufacturer);
    Task<Result<Exception, FilterModels>> GetByModelAndManufacturerAsync(string model, string manufacturer);
    Task<Result<Exception, string>> GetDefaultFilterTypeAsync();
    /// <summary>
    /// RemoveAll alone is synchronous and returns nothing, so callers get no outcome to check.
    /// </summary>
    void RemoveAll();
}
