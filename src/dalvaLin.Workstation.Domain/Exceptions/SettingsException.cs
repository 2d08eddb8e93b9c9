/*
 * Monitoring exception for configuration failures, using code "004" from ConfigurationFailed.
 */
using torrelio.SharedKernel.Exceptions;

namespace dalvaLin.Workstation.Domain.Exceptions;

public class SettingsException : MonitoringException
{
    public SettingsException(string message) : base(CodeErrors.ConfigurationFailed, message)
    {
    }
}
