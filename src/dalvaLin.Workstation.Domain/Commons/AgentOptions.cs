/*
 * Holds the agent's fixed identity values: names, type strings, token and request timeout. It also
 * picks a service name by operating system and resolves a product version once, on first read. On
 * Linux the version is the Agent:ProductVersion entry of the app settings file when that entry
 * parses as a Version. Otherwise, and on every other platform, it is the entry assembly's file
 * product version.
 */
using dalvaLin.Workstation.Domain.Commons.Extensions;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text.Json.Nodes;

namespace dalvaLin.Workstation.Domain.Commons;

public static class AgentOptions
{
    public static string Module { get; } = "DCA and Cloud Connector";
    public static string AgentDisplayName { get; } = "TORRELIO - Printer Monitor USB";

    /// <summary>
    /// On Windows the service uses the display name. Other platforms use a fixed name without
    /// spaces.
    /// </summary>
    public static string ServiceName
    { 
        get 
        {
            return RuntimeInformation.IsOSPlatform(OSPlatform.Windows) 
                ? AgentDisplayName 
                : "TormeTroerUsbMonitor";
        } 
    }
    
    public static string AgentType { get; } = "UsbPrinter";
    public static string HostType { get; } = "Computer";
    public static string DeviceType { get; } = "Printer";
    public static string AgentToken { get; } = "<AGENT_TOKEN>";
    public static int RequestTimeOutInMinutes { get; } = 10;

    public static string ProductVersion => _productVersion.Value;

    /// <summary>
    /// Lazy runs this lookup once per process and caches it, so later edits to the settings file
    /// are not picked up.
    /// </summary>
    private static readonly Lazy<string> _productVersion = new(() =>
    {
        return RuntimeInformation.IsOSPlatform(OSPlatform.Linux) && TryGetVersionFromAppSettings(out var appSettingsVersion)
            ? appSettingsVersion!
            : FileVersionInfo.GetVersionInfo(Assembly.GetEntryAssembly().Location).ProductVersion!;
    });

    /// <summary>
    /// Returns false with a null version when reading or parsing throws, the key is missing, or the
    /// text fails Version.TryParse. For example "1.4.2" passes but "1" fails, because at least
    /// major and minor are needed.
    /// </summary>
    private static bool TryGetVersionFromAppSettings(out string? version)
    {
        try
        {
            var jsonNode = JsonNode.Parse(File.ReadAllText(Paths.AppSettings));

            var productVersion = jsonNode?[AppSettingsKeys.AgentKey]?[AppSettingsKeys.ProductVersionKey]?.ToString()!;

            if (Version.TryParse(productVersion, out _))
            {
                version = productVersion;
                return true;
            }
        }
        catch (Exception ex)
        {
            Console.Error.WriteLine($"It was not possible to obtain the version from the appsettings.json file. {ex.Message}");
        }

        version = null;
        return false;
    }

    private static class AppSettingsKeys
    {
        public const string AgentKey = "Agent";
        public const string ProductVersionKey = "ProductVersion";
    }
}
