/*
 * Names the settings properties that are checked for divergence; Validate returns a
 * DivergenceResult.
 */
namespace dalvaLin.DCA.Domain.Features.Services.Appsettings.Validation;

public enum Property
{
    IsEnabled,
    Tenant,
    OrgId,
    ApiAddress,
    Gateway,
    Proxy
}

public interface IAppsettingsValidator
{
    DivergenceResult Validate();
}
