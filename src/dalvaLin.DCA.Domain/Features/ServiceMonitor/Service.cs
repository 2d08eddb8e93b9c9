/*
 * Pairs a name with a status and a flag; status values run from 1 to 7.
 */
namespace dalvaLin.DCA.Domain.Features.ServiceMonitor
{
    /// <summary>
    /// No member is zero, so a Status that was never set matches no name.
    /// </summary>
    public enum ServiceStatus
    {
        Stopped = 1,
        StartPending = 2,
        StopPending = 3,
        Running = 4,
        ContinuePending = 5,
        PausePending = 6,
        Paused = 7,
    }
    public class Service
    {
        public string Name { get; set; }

        public ServiceStatus Status { get; set; }

        public bool IsEnableOnOrbix { get; set; }
    }
}
