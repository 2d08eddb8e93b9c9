namespace dalvaLin.DCA.Agent;

/// <summary>
/// Implemented by the background worker that runs data collection.
/// </summary>
public interface IDcaServiceCollectorAgent
{
    /// <summary>
    /// Sets up the data collection timers for the configured endpoints.
    /// </summary>
    Task SetupTimersToExecuteAsync(CancellationToken stoppingToken);
}
