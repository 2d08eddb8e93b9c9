/*
 * Runs a cancellable asynchronous pass over a configuration; the Result holds an exception or
 * Unit.
 */
using Microsoft.Extensions.Configuration;
using dalvaLin.Infra.Results;

namespace dalvaLin.DCA.Application.Features.ServiceMonitor
{
    public interface IServiceMonitor
    {
        Task<Result<Exception, Unit>> ExecuteAsync(CancellationToken cancellationToken, IConfiguration configuration);
    }
}
