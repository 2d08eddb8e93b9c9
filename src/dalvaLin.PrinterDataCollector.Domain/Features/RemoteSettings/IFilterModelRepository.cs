/*
 * Storage contract for printer filter models. They can be looked up by manufacturer alone or by
 * model plus manufacturer, and it also reads a default filter type.
 */
using dalvaLin.Infra.Results;

namespace dalvaLin.PrinterDataCollector.Domain.Features.RemoteSettings
{
    public interface IFilterModelRepository
    {
        Task<Result<Exception, FilterModel>> AddAsync(FilterModel filters);

        Task<Result<Exception, FilterModel>> UpdateAsync(FilterModel filters);
        
        Task<Result<Exception, IEnumerable<FilterModel>>> GetAll();

        Task<Result<Exception, FilterModel>> GetByManufacturerAsync(string manufacturer);
        
        Task<Result<Exception, FilterModel>> GetByModelAndManufacturerAsync(string model,string manufacturer);
        
        /// <summary>
        /// Returns the default filter type as a plain string, not as a FilterModel.
        /// </summary>
        Task<Result<Exception, string>> GetDefaultFilterTypeAsync();
        
        void RemoveAll();
    }
}
