/*
 * Argument exception carrying the fixed DeviceInfoNull error code and a caller-supplied message.
 */
using torrelio.SharedKernel.Exceptions;
using ArgumentException = torrelio.SharedKernel.Exceptions.ArgumentException;

namespace dalvaLin.Workstation.Domain.Exceptions;

public class DeviceInfoNullException : ArgumentException
{
    public DeviceInfoNullException(string message) : base(CodeErrors.DeviceInfoNull, message)
    {

    }
}
