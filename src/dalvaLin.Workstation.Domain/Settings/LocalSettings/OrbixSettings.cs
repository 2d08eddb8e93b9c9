/*
 * Wraps the local Orbix section, which is created non-null by default.
 */
using dalvaLin.Workstation.Domain.Settings.SDKSettings;

namespace dalvaLin.Workstation.Domain.Settings.LocalSettings;

public class OrbixSettings
{
    public LocalOrbixSettings Local { get; set; } = new LocalOrbixSettings();
}
