/*
 * Works out, for the current operating system, where the collector's settings files and key data
 * live. On Windows the settings folder is the application's base directory, and the shared folder
 * sits under the system profile's roaming app data. On other systems both are fixed folders under
 * /etc. Each getter works its result out again on every call, so the environment variable is read
 * at that moment.
 */
using System.Runtime.InteropServices;

namespace dalvaLin.PrinterDataCollector.Domain.Commons
{
    public static class Paths
    {
        public static string SharedSettingsFolder
        {
            get
            {
                return RuntimeInformation.IsOSPlatform(OSPlatform.Windows)
                    ? Path.Combine(Environment.SystemDirectory, @"config\systemprofile\appdata\Roaming", "TORRELIO")
                    : "/etc/orbix/";
            }
        }

        public static string SettingsFolder
        {
            get
            {
                return RuntimeInformation.IsOSPlatform(OSPlatform.Windows)
                    ? AppContext.BaseDirectory
                    : "/etc/orbix/printer-network-agent";
            }
        }

        public static string AppSettings
        {
            get { return Path.Combine(SettingsFolder, "appsettings.json"); }
        }

        public static string DevAppSettings
        {
            get
            {
                var environmentVariable = Environment.GetEnvironmentVariable("DOTNET_ENVIRONMENT");
                // If DOTNET_ENVIRONMENT is unset, the interpolation inserts an empty string,
                // giving "appsettings..json". With "Development" set, it gives
                // "appsettings.Development.json".
                return Path.Combine(SettingsFolder, $"appsettings.{environmentVariable}.json");
            }
        }

        public static string EncryptionKeysPath
        {
            get { return Path.Combine(SharedSettingsFolder, "data"); }
        }
        
    }
}
