/*
 * Storage contract for Parameter records, looked up by name; RemoveAll alone is synchronous and
 * returns no outcome.
 */
using dalvaLin.Infra.Results;

namespace dalvaLin.Workstation.Domain.Parameters;
public interface IParameterRepository
{
    Task<Result<Exception, Parameter>> AddAsync(Parameter parameter);
    Task<Result<Exception, Parameter>> UpdateAsync(Parameter parameter);
    Task<Result<Exception, IEnumerable<Parameter>>> GetAll();
    Task<Result<Exception, Parameter>> GetByParameterName(string parameterName);
    void RemoveAll();
}
