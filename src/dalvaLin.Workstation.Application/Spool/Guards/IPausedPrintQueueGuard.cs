namespace dalvaLin.Workstation.Application.Spool.Guards;

/// <summary>
/// Held while a port's print queues are paused; disposing it resumes them.
/// </summary>
public interface IPausedPrintQueueGuard : IDisposable
{
}
