/*
 * Checks that EnableCounterSupplyMonitoring is not null. It is a non-nullable bool, so the rule
 * passes for both true and false.
 */
using FluentValidation;
using dalvaLin.Workstation.Domain.Settings.SDKSettings;

namespace dalvaLin.Workstation.Domain.Settings.Validators;

public class MonitoringSettingsValidator : AbstractValidator<MonitoringSettings>
{
    public MonitoringSettingsValidator()
    {
        RuleFor(orbixSettings => orbixSettings.EnableCounterSupplyMonitoring)
            .NotNull()
            .WithMessage("Configuration MonitoringSettings:EnableCounterSupplyMonitoring is required on appsettings.json");
    }
}
