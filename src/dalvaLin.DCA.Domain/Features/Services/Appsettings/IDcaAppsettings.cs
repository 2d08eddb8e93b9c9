/*
 * Contract for a service-specific settings file that is patched from, and compared with, the
 * shared Appsettings; SerializeString produces indented Newtonsoft JSON.
 */
using Newtonsoft.Json;
using dalvaLin.DCA.Domain.Features.Services.Appsettings.Validation;

namespace dalvaLin.DCA.Domain.Features.Services.Appsettings;

public interface IDcaAppsettings
{
	void PatchFrom(Appsettings appsettings);
	DivergenceResult DivergesFrom(Appsettings appsettings);
	string SerializeString() => JsonConvert.SerializeObject(this, Formatting.Indented);
}
