/*
 * Contract for a cancellable asynchronous run that reports success as Unit or failure as an
 * exception.
 */
using System;
using dalvaLin.Infra.Results;
using System.Threading;
using System.Threading.Tasks;

namespace dalvaLin.DCA.Application.Features.Services.Management
{
    public interface IServiceMonitor
    {
        Task<Result<Exception, Unit>> ExecuteAsync(CancellationToken cancellationToken);
    }
}
