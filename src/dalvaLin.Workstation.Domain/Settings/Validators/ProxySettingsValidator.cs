/*
 * Validates any IProxySettings. Host and Port must be non-empty only when IsEnabled parses as true
 * in any case, such as "True" or "true". Text such as "yes", or an empty string, skips both rules.
 * Messages name the concrete type, such as "ProxySettings:Host".
 */
using FluentValidation;

namespace dalvaLin.Workstation.Domain.Settings.Validators;

public class ProxySettingsValidator : AbstractValidator<IProxySettings>
{
    public ProxySettingsValidator()
    {
        When(proxySettings => bool.TryParse(proxySettings.IsEnabled, out bool isEnabled) && isEnabled, () =>
        {
            RuleFor(proxySettings => proxySettings.Host)
               .NotNull()
               .NotEmpty()
               .WithMessage((proxySettings) => $"Configuration {proxySettings.GetType().Name}:Host is required on appsettings.json");

            RuleFor(proxySettings => proxySettings.Port)
                .NotNull()
                .NotEmpty()
                .WithMessage((proxySettings) => $"Configuration {proxySettings.GetType().Name}:Port is required on appsettings.json");
        });
    }
}
