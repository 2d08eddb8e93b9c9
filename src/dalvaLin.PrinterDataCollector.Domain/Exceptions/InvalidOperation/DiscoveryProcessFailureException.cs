/*
 * Every instance passes the fixed code "004" and the caller's message to the shared-kernel
 * InvalidOperationException base.
 */
using torrelio.SharedKernel.Exceptions;

namespace dalvaLin.PrinterDataCollector.Domain.Exceptions.InvalidOperation;
public class DiscoveryProcessFailureException : torrelio.SharedKernel.Exceptions.InvalidOperationException
{
    public DiscoveryProcessFailureException(string message)
        : base("004", message)
    {
    }
}
