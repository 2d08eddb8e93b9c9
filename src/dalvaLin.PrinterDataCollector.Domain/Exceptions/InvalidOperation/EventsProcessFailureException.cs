/*
 * Every instance passes the fixed code "005" and the caller's message to the shared-kernel
 * InvalidOperationException base.
 */
using torrelio.SharedKernel.Exceptions;

namespace dalvaLin.PrinterDataCollector.Domain.Exceptions.InvalidOperation;
public class EventsProcessFailureException : torrelio.SharedKernel.Exceptions.InvalidOperationException
{
    public EventsProcessFailureException(string message)
        : base("005", message)
    {
    }
}
