using torrelio.SharedKernel.Exceptions;

namespace dalvaLin.Workstation.Domain.Exceptions;

public class SdkNotConfiguredException : InvalidOperationException
{
    public SdkNotConfiguredException(string message) :
        base(CodeErrors.SetupNotCalled, message)
    {
    }
}
