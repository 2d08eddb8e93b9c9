/*
 * Uses the shared-kernel InvalidOperationException, aliased over the System type, and carries code
 * "001" from SetupNotCalled.
 */
using torrelio.SharedKernel.Exceptions;
using InvalidOperationException = torrelio.SharedKernel.Exceptions.InvalidOperationException;

namespace dalvaLin.Workstation.Domain.Exceptions;

public class SdkNotConfiguredException : InvalidOperationException
{
    public SdkNotConfiguredException(string message) :
        base(CodeErrors.SetupNotCalled, message)
    {
    }
}
