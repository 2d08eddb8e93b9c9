using System.Diagnostics;

namespace dalvaLin.PrinterDataCollector.Agent;

/// <summary>
/// Lets the agent stop its own systemd service when it is disabled, so the host does not keep an
/// idle process running.
/// </summary>
public static class LinuxServiceHelper
{
    /// <summary>
    /// The agent's systemd unit, the same one live update restarts.
    /// </summary>
    private const string ServiceName = "torrelio-dca-printer-network-agent";

    public static void StopSelf()
    {
        try
        {
            // Started without waiting: systemctl stop waits for this very process to end.
            Process.Start("systemctl", $"stop {ServiceName}");
        }
        catch (Exception ex)
        {
            Console.WriteLine($"Failed to stop the service {ServiceName}: {ex.Message}");
        }
    }
}
