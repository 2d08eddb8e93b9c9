/*
 * Contract for persisting OrbixSettings; failure comes back as an Exception, success as Unit.
 */
using dalvaLin.DCA.Domain.Settings;
using dalvaLin.Infra.Results;

namespace dalvaLin.DCA.Agent.Orbix;

public interface IOrbixConfigurationWriter
{
    Result<Exception, Unit> WriteOrbixConfiguration(OrbixSettings orbixSettings);
}
