// Stand-in for the live-update utilities (dalvaLinDcaUtils.LiveUpdate.LinuxLiveUpdate): on Linux
// an agent is updated by upgrading its Debian package with apt-get, through the proxy of the
// agent's settings when one is enabled. A failed upgrade is thrown, so the caller reports it.
using System.Diagnostics;
using Microsoft.Extensions.Configuration;

namespace dalvaLinDcaUtils.LiveUpdate;

public static class LinuxLiveUpdate
{
    public static void Update(IConfiguration configuration, string packageName)
    {
        if (string.IsNullOrWhiteSpace(packageName))
            throw new ArgumentException("The package to update is not named.", nameof(packageName));

        Run("apt-get", configuration, "update");
        Run("apt-get", configuration, "install", "--only-upgrade", "-y", packageName);
    }

    private static void Run(string program, IConfiguration configuration, params string[] args)
    {
        var info = new ProcessStartInfo(program)
        {
            UseShellExecute = false,
            RedirectStandardOutput = true,
            RedirectStandardError = true
        };
        foreach (var arg in args) info.ArgumentList.Add(arg);
        info.Environment["DEBIAN_FRONTEND"] = "noninteractive";

        var proxy = configuration?.GetSection("ProxySettings");
        if (proxy != null && string.Equals(proxy["IsEnabled"], "true", StringComparison.OrdinalIgnoreCase)
            && !string.IsNullOrWhiteSpace(proxy["Host"]))
        {
            var credentials = string.IsNullOrEmpty(proxy["Username"])
                ? string.Empty
                : $"{Uri.EscapeDataString(proxy["Username"])}:{Uri.EscapeDataString(proxy["Password"] ?? string.Empty)}@";
            var host = proxy["Host"].Contains("://") ? new Uri(proxy["Host"]).Authority : proxy["Host"];
            var address = $"http://{credentials}{host}" + (string.IsNullOrEmpty(proxy["Port"]) ? string.Empty : $":{proxy["Port"]}");
            info.Environment["http_proxy"] = address;
            info.Environment["https_proxy"] = address;
        }

        using var process = Process.Start(info);
        var output = process.StandardOutput.ReadToEndAsync();
        var error = process.StandardError.ReadToEndAsync();
        process.WaitForExit();

        if (process.ExitCode != 0)
            throw new InvalidOperationException(
                $"{program} {string.Join(' ', args)} exited with code {process.ExitCode}: {error.Result}{output.Result}".Trim());
    }
}
