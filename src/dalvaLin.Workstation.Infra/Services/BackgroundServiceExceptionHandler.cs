/*
 * Base class for hosted background services. ExecuteAsync delegates to ExecuteInternalAsync, which
 * subclasses implement, and every exception, including cancellation, is rethrown unchanged to the
 * host.
 */
using System.Diagnostics.CodeAnalysis;
using Microsoft.Extensions.Hosting;

namespace dalvaLin.Workstation.Infra.Services;

[ExcludeFromCodeCoverage]
public abstract class BackgroundServiceExceptionHandler : BackgroundService
{
    protected override async Task ExecuteAsync(CancellationToken cToken)
    {
        try
        {
            await ExecuteInternalAsync(cToken);
        }
        catch (TaskCanceledException)
        {
            throw;
        }
        catch (Exception)
        {
            throw;
        }
    }

    protected abstract Task ExecuteInternalAsync(CancellationToken cToken);
}
