/*
 * Lifts a pause on the print queues tied to one port when disposed. The native queues are unpaused
 * first, and then the pause service is told to clear its record. A false result from the service
 * is only logged. The guard never pauses anything itself, so creating it and later disposing it
 * brackets the paused period.
 */
using FensaTra.SDK.Setup;
using dalvaLin.Workstation.Domain.Native;
using dalvaLin.Workstation.Domain.PrintQueue;
using System;
using System.Diagnostics.CodeAnalysis;

namespace dalvaLin.Workstation.Application.Spool.Guards
{
    [ExcludeFromCodeCoverage(Justification = "Classe não testavel")]
    internal class PausedPrintQueueGuard : IPausedPrintQueueGuard, IDisposable
    {
        private bool _disposedValue;
        private readonly string _portName;
        private readonly INativeUtils _nativeUtils;
        private readonly IPrintQueuePauseService _pauseService;

        
        public PausedPrintQueueGuard(string portName, INativeUtils nativeUtils, IPrintQueuePauseService pauseService)
        {
            _portName = portName;
            _nativeUtils = nativeUtils;
            _pauseService = pauseService;
        }

        protected virtual void Dispose(bool disposing)
        {
            // Repeat Dispose calls skip this block, so the unpause runs at most once.
            if (!_disposedValue)
            {
                // With disposing false nothing is unpaused; only the flag is set.
                if (disposing)
                {
                    _nativeUtils.UnPauseAssociatedQueues(_portName);

                    if (!_pauseService.MarkAsUnpaused(_portName))
                    {
                        AgentSDK.Log.Error($"Failed to unpause queues associated with port '{_portName}' in database.");
                    }
                }

                _disposedValue = true;
            }
        }

        public void Dispose()
        {
            // Não altere este código. Coloque o código de limpeza no método 'Dispose(bool disposing)'
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }
    }
}
