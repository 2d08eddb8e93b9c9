using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Runtime.InteropServices;

namespace dalvaLin.DCA.Domain.Commons;

[ExcludeFromCodeCoverage(Justification = "É uma classe estática, impossibilitando testes.")]
public static class Paths
{
    // Onde fica a pasta de configuração do Orbix
    // /etc/orbix/ para Linux, para manter compatibilidade com as versões anteriores no Windows.
    // C\Windows\System32\config\systemprofile\AppData\Roaming\TORRELIO para Windows
    public static string SharedSettingsFolder
    {
        // On Windows the path is built from Environment.SystemDirectory, so it follows the real
        // system folder instead of a fixed drive letter.
        get
        {
            if (!RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
            {
                return Path.Combine("/etc/orbix/");
            }
            else
            {
                return Path.Combine(Environment.SystemDirectory, "config", "systemprofile", "appdata", "Roaming", "TORRELIO");
            }

        }
    }

    // Como as PrintQueues e Computers são instalados junto com o DCAAgent e não como agentes independentes precisamos controlar as pastas onde seus respectivos
    // executáveis são encontrados. PrinterMonitor e ThermalMonitor são instalados separadamente e possuem suas pastas 
    public static string SettingsFolder
    {
        get
        {
            if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
            {
                return AppContext.BaseDirectory;
            }

            return "/etc/orbix/agent";
        }
    }

    /// <summary>
    /// Uses SettingsFolder, which on Windows is the running app's base directory, so each
    /// executable resolves its own appsettings.json.
    /// </summary>
    public static string AppSettings => Path.Combine(SettingsFolder, Appsettings);

    /// <summary>
    /// This is two levels above the base directory, because BaseDirectory ends with a separator and
    /// GetParent first strips it. For example "C:\A\DCA\" gives "C:\A". It falls back to an empty
    /// string when there is no such parent.
    /// </summary>
    public static string RootFolder => System.IO.Directory.GetParent(AppContext.BaseDirectory)?.Parent?.FullName ?? string.Empty;

    /// <summary>
    /// The per-agent settings paths are DcaSettingsFolder, then the agent folder, then
    /// appsettings.json. On Linux an example is
    /// "/etc/orbix/printer-network-agent/appsettings.json".
    /// </summary>
    public static string PrinterAppsettings => Path.Combine(DcaSettingsFolder, Directories.PrinterNetworkAgent, Appsettings);

    public static string PrinterUsbAppsettings => Path.Combine(DcaSettingsFolder, Directories.WorkstationAgentUSB, Appsettings);

    public static string SoftwareMonitorAppsettings => Path.Combine(DcaSettingsFolder, Directories.SoftwareMonitorAgent, Appsettings);

    public static string SupplyWatchAppsettings => Path.Combine(DcaSettingsFolder, Directories.SupplyWatch, Appsettings);

    public static string PrintQueueAppsettings => Path.Combine(DcaSettingsFolder, Directories.PrintQueueAgent, Appsettings);

    public static string ComputerAppsettings => Path.Combine(DcaSettingsFolder, Directories.WorkstationAgent, Appsettings);

    public static string QueuesMonitorAppsettings => Path.Combine(DcaSettingsFolder, Directories.QueuesMonitor, Appsettings);

    public static string ThermalAppsettings => Path.Combine(DcaSettingsFolder, Directories.ThermalMonitor, Appsettings);

    public static string ThermalMonitorUsbAppsettings => Path.Combine(DcaSettingsFolder, Directories.ThermalMonitorUSB, Appsettings);

    // Como o appsettings.json será lido por sub aplicaçẽos do Orbix na linux, precisamos de um nome de arquivo fixo.
    private static string Appsettings => "appsettings.json";

    /// <summary>
    /// Windows agents sit beside each other under RootFolder, while Linux keeps all agent settings
    /// under the shared /etc/orbix/ folder.
    /// </summary>
    private static string DcaSettingsFolder
    {
        get
        {
            if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
            {
                return RootFolder;
            }
            return SharedSettingsFolder;
        }
    }

    public static string DevAppSettings
    {
        get
        {
            // When DOTNET_ENVIRONMENT is unset, this yields "appsettings..json".
            string? environment = Environment.GetEnvironmentVariable("DOTNET_ENVIRONMENT");
            return Path.Combine(SettingsFolder, $"appsettings.{environment}.json");
        }
    }

    /// <summary>
    /// Diretório que armazena as configurações compartilhadas
    /// </summary>
    public static string EncryptionKeysPath => Path.Combine(SharedSettingsFolder, "data");
    /// <summary>
    /// Lives in the shared folder so that every agent reads the same installation id.
    /// </summary>
    public static string InstallationDataPath => Path.Combine(SharedSettingsFolder, "installation-data");


}
