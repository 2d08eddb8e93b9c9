/*
 * Settings for organization, tenant and SDK address, all empty by default, plus send and download
 * intervals held as integers that start at zero.
 */
namespace dalvaLin.DCA.Domain.Features.Services.Appsettings.Commons;
[System.Diagnostics.DebuggerDisplay("OrgId: {OrganizationID}, Tenant: {TenantName}, SdkAddress: {AgentSDKAddress}, SendInformationInterval: {SendInformationInterval}, DownloadConfigurationInterval: {DownloadConfigurationInterval}")]
public class UsbOrbixSettings
{
    public string OrganizationID { get; set; } = string.Empty;
    public string TenantName { get; set; } = string.Empty;
    public string AgentSDKAddress { get; set; } = string.Empty;
    public int SendInformationInterval { get; set; }
    public int DownloadConfigurationInterval { get; set; }
}
