using dalvaLin.DCA.Domain.Features.Services;

namespace dalvaLin.DCA.Application.Features.Services.Management
{
    /// <summary>
    /// Provides actions to control the behavior of given <see cref="Service"/>.
    /// </summary>
    public interface IServiceHandler
    {
        /// <summary>
        /// Handle behavior for a given running service.
        /// </summary>
        /// <param name="service">The service to be handled.</param>
        void HandleRunningService(Service service);

        /// <summary>
        /// Handle behavior for a given stopped service.
        /// </summary>
        /// <param name="service">The service to be handled.</param>
        void HandleStoppedService(Service service);
    }
}
