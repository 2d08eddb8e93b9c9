/*
 * Fixed identity values for the agent: module and display names, service name, agent and host
 * types, request timeout and requested scopes.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

namespace dalvaLin.DCA.Domain.Settings;

[ExcludeFromCodeCoverage(Justification = "Não é possível testarmos direamente a classe estática sem abstrair suas dependências")]
public static class AgentSettings
{
	public static string Module => "DCA and Cloud Connector";
	public static string AgentDisplayName => "TORRELIO - DCA and Cloud Connector";

	public static string ServiceName
		=> RuntimeInformation.IsOSPlatform(OSPlatform.Windows) ? AgentDisplayName : "NDDDCAandCloudConnector";

	public static string AgentType => "DcaCloudConnectorInfra";
	public static string HostType => "Server";
	public static int RequestTimeOutMinutes => 10;

	/// <summary>
	/// The scopes are separated by spaces, as OAuth scope strings are.
	/// </summary>
	public static readonly string IdentityScopes =
		"dalvalin-agent-sdk-api dalvalin-agent-sdk-logs-api dalvalin-dca-api dalvalin-printer-agent-data-collector-api";
}
