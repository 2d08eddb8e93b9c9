/*
 * Monitoring exception for failing to load printer details, keeping the cause as its inner
 * exception, with code "003".
 */
using torrelio.SharedKernel.Exceptions;

namespace dalvaLin.Workstation.Domain.Exceptions;

public class LoadPrinterDetailsException : MonitoringException
{
    public LoadPrinterDetailsException(string message, Exception innerException) :
        base(CodeErrors.FailedToLoadPrinterDetails, message, innerException)
    {

    }
}
