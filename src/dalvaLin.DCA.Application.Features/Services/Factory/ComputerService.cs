/*
 * Adapts the service named by ComputerService to IDcaService. It loads and saves that service's
 * settings through the shared IAppsettingsHelper, keyed by the ComputerService type, and finds its
 * executable next to those settings. PatchAppsettings, IsInstalled and GetExePath all pass the
 * same type to the helper, so that type decides which settings each one touches.
 */
using dalvaLin.DCA.Domain.Features.Services;
using dalvaLin.DCA.Domain.Features.Services.Appsettings;
using dalvaLin.DCA.Domain.Features.Services.Appsettings.Computer;
using dalvaLin.Sdk.DataCollector.Exceptions.Specifics;
using dalvaLin.Infra.Results;
using System.Diagnostics.CodeAnalysis;
using dalvaLin.DCA.Domain.Commons;
using dalvaLin.DCA.Domain.Features.Services.Appsettings.Commons;

namespace dalvaLin.DCA.Application.Features.Services.Factory;

public class ComputerService : IDcaService
{
	private readonly IAppsettingsHelper _appsettingsHelper;
	public ComputerService(IAppsettingsHelper appSettingsHelper)
	{
		_appsettingsHelper = appSettingsHelper;
	}

	public Result<Exception, IDcaAppsettings> LoadAppsettings()
	{
		return _appsettingsHelper.LoadAppsettings<ComputerService>();
	}

	/// <summary>
	/// Validates, applies and saves, in that order. Errors are returned as the Exception side of
	/// the Result instead of being thrown, and true means the patched settings were saved. A null
	/// source, or a destination of any type other than ComputerAppsettings, is refused before
	/// anything changes.
	/// </summary>
	public Result<Exception, bool> PatchAppsettings(dalvaLin.DCA.Domain.Features.Services.Appsettings.Appsettings source, IDcaAppsettings destination)
	{
		try
		{
			if (source == null)
			{
				return new AppsettingsException("'source' is null. Can't map from it.");
			}

			if (destination is not ComputerAppsettings appsettings)
			{
				return new AppsettingsException($"'destination' is not of type 'ComputerAppsettings'. Can't map to it.");
			}

			destination.PatchFrom(source);

			var result = _appsettingsHelper.SaveChangesFor<ComputerService>(destination);
			if (result.IsFailure)
			{
				return result.Failure;
			}
		}
		catch (Exception ex)
		{
			return ex;
		}

		return true;
	}

	[ExcludeFromCodeCoverage]
	public bool IsInstalled()
	{
		return IDcaService.IsInstalled<ComputerService>(_appsettingsHelper);
	}

	/// <summary>
	/// Treats the executable as a sibling of the settings file. For example,
	/// C:\Agent\appsettings.json gives C:\Agent joined with ExeNames.WorkstationAgent. A blank
	/// path, a missing parent or any thrown error gives an empty string.
	/// </summary>
	public string GetExePath()
	{
		try
		{
			string appsettingsPath = _appsettingsHelper.GetDcaAppsettingsPath(typeof(ComputerService));
			if (string.IsNullOrWhiteSpace(appsettingsPath))
			{
				return string.Empty;
			}

			var directory = Directory.GetParent(appsettingsPath)?.FullName;
			if (string.IsNullOrWhiteSpace(directory))
			{
				return string.Empty;
			}

			return Path.Combine(directory, ExeNames.WorkstationAgent);
		}
		catch
		{
			return string.Empty;
		}
	}

	public string GetDisplayName()
	{
		return ServiceNames.ComputerDisplayName;
	}
}
