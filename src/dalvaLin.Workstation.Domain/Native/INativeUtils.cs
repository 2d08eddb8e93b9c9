/*
 * Pauses or unpauses the print queues tied to a port name and reports success as a bool.
 */
namespace dalvaLin.Workstation.Domain.Native
{
    public interface INativeUtils
    {
        bool PauseAssociatedQueues(string portName);
        bool UnPauseAssociatedQueues(string portName);
        bool ForceUnPauseAssociatedQueues(string portName);
    }
}
