// Stand-in for the live-update utilities (dalvaLinDcaUtils.LiveUpdate.LiveUpdateUtils): where a
// downloaded package is saved, running its installer with the install arguments, reporting on the
// next start whether the update reached the running version, and clearing extracted files.
// Everything is kept under <workFolder>/liveupdate/.
using System.Diagnostics;
using System.IO.Compression;

namespace dalvaLinDcaUtils.LiveUpdate;

public class LiveUpdateUtils
{
    private readonly string _workFolder;
    private readonly List<string> _installArgs = new();

    public LiveUpdateUtils(string workFolder)
    {
        _workFolder = string.IsNullOrWhiteSpace(workFolder) ? AppContext.BaseDirectory : workFolder;
    }

    private string LiveUpdateFolder => Path.Combine(_workFolder, "liveupdate");
    private string DownloadsFolder => Path.Combine(LiveUpdateFolder, "downloads");
    private string ExtractedFolder => Path.Combine(LiveUpdateFolder, "extracted");
    private string PendingFile => Path.Combine(LiveUpdateFolder, "pending-version");

    public void AddInstallArgs(params string[] args)
    {
        _installArgs.AddRange(args.Where(a => !string.IsNullOrWhiteSpace(a)));
    }

    /// <summary>Path the downloaded package is saved to: liveupdate/downloads/&lt;version&gt;/&lt;name&gt;.</summary>
    public string GetLiveUpdateDownloadPath(string name, string version)
    {
        var folder = Path.Combine(DownloadsFolder, version);
        Directory.CreateDirectory(folder);
        return Path.Combine(folder, name);
    }

    /// <summary>
    /// Extracts the package (when it is a zip) and runs its installer with the install arguments.
    /// The version being installed is kept so the next start can tell whether it arrived.
    /// </summary>
    public bool Execute(string filePath, out string errorMessage)
    {
        errorMessage = string.Empty;

        if (string.IsNullOrWhiteSpace(filePath) || !File.Exists(filePath))
        {
            errorMessage = $"Live update package not found: {filePath}";
            return false;
        }

        var version = VersionOf(filePath);
        string installer = filePath;

        try
        {
            if (IsZip(filePath))
            {
                var target = Path.Combine(ExtractedFolder, version);
                if (Directory.Exists(target)) Directory.Delete(target, true);
                Directory.CreateDirectory(target);
                ZipFile.ExtractToDirectory(filePath, target);
                installer = Directory.GetFiles(target, "*", SearchOption.AllDirectories).OrderBy(f => f).FirstOrDefault();
                if (installer == null)
                {
                    errorMessage = $"Live update package is empty: {filePath}";
                    return false;
                }
            }

            Directory.CreateDirectory(LiveUpdateFolder);
            File.WriteAllText(PendingFile, version);

            var startInfo = InstallerStartInfo(installer);
            using var process = Process.Start(startInfo);
            var output = process.StandardOutput.ReadToEndAsync();
            var error = process.StandardError.ReadToEndAsync();
            process.WaitForExit();

            if (process.ExitCode == 0) return true;

            errorMessage = $"Installer {Path.GetFileName(installer)} exited with code {process.ExitCode}. {error.Result}{output.Result}".Trim();
        }
        catch (Exception ex)
        {
            errorMessage = $"Failed to run live update package {filePath}: {ex.Message}";
        }

        File.Delete(PendingFile);
        return false;
    }

    /// <summary>
    /// When an update was started before this run, reports whether the running version is the one
    /// that was being installed; the record is then removed. Without one, nothing is reported.
    /// </summary>
    public void IsLiveUpdateSuccessfull(string currentVersion, Action onSuccess, Action<string> onFailed)
    {
        if (!File.Exists(PendingFile)) return;

        var expected = File.ReadAllText(PendingFile).Trim();
        File.Delete(PendingFile);

        if (string.Equals(expected, currentVersion, StringComparison.OrdinalIgnoreCase))
            onSuccess();
        else
            onFailed($"Live update to version {expected} did not complete; running version is {currentVersion}.");
    }

    public void ClearOldExtractedFiles()
    {
        if (Directory.Exists(ExtractedFolder))
            Directory.Delete(ExtractedFolder, true);
    }

    private string VersionOf(string filePath)
    {
        var parent = Path.GetDirectoryName(Path.GetFullPath(filePath));
        if (parent != null && string.Equals(Path.GetDirectoryName(parent), Path.GetFullPath(DownloadsFolder), StringComparison.Ordinal))
            return Path.GetFileName(parent);
        return Path.GetFileNameWithoutExtension(filePath);
    }

    private static bool IsZip(string filePath)
    {
        using var stream = File.OpenRead(filePath);
        var header = new byte[4];
        return stream.Read(header, 0, 4) == 4 && header[0] == (byte)'P' && header[1] == (byte)'K' && header[2] == 3 && header[3] == 4;
    }

    private ProcessStartInfo InstallerStartInfo(string installer)
    {
        ProcessStartInfo info;
        switch (Path.GetExtension(installer).ToLowerInvariant())
        {
            case ".msi":
                info = new ProcessStartInfo("msiexec");
                info.ArgumentList.Add("/i");
                info.ArgumentList.Add(installer);
                info.ArgumentList.Add("/quiet");
                break;
            case ".deb":
                info = new ProcessStartInfo("dpkg");
                info.ArgumentList.Add("-i");
                info.ArgumentList.Add(installer);
                break;
            case ".sh":
                info = new ProcessStartInfo("/bin/sh");
                info.ArgumentList.Add(installer);
                break;
            default:
                info = new ProcessStartInfo(installer);
                info.ArgumentList.Add("/quiet");
                break;
        }

        foreach (var arg in _installArgs) info.ArgumentList.Add(arg);
        info.UseShellExecute = false;
        info.RedirectStandardOutput = true;
        info.RedirectStandardError = true;
        return info;
    }
}

/// <summary>Second naming of the success/failure callbacks (successCallback/errorCallback).</summary>
public static class LiveUpdateUtilsCallbackNames
{
    public static void IsLiveUpdateSuccessfull(this LiveUpdateUtils utils, string currentVersion, Action successCallback, Action<string> errorCallback)
        => utils.IsLiveUpdateSuccessfull(currentVersion, successCallback, errorCallback);
}
