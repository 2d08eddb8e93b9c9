/*
 * Immutable connection settings built from the shared appsettings. The constructor rejects blank
 * required values, fills missing proxy and gateway sections with defaults, and nests the printer
 * network work folder.
 */
using System.Diagnostics.CodeAnalysis;
using Newtonsoft.Json;
using dalvaLin.DCA.Domain.Features.Proxy;
using dalvaLin.DCA.Domain.Settings.ChildDca;

namespace dalvaLin.DCA.Domain.Settings;

public class OrbixSettings
{
	[JsonIgnore]
	private readonly PrinterNetworkSettings _printerNetworkSettings;

	public string Tenant { get; }
	public string OrganizationId { get; }
	public string OrbixAddress { get; }
	public ProxySettings ProxySettings { get; }
	public GatewaySettings GatewaySettings { get; }

	/// <summary>
	/// This property is serialized in place of the ignored backing field, so the JSON shows the
	/// derived work folder.
	/// </summary>
	public PrinterNetworkSettings PrinterNetworkAgent => _printerNetworkSettings;

	public OrbixSettings(string tenant,
		string orgId,
		string orbixAddress,
		string workFolder,
		ProxySettings? proxySettings = null,
		GatewaySettings? gatewaySettings = null)
	{
		ArgumentException.ThrowIfNullOrWhiteSpace(tenant);
		ArgumentException.ThrowIfNullOrWhiteSpace(orgId);
		ArgumentException.ThrowIfNullOrWhiteSpace(orbixAddress);
		ArgumentException.ThrowIfNullOrWhiteSpace(workFolder);
		Tenant = tenant;
		OrganizationId = orgId;
		OrbixAddress = orbixAddress;
		_printerNetworkSettings = new PrinterNetworkSettings(workFolder);
		// Null proxy or gateway arguments become default objects, so these properties are never
		// null.
		ProxySettings = proxySettings ?? new ProxySettings();
		GatewaySettings = gatewaySettings ?? new GatewaySettings();
	}

	public string ToJsonString() => JsonConvert.SerializeObject(this, Formatting.Indented);
}
