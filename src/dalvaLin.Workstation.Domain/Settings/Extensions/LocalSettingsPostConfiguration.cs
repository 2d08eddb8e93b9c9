/*
 * Extension methods to run once settings are bound. The agent settings get a fallback work folder,
 * and each other section is checked by a fresh FluentValidation validator. A failed check throws
 * SettingsException, whose message is the validation result text listing each broken rule.
 */
using dalvaLin.Workstation.Domain.Commons.Extensions;
using dalvaLin.Workstation.Domain.Exceptions;
using dalvaLin.Workstation.Domain.Settings.LocalSettings;
using dalvaLin.Workstation.Domain.Settings.SDKSettings;
using dalvaLin.Workstation.Domain.Settings.Validators;

namespace dalvaLin.Workstation.Domain.Settings.Extensions;

public static class LocalSettingsPostConfiguration
{
    /// <summary>
    /// Falls back to the default folder when none is configured. This is the only overload that
    /// changes its input rather than validating it.
    /// </summary>
    public static void PostConfigure(this AgentSettings agentSettings)
    {
        agentSettings.WorkFolder = agentSettings.WorkFolder.AsNullIfEmpty() ?? AgentSettingsDefaults.WorkFolder;
    }  

    public static void PostConfigure(this LocalOrbixSettings orbixSettings)
    {
        var result = new LocalOrbixSettingsValidator().Validate(orbixSettings);

        if (!result.IsValid)
        {
            throw new SettingsException(result.ToString());
        }
    }

    public static void PostConfigure(this DbSettings dbSettings)
    {
        var result = new DbSettingsValidator().Validate(dbSettings);

        if (!result.IsValid)
        {
            throw new SettingsException(result.ToString());
        }
    }

    /// <summary>
    /// Takes the interface, so this one overload serves both ProxySettings and GatewaySettings.
    /// </summary>
    public static void PostConfigure(this IProxySettings proxySettings)
    {
        var result = new ProxySettingsValidator().Validate(proxySettings);

        if (!result.IsValid)
        {
            throw new SettingsException(result.ToString());
        }
    }

    public static void PostConfigure(this MonitoringSettings monitoringSettings)
    {
        var result = new MonitoringSettingsValidator().Validate(monitoringSettings);

        if (!result.IsValid)
        {
            throw new SettingsException(result.ToString());
        }
    }

    public static void PostConfigure(this ServiceEnabledSettings serviceEnabledSettings)
    {
        var result = new ServiceEnabledSettingsValidator().Validate(serviceEnabledSettings);

        if (!result.IsValid)
        {
            throw new SettingsException(result.ToString());
        }
    }
}
