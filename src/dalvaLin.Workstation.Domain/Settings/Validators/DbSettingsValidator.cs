/*
 * Requires a non-empty DatabaseLocation. The custom message is attached only to NotEmpty, the last
 * check in the chain.
 */
using FluentValidation;

namespace dalvaLin.Workstation.Domain.Settings.Validators;

public class DbSettingsValidator : AbstractValidator<DbSettings>
{
    public DbSettingsValidator()
    {
        RuleFor(settings => settings.DatabaseLocation)
            .NotNull()
            .NotEmpty()
            .WithMessage("Configuration DbSettings:DatabaseLocation is required on appsettings.json");
    }
}
