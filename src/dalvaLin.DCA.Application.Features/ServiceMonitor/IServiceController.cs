/*
 * Controls one named service: read its names and status, start or stop it, and wait up to a
 * timeout for a desired status.
 */
using dalvaLin.DCA.Domain.Features.ServiceMonitor;

namespace dalvaLin.DCA.Application.Features.ServiceMonitor
{
    public interface IServiceController
    {
        string DisplayName { get; }
        string ServiceName { get; }
        ServiceStatus Status { get; }

        void WaitForStatus(ServiceStatus desiredStatus, TimeSpan timeout);
        void Start();
        void Stop();
    }
}
