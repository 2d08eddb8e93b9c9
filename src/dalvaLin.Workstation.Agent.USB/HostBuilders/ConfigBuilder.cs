/*
 * Adds the agent's settings file to host configuration and binds seven settings sections to typed
 * options. LoadConfigFiles must be applied to the host builder before Build. ConfigureOptions runs
 * inside the service registration callback, so every options type binds against configuration that
 * already includes that file.
 */
using System.Diagnostics.CodeAnalysis;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Options;
using dalvaLin.Workstation.Domain.Commons;
using dalvaLin.Workstation.Domain.Settings;
using dalvaLin.Workstation.Domain.Settings.Extensions;
using dalvaLin.Workstation.Domain.Settings.LocalSettings;
using dalvaLin.Workstation.Domain.Settings.SDKSettings;

namespace dalvaLin.Workstation.Agent.USB.HostBuilders;

internal static class ConfigBuilder
{
    [ExcludeFromCodeCoverage]
    public static IHostBuilder LoadConfigFiles(this IHostBuilder host)
    {
        return host.ConfigureAppConfiguration((hostingContext, config) =>
        {
            // With optional: false, Build fails if the file is absent. The file is added after the
            // default builder's sources, so its keys override environment variables and
            // command-line arguments. reloadOnChange lets edits reach IOptionsMonitor and
            // IOptionsSnapshot consumers, but not IOptions values already created.
            config.AddJsonFile(Paths.AppSettings, optional: false, reloadOnChange: true);
        });
    }

    public static IServiceCollection ConfigureOptions(this IServiceCollection services, IHostBuilder host)
    {
        // Each block binds the section named by the type's Position when the options are first
        // resolved. A missing section leaves default values, and PostConfigure runs after binding
        // on every new instance.
        services
            .AddOptions<LocalOrbixSettings>()
            .BindConfiguration(LocalOrbixSettings.Position)
            .PostConfigure(cfg => cfg.PostConfigure());

        services
            .AddOptions<AgentSettings>()
            .BindConfiguration(AgentSettings.Position)
            .PostConfigure(cfg => cfg.PostConfigure());

        services
            .AddOptions<DbSettings>()
            .BindConfiguration(DbSettings.Position)
            .PostConfigure(cfg => cfg.PostConfigure());

        services
            .AddOptions<ProxySettings>()
            .BindConfiguration(ProxySettings.Position)
            .PostConfigure(cfg => cfg.PostConfigure());

        services
            .AddOptions<GatewaySettings>()
            .BindConfiguration(GatewaySettings.Position)
            .PostConfigure(cfg => cfg.PostConfigure());

        services
            .AddOptions<MonitoringSettings>()
            .BindConfiguration(MonitoringSettings.Position)
            .PostConfigure(cfg => cfg.PostConfigure());

        services
            .AddOptions<ServiceEnabledSettings>()
            .BindConfiguration(ServiceEnabledSettings.Position)
            .PostConfigure(cfg => cfg.PostConfigure());

        return services;
    }
}
