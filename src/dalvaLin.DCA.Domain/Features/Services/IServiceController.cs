/*
 * Wraps one operating-system service: its names, status and existence, with synchronous start,
 * stop and restart calls and a timed wait for a status.
 */
using dalvaLin.DCA.Domain.Commons;

namespace dalvaLin.DCA.Domain.Features.Services;

public interface IServiceController
{
    string DisplayName { get; }
    string ServiceName { get; }
    ServiceStatus Status { get; }
    bool Exists { get; }

    void WaitForStatus(ServiceStatus desiredStatus, TimeSpan timeout);
    void Start();
    void Stop();
    void Restart();
}
