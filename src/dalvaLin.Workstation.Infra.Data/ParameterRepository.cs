/*
 * Keeps Parameter records in the LiteDB collection "Parameters" and offers insert, read-all,
 * lookup by name, update and clear. Each method except RemoveAll turns an exception into the
 * failure side of a Result instead of throwing it. The async methods never await and complete
 * synchronously.
 */
using LiteDB;
using dalvaLin.Infra.Results;
using dalvaLin.Workstation.Domain.Parameters;
using dalvaLin.Workstation.Infra.Data.Common;

namespace dalvaLin.Workstation.Infra.Data
{
    public class ParameterRepository : IParameterRepository
    {
        private LiteDatabase _liteDb;
        public ParameterRepository(ILiteDbContext liteDbContext)
        {
            _liteDb = liteDbContext.Database;
        }

        public async Task<Result<Exception, Parameter>> AddAsync(Parameter parameter)
        {
            try
            {
                _liteDb.GetCollection<Parameter>("Parameters").Insert(parameter);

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
                // Materialised with ToList so read failures surface inside this try block.
                return _liteDb.GetCollection<Parameter>("Parameters").FindAll().ToList();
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
                // Name.Equals is a case-sensitive match. FindOne gives null when no name matches,
                // which is returned as success, so callers must check for null.
                return _liteDb.GetCollection<Parameter>("Parameters")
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
                // Success is reported whether or not Update found a stored record to replace.
                _liteDb.GetCollection<Parameter>("Parameters").Update(parameter);

                return parameter;
            }
            catch (Exception ex)
            {
                return ex;
            }
        }

        public void RemoveAll()
        {
            // Deletes every parameter; exceptions propagate because there is no try/catch.
            _liteDb.GetCollection<Parameter>("Parameters").DeleteAll();
        }
    }
}
