using torrelio.SharedKernel.Exceptions;

namespace dalvaLin.Workstation.Domain.Exceptions;

public class AppsettingsException : IOException
{
    public AppsettingsException(string message, Exception innerException) : base(CodeErrors.FailedToReadOrWriteOnAppSettings, message, innerException)
    {
    }
}
