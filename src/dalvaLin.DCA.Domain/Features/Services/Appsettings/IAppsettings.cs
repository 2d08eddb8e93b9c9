/*
 * A settings object that takes in remote settings and service rules, answers the enabled rule for
 * each service and the monitoring interval, and converts itself to OrbixSettings.
 */
using dalvaLin.DCA.Domain.Features.RemoteSettings;
using dalvaLin.DCA.Domain.Settings;

namespace dalvaLin.DCA.Domain.Features.Services.Appsettings;

public interface IAppsettings
{
    void PatchRemoteConfig(OrbixRemoteSettings remoteConfig);
    void PatchServiceRules(ServiceRules serviceRules);
    int GetServiceMonitorationInterval();
    bool HasValidIMonitorationInterval();
    bool GetServiceRule(string serviceName);
    OrbixSettings ToOrbixSettings();
}
