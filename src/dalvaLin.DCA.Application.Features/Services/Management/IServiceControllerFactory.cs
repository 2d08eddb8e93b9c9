/*
 * Contract mapping a service name to an IServiceController instance.
 */
using dalvaLin.DCA.Domain.Features.Services;

namespace dalvaLin.DCA.Application.Features.Services.Management
{
    public interface IServiceControllerFactory
    {
        IServiceController Create(string serviceName);
    }
}
