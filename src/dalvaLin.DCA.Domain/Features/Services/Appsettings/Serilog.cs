/*
 * Mirrors a Serilog minimum-level section: a default level plus per-namespace overrides. Every
 * string starts empty and every nested object is created by its constructor.
 */
using System.Diagnostics;
using Newtonsoft.Json;

namespace dalvaLin.DCA.Domain.Features.Services.Appsettings;

[DebuggerDisplay("MinimumLevel: {MinimumLevel}")]
public class Serilog
{
	public MinimumLevel MinimumLevel { get; set; }

	public Serilog()
	{
		MinimumLevel = new MinimumLevel();
	}
}

[DebuggerDisplay("Default: {Default}, Override: {Override}")]
public class MinimumLevel
{
	public string Default { get; set; }
	public Override Override { get; set; }

	public MinimumLevel()
	{
		Default = string.Empty;
		Override = new Override();
	}
}

[DebuggerDisplay("Microsoft: {Microsoft}, System: {System}, Microsoft.Hosting.Lifetime: {MicrosoftHostingLifetime}")]
public class Override
{
	public string Microsoft { get; set; }
	public string System { get; set; }

	/// <summary>
	/// Newtonsoft maps this property to the dotted key, which cannot be written as a C# identifier.
	/// </summary>
	[JsonProperty("Microsoft.Hosting.Lifetime")]
	public string MicrosoftHostingLifetime { get; set; }

	public Override()
	{
		Microsoft = string.Empty;
		System = string.Empty;
		MicrosoftHostingLifetime = string.Empty;
	}
}
