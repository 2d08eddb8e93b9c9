using torrelio.SharedKernel.Exceptions;

namespace dalvaLin.Workstation.Domain.Exceptions;

public class DeviceInfoNullException : ArgumentException
{
    public DeviceInfoNullException(string message) : base(CodeErrors.DeviceInfoNull, message)
    {

    }
}
