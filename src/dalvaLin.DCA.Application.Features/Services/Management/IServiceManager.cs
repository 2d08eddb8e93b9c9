/*
 * Contract for listing services asynchronously, with a result carrying either the list or an
 * exception, and for starting, stopping or restarting a service by name.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using dalvaLin.DCA.Domain.Features.Services;
using dalvaLin.Infra.Results;

namespace dalvaLin.DCA.Application.Features.Services.Management
{
    public interface IServiceManager
    {
        Task<Result<Exception, IList<Service>>> GetServicesAsync(CancellationToken cancellationToken);
        void StartService(string serviceName);
        void StopService(string serviceName);
        void RestartService(string serviceName);
    }
}
