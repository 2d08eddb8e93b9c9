/*
 * Builds an IServiceController for a service given by name.
 */
namespace dalvaLin.DCA.Application.Features.ServiceMonitor
{
    public interface IServiceControllerFactory
    {
        IServiceController Create(string serviceName);
    }
}
