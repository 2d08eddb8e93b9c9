/*
 * Reports a failed settings file read or write under its own error code; the printer collectors
 * rethrow it unwrapped.
 */
using torrelio.SharedKernel.Exceptions;
using IOException = torrelio.SharedKernel.Exceptions.IOException;

namespace dalvaLin.Workstation.Domain.Exceptions;

public class AppsettingsException : IOException
{
    public AppsettingsException(string message, Exception innerException) : base(CodeErrors.FailedToReadOrWriteOnAppSettings, message, innerException)
    {
    }
}
