/*
 * Monitoring exception for discovery problems, always tagged with code "005" from
 * PropertyNullOrEmpty.
 */
using torrelio.SharedKernel.Exceptions;

namespace dalvaLin.Workstation.Domain.Exceptions;

public class DiscoveryException : MonitoringException
{
    public DiscoveryException(string message) : base(CodeErrors.PropertyNullOrEmpty, message)
    {
    }
}
