/*
 * Takes a list of Service objects and configures them.
 */
using dalvaLin.DCA.Domain.Features.ServiceMonitor;

namespace dalvaLin.DCA.Application.ServiceManagement
{
    public interface IServiceSettings
    {
        void ConfigureServices(List<Service> services);
    }
}
