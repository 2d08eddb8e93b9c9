/*
 * Pauses the print queues tied to a port through native utilities, records the pause under the
 * port name, and returns a guard built from the same port and services.
 */
using dalvaLin.Workstation.Application.Spool.Guards;
using dalvaLin.Workstation.Domain.Exceptions;
using dalvaLin.Workstation.Domain.Native;
using dalvaLin.Workstation.Domain.PrintQueue;
using dalvaLin.Workstation.Infra.Helper;

namespace dalvaLin.Workstation.Application.Spool;

public class PrintQueuePauser : IPrintQueuePauser
{
    private readonly INativeUtils _nativeUtils;
    private readonly IPrintQueuePauseService _pauseService;
    private readonly IRemoteLogger _remoteLogger;

    public PrintQueuePauser(
        INativeUtils nativeUtils,
        IPrintQueuePauseService pauseService,
        IRemoteLogger remoteLogger)
    {
        _nativeUtils = nativeUtils;
        _pauseService = pauseService;
        _remoteLogger = remoteLogger;
    }

    /// <summary>
    /// A native pause failure throws PauseQueueException before anything is recorded. A blank port
    /// skips the database record, and a failed record is only logged remotely, so the queues stay
    /// paused natively either way. The port name is stored as the printer name, and that stored
    /// value is what RecoverUnreleasedQueues later passes to the native unpause.
    /// </summary>
    public IPausedPrintQueueGuard PauseAssociatedQueues(string portName)
    {
        bool succeeded = _nativeUtils.PauseAssociatedQueues(portName);
        if (!succeeded)
        {
            throw new PauseQueueException("Failed to pause printers associated with the following ports: " + portName);
        }

        if (!string.IsNullOrWhiteSpace(portName))
        {
            bool updated = _pauseService.MarkAsPaused(portName);
            if (!updated)
                _remoteLogger.Log("Printer pause record not updated in database for port " + portName, LogLevel.Error);
        }

        _remoteLogger.Log("Successfully paused printers associated with port " + portName, LogLevel.Debug);
        return new PausedPrintQueueGuard(portName, _nativeUtils, _pauseService);
    }
}
