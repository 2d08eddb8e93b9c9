/*
 * Pauses a port's print queues and returns a guard for that pause.
 */
using dalvaLin.Workstation.Domain.Spool.Guards;

namespace dalvaLin.Workstation.Domain.Spool
{
    public interface IPrintQueuePauser
    {
        IPausedPrintQueueGuard PauseAssociatedQueues(string portName);
    }
}
