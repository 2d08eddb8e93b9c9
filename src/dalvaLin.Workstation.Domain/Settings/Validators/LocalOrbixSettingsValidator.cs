/*
 * Requires tenant name, organization ID and SDK address to be non-empty. Each rule fails on its
 * own, so one result can list all three. Each custom message is attached only to NotEmpty, so a
 * null value also yields the library's default NotNull message.
 */
using FluentValidation;
using dalvaLin.Workstation.Domain.Settings.LocalSettings;

namespace dalvaLin.Workstation.Domain.Settings.Validators;

public class LocalOrbixSettingsValidator : AbstractValidator<LocalOrbixSettings>
{
    public LocalOrbixSettingsValidator()
    {
        RuleFor(orbixSettings => orbixSettings.TenantName)
            .NotNull()
            .NotEmpty()
            .WithMessage("Configuration Orbix:TenantName is required on appsettings.json");

        RuleFor(orbixSettings => orbixSettings.OrganizationID)
            .NotNull()
            .NotEmpty()
            .WithMessage("Configuration Orbix:OrganizationID is required on appsettings.json");

        RuleFor(orbixSettings => orbixSettings.AgentSDKAddress)
            .NotNull()
            .NotEmpty()
            .WithMessage("Configuration Orbix:AgentSDKAddress is required on appsettings.json");
    }
}
