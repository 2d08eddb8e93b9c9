/*
 * Resolves the folders and files the agent reads its settings from, and picks the operating system
 * on every property read. Non-Windows hosts use fixed paths under /etc/orbix. On Windows, the
 * shared folder sits in the system profile's roaming data and the agent settings sit beside the
 * executable. EncryptionKeysPath builds on SharedSettingsFolder, so the two move together.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace dalvaLin.Workstation.Domain.Commons
{
    public static class Paths
    {
        public static string SharedSettingsFolder
        {
            get
            {
                if (!RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
                {
                    // Path.Combine with a single argument returns it as given, trailing slash
                    // included, so EncryptionKeysPath becomes /etc/orbix/data.
                    return Path.Combine("/etc/orbix/");
                }
                var windowsPath = Environment.SystemDirectory;
                // With a system directory of C:\Windows\System32 this yields
                // C:\Windows\System32\config\systemprofile\appdata\Roaming\TORRELIO.
                return Path.Combine(windowsPath, "config", "systemprofile", "appdata", "Roaming", "TORRELIO");
            }
        }
        public static string SettingsFolder
        {
            get
            {
                if (!RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
                {
                    return "/etc/orbix/printer-usb-agent";
                }
                return AppContext.BaseDirectory;
            }
        }

        public static string AppSettings
        {
            get
            {
                var LinuxPath = "/etc/orbix/printer-usb-agent/appsettings.json";
                var winPath = Path.Combine(SettingsFolder, "appsettings.json");

                if (!RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
                {
                    // Falls back to appsettings.json in the application base directory when the
                    // /etc file is absent.
                    return File.Exists(LinuxPath) ? LinuxPath : Path.Combine(AppContext.BaseDirectory, "appsettings.json");
                }
                return winPath;
            }
        }

        public static string EncryptionKeysPath
        {
            get
            {
                return Path.Combine(SharedSettingsFolder, "data");
            }
        }

        public static readonly string DefaultWorkFolderName = "WorkstationAgentUSB";
        public static readonly string AgentSDKWorkFolderName = "AgentsMonitor";

    }
}
