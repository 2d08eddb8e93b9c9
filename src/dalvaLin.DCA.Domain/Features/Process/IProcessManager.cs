/*
 * Asynchronous operations on operating-system services, addressed by service name: creating one
 * from a display name and executable path, setting its display name, switching it to manual start,
 * and reading its start type. Each returns a Result that carries either an Exception or the value.
 */
using dalvaLin.DCA.Domain.Commons;
using dalvaLin.Infra.Results;

namespace dalvaLin.DCA.Domain.Features.Process;

public interface IProcessManager
{
    Task<Result<Exception, bool>> SetServiceStartupTypeToManualAsync(string serviceName, CancellationToken cancellationToken = default);
    Task<Result<Exception, bool>> ConfigureDisplayNameAsync(string serviceName, string displayName, CancellationToken cancellationToken = default);
    Task<Result<Exception, bool>> CreateServiceAsync(string serviceName, string displayName, string exePath, CancellationToken cancellationToken = default);
    Task<Result<Exception, StartMode>> GetServiceStartupTypeAsync(string serviceName, CancellationToken cancellationToken = default);
}
