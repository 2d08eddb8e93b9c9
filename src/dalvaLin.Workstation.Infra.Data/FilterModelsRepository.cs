/*
 * Stores and reads filter-model records in the LiteDB collection "FilterModels", one collection
 * handle per call. Each method except RemoveAll catches any exception and hands it back as the
 * failure side of a Result instead of throwing. The async methods contain no await, so all
 * database work runs synchronously on the caller's thread. Lookups by manufacturer, or by model
 * and manufacturer, return the first matching record, or a successful null when none matches.
 */
using LiteDB;
using dalvaLin.Infra.Results;
using dalvaLin.Workstation.Domain.Parameters;
using dalvaLin.Workstation.Domain.Settings.SDKSettings;
using dalvaLin.Workstation.Infra.Data.Common;

namespace dalvaLin.Workstation.Infra.Data
{
    public class FilterModelsRepository : IFilterModelsRepository
    {
        /// <summary>
        /// Taken once from the injected context, so every call works against that shared database
        /// instance.
        /// </summary>
        private LiteDatabase _liteDb;
        public FilterModelsRepository(ILiteDbContext liteDbContext)
        {
            _liteDb = liteDbContext.Database;
        }

        public async Task<Result<Exception, FilterModels>> AddAsync(FilterModels filter)
        {
            try
            {
                // Inserts the caller's object as given; the same reference is returned as the
                // success value.
                _liteDb.GetCollection<FilterModels>("FilterModels").Insert(filter);

                return filter;
            }
            catch (Exception ex)
            {
                return ex;
            }
        }

        public async Task<Result<Exception, IEnumerable<FilterModels>>> GetAll()
        {
            try
            {
                // ToList reads all documents here, so any read error is raised inside the try
                // rather than later when the caller enumerates.
                return _liteDb.GetCollection<FilterModels>("FilterModels").FindAll().ToList();
            }
            catch (Exception ex)
            {
                return ex;
            }
        }

        public async Task<Result<Exception, FilterModels>> GetByManufacturerEmptyModelAsync(string manufacturer)
        {
            try
            {
                // Matches only records whose Model is null or empty for this exact manufacturer.
                // With several such records, the first one found is returned.
                return _liteDb.GetCollection<FilterModels>("FilterModels")
                    .Find(x => string.IsNullOrEmpty(x.Model) && x.Manufacturer == manufacturer).FirstOrDefault();
            }
            catch (Exception ex)
            {
                return ex;
            }
        }

        public async Task<Result<Exception, FilterModels>> GetByModelAndManufacturerAsync(string model, string manufacturer)
        {
            try
            {
                return _liteDb.GetCollection<FilterModels>("FilterModels")
                    .Find(x => x.Model == model && x.Manufacturer == manufacturer).FirstOrDefault();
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
                // Takes FilterType from whichever record comes first. If the collection is empty,
                // FirstOrDefault yields null and reading FilterType throws, which is caught and
                // returned as the failure.
                return _liteDb.GetCollection<FilterModels>("FilterModels")
                .FindAll().FirstOrDefault().FilterType;
            }
            catch (Exception ex)
            {
                return ex;
            }
        }

        public async Task<Result<Exception, FilterModels>> UpdateAsync(FilterModels filters)
        {
            try
            {
                // The bool that Update returns is not inspected, so a record with no stored match
                // still comes back as success.
                _liteDb.GetCollection<FilterModels>("FilterModels").Update(filters);

                return filters;
            }
            catch (Exception ex)
            {
                return ex;
            }
        }

        public void RemoveAll()
        {
            // Not wrapped in try/catch, so a database error reaches the caller as a thrown
            // exception.
            _liteDb.GetCollection<FilterModels>("FilterModels").DeleteAll();
        }
    }
}
