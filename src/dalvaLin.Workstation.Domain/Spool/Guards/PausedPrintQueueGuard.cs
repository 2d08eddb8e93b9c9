/*
 * Holds a pause on the print queues tied to one port, and on disposal asks the native utilities to
 * unpause the queues for the stored port name.
 */
using System;
using dalvaLin.Workstation.Domain.Native;

namespace dalvaLin.Workstation.Domain.Spool.Guards
{
    internal class PausedPrintQueueGuard : IPausedPrintQueueGuard, IDisposable
    {
        private bool _disposedValue;

        private readonly string _portName;

        private readonly INativeUtils _nativeUtils;

        public PausedPrintQueueGuard(string portName, INativeUtils nativeUtils)
        {
            _portName = portName;
            _nativeUtils = nativeUtils;
        }

        protected virtual void Dispose(bool disposing)
        {
            // The flag turns repeat Dispose calls into no-ops, so the queues are unpaused at most
            // once.
            if (!_disposedValue)
            {
                // Unpausing runs only when disposing is true; with false the object is just marked
                // disposed.
                if (disposing)
                {
                    _nativeUtils.UnPauseAssociatedQueues(_portName);
                }

                _disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }
    }
}
