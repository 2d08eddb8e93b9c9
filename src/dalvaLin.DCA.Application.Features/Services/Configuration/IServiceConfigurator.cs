/*
 * Declares an asynchronous operation that takes a list of services and yields a list of services.
 * Cancellation is optional and defaults to none.
 */
using dalvaLin.DCA.Domain.Features.Services;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace dalvaLin.DCA.Application.Features.Services.Configuration
{
    /// <summary>
    /// Handles the configuration of services.
    /// </summary>
    public interface IServiceConfigurator
    {
        Task<List<Service>> ConfigureAsync(List<Service> services, CancellationToken cancellationToken = default);
    }
}
