/*
 * Storage contract for named parameters. Reads and writes return Result, and lookup is by
 * parameter name, while RemoveAll returns nothing.
 */
using dalvaLin.Infra.Results;

namespace dalvaLin.PrinterDataCollector.Domain.Features.Parameters
{
    public interface IParameterRepository
    {
        Task<Result<Exception, Parameter>> AddAsync(Parameter parameter);
        Task<Result<Exception, Parameter>> UpdateAsync(Parameter parameter);
        Task<Result<Exception, IEnumerable<Parameter>>> GetAll();
        Task<Result<Exception, Parameter>> GetByParameterName(string parameterName);
        void RemoveAll();
    }
}
