/*
 * Makes sure the agent's work folder exists during host build, using the configured path or a
 * default when the key is missing or empty.
 */
using System.Diagnostics.CodeAnalysis;
using System.IO;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Hosting;
using dalvaLin.Workstation.Domain.Settings;

namespace dalvaLin.Workstation.Agent.USB.HostBuilders;

internal static class DirectoryBuilder
{
    [ExcludeFromCodeCoverage]
    public static IHostBuilder CreateDirectories(this IHostBuilder host)
    {
        return host.ConfigureServices((hostingContext, config) =>
        {
            var folder = hostingContext.Configuration[AgentSettingsKeys.WorkFolder];
            if (string.IsNullOrEmpty(folder))
                folder = AgentSettingsDefaults.WorkFolder;
            // Also creates missing parent folders and does nothing if the folder exists. A bad
            // path or denied access makes Build throw.
            Directory.CreateDirectory(folder);
        });
    }
}
