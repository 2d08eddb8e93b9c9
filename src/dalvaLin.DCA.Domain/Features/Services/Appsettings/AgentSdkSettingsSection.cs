/*
 * Holds the agent SDK API address, organization id and reading URL. Each starts as an empty
 * string, so a freshly built section has no null values.
 */
using System.Diagnostics;

namespace dalvaLin.DCA.Domain.Features.Services.Appsettings;

[DebuggerDisplay("ApiAddress: {ApiAddress}, OrganizationId: {OrganizationId}, SendReadingUrl: {SendReadingUrl}")]
public class AgentSdkSettingsSection
{
	public string ApiAddress { get; set; }
	public string OrganizationId { get; set; }
	public string SendReadingUrl { get; set; }

	public AgentSdkSettingsSection()
	{
		ApiAddress = string.Empty;
		OrganizationId = string.Empty;
		SendReadingUrl = string.Empty;
	}
}
