/*
 * Base for settings validators. Each subclass answers whether tenant, organization id, API
 * address, enabled flag, proxy and gateway differ between two settings objects.
 */
namespace dalvaLin.DCA.Domain.Features.Services.Appsettings.Validation;

public abstract class BaseValidator
{
	protected abstract bool TenantsAreDifferent();

	protected abstract bool OrgIdsAreDifferent();

	protected abstract bool ApiAddressesAreDifferent();

	protected abstract bool EnabledTagsAreDifferent();

	protected abstract bool ProxiesAreDifferent();

	protected abstract bool GatewaysAreDifferent();
}
