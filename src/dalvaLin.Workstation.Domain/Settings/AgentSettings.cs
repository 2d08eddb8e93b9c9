/*
 * The "Agent" configuration section, holding the work folder. The default folder is a fixed name
 * under the user's application data directory, and PostConfigure uses it as the fallback.
 */
using dalvaLin.Workstation.Domain.Commons;

namespace dalvaLin.Workstation.Domain.Settings;

public class AgentSettings
{
    public static readonly string Position = "Agent";
    public string WorkFolder { get; set; } = string.Empty;
}

public static class AgentSettingsDefaults
{
    public static string WorkFolder
    {
        get
        {
            return Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                Paths.DefaultWorkFolderName);
        }
    }
}
