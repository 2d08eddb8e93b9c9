/*
 * Fixed identity values for the agent, with ServiceName chosen per operating system.
 */
using System.Runtime.InteropServices;

namespace dalvaLin.PrinterDataCollector.Infra.Settings;

public static class AgentSettings
{
    public static string Module => "DCA and Cloud Connector";
    public static string DisplayName => "TORRELIO - Printer Monitor";
    /// <summary>
    /// Windows reuses DisplayName; other platforms get a name with no spaces or punctuation.
    /// </summary>
    public static string ServiceName => RuntimeInformation.IsOSPlatform(OSPlatform.Windows)
        ? DisplayName
        : "TormeTroerMonitor";

    public static string AgentType => "NetworkPrinter";
    public static string HostType => "Server";

    public static int RequestTimeOutMinutes => 10;
}
