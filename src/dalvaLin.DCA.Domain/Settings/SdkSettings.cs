/*
 * Holds API route fragments and resolves the product version. On Windows the version comes from
 * the entry assembly's file version; elsewhere it comes from the Version key of the appsettings
 * JSON. A fixed version is used on failure.
 */
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text.Json;
using System.Text.Json.Nodes;
using dalvaLin.DCA.Domain.Commons;

namespace dalvaLin.DCA.Domain.Settings;

[ExcludeFromCodeCoverage(Justification = "Não é possível testar essa classe estática pois não há como utilizar mocks")]
public static class SdkSettings
{
	public static string SdkApi => "/agent-sdk";
	public static string CollectorApi => "/printer-agent-data-collector-api";
	public static string RemoteSettings => "/dca-api/v1/remote-settings";
	public static string DeviceApi => "/dca-api/v1/Devices";
	public static string RemoteServicesRules => "/dca-api/v1/remote-settings/services";
	public static string SettingsUpdated => "AgentSyncMonitoringRules";
	private const string FallbackProductVersion = "1.1.0";

	/// <summary>
	/// The value is recomputed on every access; on non-Windows platforms that means reading and
	/// parsing the file each time.
	/// </summary>
	public static string ProductVersion =>
		OperatingSystem.IsWindows()
			? GetProductVersionFromWindowsFile()
			: GetProductVersionFromJsonFile();

	private static string GetProductVersionFromWindowsFile()
	{
		var assembly = Assembly.GetEntryAssembly();
		if (assembly is null)
		{
			Console.Error.WriteLine("Unable to get version from the entry assembly.");
			return FallbackProductVersion;
		}

		// A missing ProductVersion resource yields null, which falls back to the fixed version.
		return FileVersionInfo.GetVersionInfo(assembly.Location).ProductVersion
		       ?? FallbackProductVersion;
	}

	private static string GetProductVersionFromJsonFile()
		=> TryGetVersionFromAppSettings(out var version) ? version! : FallbackProductVersion;

	private static bool TryGetVersionFromAppSettings(out string? version)
	{
		try
		{
			var appSettingsJson = JsonNode.Parse(File.ReadAllText(Paths.AppSettings));
			// A missing key makes the null-forgiving access throw, and the catch turns that into
			// the fallback.
			var versionString = appSettingsJson!["Version"]!.ToString();
			// Only strings that System.Version accepts pass. For example, 2.3.1 is accepted, while
			// 2.3.1-beta or a single number such as 5 falls back.
			if (Version.TryParse(versionString, out _))
			{
				version = versionString;
				return true;
			}
		}
		catch (Exception ex)
		{
			Console.Error.WriteLine("It was not possible to obtain the version from the appsettings.json file. " +
			                        ex.Message);
		}

		version = null;
		return false;
	}
}
