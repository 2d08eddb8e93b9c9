using dalvaLin.DCA.Domain.Commons;
using dalvaLin.DCA.Domain.Features.Files;
using dalvaLin.DCA.Domain.Features.Resolvers;
using dalvaLin.DCA.Domain.Features.Services.Appsettings;
using dalvaLin.DCA.Domain.Settings;
using dalvaLin.DCA.Infra.Logging;
using dalvaLin.Infra.Results;

using Microsoft.Extensions.Options;

namespace dalvaLin.DCA.Agent.Orbix;

/// <summary>
/// Provides functionality to serialize and write the Orbix configuration to a JSON file
/// located in the root installation folder and persist the settings to the application's
/// work folder.
/// </summary>
public class OrbixConfigurationWriter : IOrbixConfigurationWriter
{
    private readonly IFileService _fileService;
    private readonly IPathResolver _pathResolver;
    private readonly IOptionsMonitor<Appsettings> _optionsMonitor;
    private readonly ILog _log;

    /// <summary>
    /// Initializes a new instance of the <see cref="OrbixConfigurationWriter"/> class.
    /// </summary>
    /// <param name="fileService">Service for low-level file operations (read/write).</param>
    /// <param name="pathResolver">Resolver used to locate the root installation folder.</param>
    /// <param name="optionsMonitor">Monitor used to access dynamic application settings.</param>
    /// <param name="log">Structured logger for agent diagnostics.</param>
    public OrbixConfigurationWriter(
        IFileService fileService,
        IPathResolver pathResolver,
        IOptionsMonitor<Appsettings> optionsMonitor,
        ILog log)
    {
        _fileService = fileService;
        _pathResolver = pathResolver;
        _optionsMonitor = optionsMonitor;
        _log = log;
    }

    /// <summary>
    /// Serializes the provided <see cref="OrbixSettings"/> and writes it to
    /// "orbix.settings.json" under the root installation folder.
    /// </summary>
    /// <param name="orbixSettings">The settings to persist. Must not be null.</param>
    /// <returns>
    /// A <see cref="Result{TFailure, TSuccess}"/> containing <see cref="Unit.Successful"/> on success,
    /// or a <see cref="Exception"/> failure describing why the operation did not complete.
    /// </returns>
    public Result<Exception, Unit> WriteOrbixConfiguration(OrbixSettings orbixSettings)
    {
        // Failures come back as Result values and are never thrown, so callers must check the
        // result.
        if (orbixSettings is null)
            return new ArgumentNullException(nameof(orbixSettings));

        var rootInstallationFolder = _pathResolver.GetRootInstallationFolder();
        
        // A blank folder would make Path.Combine return a path relative to the current directory,
        // so it is rejected.
        if (string.IsNullOrWhiteSpace(rootInstallationFolder))
           return new DirectoryNotFoundException("Couldn't get root installation folder.");

        var orbixSettingsFile = Path.Combine(rootInstallationFolder, FileNames.OrbixSettings);
       
        _log.Dbg("Trying to write Orbix settings on root installation folder: '{RootInstallationFolder}'.", orbixSettingsFile);
       
        // Serialized once, so both files get identical contents.
        var fileContents = orbixSettings.ToJsonString();
        
        // The install-folder copy is written first; if it fails, the work-folder copy is not
        // attempted.
        var writeFileResult = _fileService.WriteAllText(orbixSettingsFile, fileContents);

        if (writeFileResult.IsFailure)
        {
           _log.Err("Error writing Orbix configuration file.", writeFileResult.Failure);
           
           return writeFileResult.Failure;
        }
        
        _log.Info("Successfully written Orbix settings file in installation folder.");
        
        // PERSIST TO WORK FOLDER:

        var orbixSettingsPersisted = Path.Combine(_optionsMonitor.CurrentValue.WorkFolder, FileNames.OrbixSettings);

        _log.Dbg("Trying to write Orbix settings on workfolder: '{WorkFolder}'.", orbixSettingsPersisted);
        
        // WorkFolder is read on every call, so a change to the settings applies to the next write.
        // If this write fails, the install-folder file has already been written and stays in
        // place.
        var writeWorkFolderFileResult = _fileService.WriteAllText(orbixSettingsPersisted, fileContents);

        if (writeWorkFolderFileResult.IsFailure)
        {
            _log.Err("Error writing Orbix configuration file to workfolder.", writeWorkFolderFileResult.Failure);

            return writeWorkFolderFileResult.Failure;
        }

        _log.Info("Sucessfully written Orbix settings file to workfolder.");
        
        return Unit.Successful;
    }
}
