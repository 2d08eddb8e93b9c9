/*
 * Keeps FilterModel documents in the LiteDB collection named by FilterModel.CollectionName, using
 * the shared LiteDatabase handle from the context. Every method except RemoveAll catches any
 * exception and returns it as the error side of a Result. Values that are found or stored are
 * returned as the success side.
 */
using LiteDB;
using dalvaLin.PrinterDataCollector.Domain.Features.RemoteSettings;
using dalvaLin.PrinterDataCollector.Infra.Data.Common;
using dalvaLin.Infra.Results;

namespace dalvaLin.PrinterDataCollector.Infra.Data
{
    public class FilterModelRepository : IFilterModelRepository
    {
        private readonly LiteDatabase _liteDb;
        public FilterModelRepository(ILiteDbContext liteDbContext)
        {
            _liteDb = liteDbContext.Database;

        }
        public async Task<Result<Exception, FilterModel>> AddAsync(FilterModel filter)
        {
            try
            {
                _liteDb.GetCollection<FilterModel>(FilterModel.CollectionName)
                  .Insert(filter);

                return filter;
            }
            catch (Exception ex)
            {
                return ex;
            }
        }

        public async Task<Result<Exception, IEnumerable<FilterModel>>> GetAll()
        {
            try
            {
                return _liteDb.GetCollection<FilterModel>(FilterModel.CollectionName)
                 .FindAll().ToList();
            }
            catch (Exception ex)
            {
                return ex;
            }
        }
        public async Task<Result<Exception, FilterModel>> GetByManufacturerAsync(string manufacturer)
        {
            try
            {
                // Only entries with a null or empty Model match, so this finds the
                // manufacturer-wide filter rather than a model-specific one; when none matches,
                // FirstOrDefault gives null and that is what is returned.
                return _liteDb.GetCollection<FilterModel>(FilterModel.CollectionName).Find(x => string.IsNullOrEmpty(x.Model) && x.Manufacturer == manufacturer).FirstOrDefault();

            }
            catch (Exception ex)
            {
                return ex;
            }

        }
        public async Task<Result<Exception, FilterModel>> GetByModelAndManufacturerAsync(string model, string manufacturer)
        {
            try
            {
                // Both fields must match exactly; with several matches the first document LiteDB
                // yields wins, and no match returns null.
                return _liteDb.GetCollection<FilterModel>(FilterModel.CollectionName).Find(x => x.Model == model && x.Manufacturer == manufacturer).FirstOrDefault();

            }
            catch (Exception ex)
            {
                return ex;
            }
        }
        public async Task<Result<Exception, string>> GetDefaultFilterTypeAsync()
        {
            try
            {
                // The first stored filter supplies the default type; on an empty collection filter
                // is null, so reading FilterType throws and that exception comes back as the
                // error.
                var filter = _liteDb.GetCollection<FilterModel>(FilterModel.CollectionName)
                .FindAll().FirstOrDefault();
                var defaultFilterType = filter.FilterType;

                return defaultFilterType;
            }
            catch (Exception ex)
            {
                return ex;
            }
        }

        public async Task<Result<Exception, FilterModel>> UpdateAsync(FilterModel filters)
        {
            try
            {
                // The bool from Update is not checked, so the passed object is returned whether or
                // not a stored document had its id.
                _liteDb.GetCollection<FilterModel>(FilterModel.CollectionName)
                    .Update(filters);

                return filters;
            }
            catch (Exception ex)
            {
                return ex;
            }
        }
        /// <summary>
        /// There is no try/catch here, so any LiteDB exception reaches the caller.
        /// </summary>
        public void RemoveAll()
        {
            _liteDb.GetCollection<FilterModel>(FilterModel.CollectionName).DeleteAll();

        }
    }
}
