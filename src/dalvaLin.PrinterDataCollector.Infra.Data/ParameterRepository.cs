/*
 * Keeps Parameter documents in the LiteDB collection named by Parameter.CollectionName, offering
 * insert, listing, lookup by name, update and a wipe. All calls go straight to the shared
 * LiteDatabase from the context. Failures in every method except RemoveAll are returned as the
 * error side of a Result rather than thrown.
 */
using LiteDB;
using dalvaLin.Infra.Results;
using dalvaLin.PrinterDataCollector.Domain.Features.Discovery;
using dalvaLin.PrinterDataCollector.Domain.Features.Parameters;
using dalvaLin.PrinterDataCollector.Infra.Data.Common;

namespace dalvaLin.PrinterDataCollector.Infra.Data
{
    public class ParameterRepository : IParameterRepository
    {
        LiteDatabase _liteDb;
        public ParameterRepository(ILiteDbContext liteDbContext)
        {
            _liteDb = liteDbContext.Database;

        }
        public async Task<Result<Exception, Parameter>> AddAsync(Parameter parameter)
        {
            try
            {
                _liteDb.GetCollection<Parameter>(Parameter.CollectionName)
                  .Insert(parameter);

                return parameter;
            }
            catch (Exception ex)
            {
                return ex;
            }
        }

        public async Task<Result<Exception, IEnumerable<Parameter>>> GetAll()
        {
            try
            {
                // ToList reads the whole collection inside the try, so read errors are caught here
                // rather than during later enumeration.
                return _liteDb.GetCollection<Parameter>(Parameter.CollectionName)
                 .FindAll().ToList();
            }
            catch (Exception ex)
            {
                return ex;
            }
        }

        public async Task<Result<Exception, Parameter>> GetByParameterName(string parameterName)
        {
            try
            {
                // string.Equals compares case-sensitively; FindOne yields the first match, or null
                // when no parameter has that name.
                return _liteDb.GetCollection<Parameter>(Parameter.CollectionName)
                    .FindOne(p => p.Name.Equals(parameterName));
            }
            catch (Exception ex)
            {
                return ex;
            }
        }

        public async Task<Result<Exception, Parameter>> UpdateAsync(Parameter parameter)
        {
            try
            {
                // Whether Update found a document with this id isn't checked; the caller gets the
                // same object back either way.
                _liteDb.GetCollection<Parameter>(Parameter.CollectionName)
                    .Update(parameter);

                return parameter;
            }
            catch (Exception ex)
            {
                return ex;
            }
        }

        /// <summary>
        /// Without a try/catch, exceptions from the delete propagate to the caller.
        /// </summary>
        public void RemoveAll()
        {
            _liteDb.GetCollection<Broadcast>(Parameter.CollectionName).DeleteAll();
        }
    }
}
