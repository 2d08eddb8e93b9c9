/*
 * The "Orbix" local section: SDK address, organization, tenant, and download and send intervals as
 * integers that default to zero.
 */
namespace dalvaLin.Workstation.Domain.Settings.LocalSettings;

public class LocalOrbixSettings
{
    public static readonly string Position = "Orbix";
    public string AgentSDKAddress { get; set; } = string.Empty;
    public string OrganizationID { get; set; } = string.Empty;
    public string TenantName { get; set; } = string.Empty;
    public int DownloadConfigurationInterval { get; set; }
    public int SendInformationInterval { get; set; }
}
