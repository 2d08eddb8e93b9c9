/*
 * Checks that IsEnabled is not null. As a non-nullable bool, it passes for both true and false.
 */
using FluentValidation;

namespace dalvaLin.Workstation.Domain.Settings.Validators;

public class ServiceEnabledSettingsValidator : AbstractValidator<ServiceEnabledSettings>
{
    public ServiceEnabledSettingsValidator()
    {
        RuleFor(settings => settings.IsEnabled)
            .NotNull()
            .WithMessage("Configuration ServiceEnabled:IsEnabled is required on appsettings.json");
    }
}
