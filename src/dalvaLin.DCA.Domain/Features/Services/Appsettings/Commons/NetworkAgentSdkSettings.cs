/*
 * API address and organization id pair for an agent SDK, both set to empty strings so that string
 * comparisons on a new instance don't hit null.
 */
namespace dalvaLin.DCA.Domain.Features.Services.Appsettings.Commons;
[System.Diagnostics.DebuggerDisplay("ApiAddress: {ApiAddress}, OrganizationId: {OrganizationId}")]
public class NetworkAgentSdkSettings
{
    public string ApiAddress { get; set; }
    public string OrganizationId { get; set; }
    public NetworkAgentSdkSettings()
    {
        ApiAddress = string.Empty;
        OrganizationId = string.Empty;
    }
}
