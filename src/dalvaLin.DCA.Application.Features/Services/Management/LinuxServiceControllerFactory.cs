/*
 * Builds a LinuxServiceController only for names that LinuxServiceController.Validate accepts, and
 * returns null for every other name instead of throwing.
 */
using dalvaLin.DCA.Domain.Features.Services;
using dalvaLin.DCA.Infra.Logging;

namespace dalvaLin.DCA.Application.Features.Services.Management;

public class LinuxServiceControllerFactory : IServiceControllerFactory
{
    private readonly ILog _log;

    public LinuxServiceControllerFactory(ILog log)
    {
        _log = log;
        _log.Dbg("Start of Linux Service Controller Factory.");
    }

    public IServiceController? Create(string serviceName)
    {
        try
        {
            // Known names that are unsupported make Validate return false, which logs a warning.
            // Unknown names make it throw, which the catch logs as an error. Both paths return
            // null, so callers must check.
            if (!LinuxServiceController.Validate(serviceName))
            {
                _log.Warn("Service {ServiceName} is not valid on Linux systems.", serviceName);
                return null;
            }

            _log.Info("Creating Linux service controller for service {ServiceName}.", serviceName);
            return new LinuxServiceController(serviceName, _log);
        }
        catch (Exception ex)
        {
            _log.Err("An error occurred while trying to get service controller for service {ServiceName}. Reason: {ExceptionMessage}", serviceName, ex.Message);
            // The full exception, with its stack trace, goes only to debug output.
            _log.Dbg("Exception: {Exception}", ex);
            return null;
        }
    }
}
