/*
 * Pauses the queues tied to a port through the native utilities and returns a
 * PausedPrintQueueGuard, whose disposal unpauses them.
 */
using System;
using dalvaLin.Workstation.Domain.Spool.Guards;
using dalvaLin.Workstation.Domain.Native;

namespace dalvaLin.Workstation.Domain.Spool
{
    public class PrintQueuePauser : IPrintQueuePauser
    {
        private readonly INativeUtils _nativeUtils;

        public PrintQueuePauser(INativeUtils nativeUtils)
        {
            _nativeUtils = nativeUtils;
        }

        public IPausedPrintQueueGuard PauseAssociatedQueues(string portName)
        {
            // A false result becomes an exception, so a guard exists only after a successful
            // pause.
            if (!_nativeUtils.PauseAssociatedQueues(portName))
            {
                throw new Exception($"Failed to pause printers associated with the following ports: {portName}");
            }

            return new PausedPrintQueueGuard(portName, _nativeUtils);
        }
    }
}
