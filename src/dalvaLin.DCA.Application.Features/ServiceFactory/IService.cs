/*
 * Contract for writing an Appsettings object into one service's settings, reporting an exception
 * or a bool.
 */
using dalvaLin.Infra.Results;
using dalvaLin.DCA.Domain.Features.Appsettings;

namespace dalvaLin.DCA.Application.Features.ServiceFactory
{
    public interface IService
    {
        Result<Exception, bool> Configure(Appsettings settings);
    }
}
