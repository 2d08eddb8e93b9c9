/*
 * Service states numbered 1 to 7 starting with Stopped, with no zero member.
 */
namespace dalvaLin.DCA.Domain.Commons;
public enum ServiceStatus
{
    Stopped = 1,
    StartPending,
    StopPending,
    Running,
    ContinuePending,
    PausePending,
    Paused
}
