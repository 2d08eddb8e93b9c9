/*
 * Describes a managed service: loading and patching its settings, install detection and display
 * data.
 */
using System.Diagnostics.CodeAnalysis;
using dalvaLin.DCA.Domain.Features.Services.Appsettings;
using dalvaLin.Infra.Results;

namespace dalvaLin.DCA.Domain.Features.Services;

public interface IDcaService
{
	Result<Exception, IDcaAppsettings> LoadAppsettings();

	Result<Exception, bool> PatchAppsettings(Appsettings.Appsettings source,
		IDcaAppsettings destination);

	bool IsInstalled();
	string GetExePath();

	string GetDisplayName();

	[ExcludeFromCodeCoverage]
	public static bool IsInstalled<T>(IAppsettingsHelper appsettingsHelper) where T : IDcaService
	{
		try
		{
			var appsettingsPath = appsettingsHelper.GetDcaAppsettingsPath(typeof(T));
			if (string.IsNullOrWhiteSpace(appsettingsPath))
				return false;
			var directory = Directory.GetParent(appsettingsPath)?.FullName;
			if (!Directory.Exists(directory))
				return false;
			if (!File.Exists(appsettingsPath))
				return false;

			return true;
		}
		catch
		{
			return false;
		}
	}
}
