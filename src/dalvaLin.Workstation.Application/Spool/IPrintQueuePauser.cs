/*
 * Pauses the print queues on a port and returns a guard for that pause.
 */
using dalvaLin.Workstation.Application.Spool.Guards;

namespace dalvaLin.Workstation.Application.Spool;

public interface IPrintQueuePauser
{
    IPausedPrintQueueGuard PauseAssociatedQueues(string portName);
}
