/*
 * Supplies a settings folder path and a set of fixed names, each chosen by operating system on
 * every read with nothing cached. On Windows each name is spaced title case, such as "Supply
 * Watch"; elsewhere it is lowercase and hyphenated, such as "supply-watch". Code that compares
 * these names should read them here rather than hard-code one form.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace dalvaLin.DCA.Domain.Features.ServiceMonitor
{
    public static class Directories
    {
        /// <summary>
        /// Windows gives the parent of the application's base directory, and other systems give a
        /// fixed folder.
        /// </summary>
        public static string SettingsFolder
        {
            get
            {
                if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
                {
                    // BaseDirectory normally ends with a separator, so GetDirectoryName only drops
                    // that separator and GetParent then moves up one level: "C:\App\bin\" becomes
                    // "C:\App\bin" and then "C:\App". This result has no trailing separator.
                    return System.IO.Directory.GetParent(System.IO.Path.GetDirectoryName(AppContext.BaseDirectory)).ToString();
                }
                else
                {
                    // Unlike the Windows result, this path ends with a slash, which matters when
                    // strings are joined by hand.
                    return "/etc/orbix/";
                }
                  
            }
        }
        /// <summary>
        /// Each property below follows the same two-way choice, so a new name needs both forms.
        /// </summary>
        public static string PrinterNetworkAgent
        {
            get
            {
                if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
                {
                    return "Printer Network Agent";
                }
                else
                {
                    return "printer-network-agent";
                }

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
                else
                {
                    return "workstation-agent";
                }

            }
        }
        /// <summary>
        /// The USB forms keep the suffix: spaced on Windows, hyphenated elsewhere.
        /// </summary>
        public static string WorkstationAgentUSB
        {
            get
            {
                if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
                {
                    return "Workstation Agent USB";
                }
                else
                {
                    return "workstation-agent-usb";
                }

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
                else
                {
                    return "print-queue-agent";
                }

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
                else
                {
                    return "thermal-monitor-usb";
                }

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
                else
                {
                    return "supply-watch";
                }

            }
        }
        /// <summary>
        /// Last name in the set, with the same two-way choice.
        /// </summary>
        public static string QueuesMonitor
        {
            get
            {
                if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
                {
                    return "Queues Monitor";
                }
                else
                {
                    return "queues-monitor";
                }

            }
        }
    }
}
