/*
 * Maps each agent to the name of its folder: on Windows a spaced, title-case name, elsewhere a
 * lowercase hyphenated one. Every property checks the platform again on each read, so nothing is
 * cached and no call order matters. Paths joins these names with the DCA settings folder and
 * appsettings.json to find each agent's settings file, so renaming a value here moves where that
 * file is looked for.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

namespace dalvaLin.DCA.Domain.Commons;

[ExcludeFromCodeCoverage(Justification = "É uma classe estática, impossibilitando testes.")]
public static class Directories
{
    public static string DCA
    {
        get
        {
            // Any platform that is not Windows, Linux included, gets the hyphenated form.
            if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
            {
                return "DCA and Cloud Connector";
            }

            return "dca-and-cloud-connector";
        }
    }

    /// <summary>
    /// On Linux, Paths.PrinterAppsettings combines /etc/orbix/ with this and appsettings.json,
    /// giving /etc/orbix/printer-network-agent/appsettings.json.
    /// </summary>
    public static string PrinterNetworkAgent
    {
        get
        {
            if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
            {
                return "Printer Network Agent";
            }

            return "printer-network-agent";
        }
    }

    public static string WorkstationAgent
    {
        get
        {

            if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
            {
                return "Workstation Agent";
            }

            return "workstation-agent";
        }
    }

    public static string WorkstationAgentUSB
    {
        get
        {
            if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
            {
                return "Workstation Agent USB";
            }

            // Unlike the other pairs, this is not the Windows name lowercased and hyphenated: it
            // reads printer-usb-agent, not workstation-agent-usb.
            return "printer-usb-agent";
        }
    }

    public static string PrintQueueAgent
    {
        get
        {

            if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
            {
                return "Print Queue Agent";
            }

            return "print-queue-agent";
        }
    }

    public static string ThermalMonitorUSB
    {
        get
        {
            if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
            {
                return "Thermal Monitor USB";
            }

            return "thermal-monitor-usb";
        }
    }

    public static string ThermalMonitor
    {
        get
        {   
            if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
            {
                return "Thermal Monitor";
            }

            return "thermal-monitor";
        }
    }

    public static string SupplyWatch
    {
        get
        {   
            if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
            {
                return "Supply Watch";
            }

            return "supply-watch";
        }
    }

        public static string QueuesMonitor
    {
        get
        {   
            if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
            {
                return "Queues Monitor";
            }

            return "queues-monitor";
        }
    }

    public static string SoftwareMonitorAgent
    {
        get
        {
            if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
            {
                // Both forms name the folder workstation software monitor, not after the property
                // name.
                return "Workstation Software Monitor";
            }

            return "workstation-software-monitor";
        }
    }
}
