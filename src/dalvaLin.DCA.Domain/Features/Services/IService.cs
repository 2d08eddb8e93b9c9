/*
 * Contract for each service that combines running state, existence and a restart-pending flag.
 */
namespace dalvaLin.DCA.Domain.Features.Services;

public interface IService
{
    bool NeedsRestart();
    void Restarted();
    void SetRestartPending();
    bool IsRunning();
    bool IsStopped();
    string GetServiceName();
    bool ServiceExists();
}
