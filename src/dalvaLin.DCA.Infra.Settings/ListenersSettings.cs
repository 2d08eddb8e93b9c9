/*
 * Holds one fixed listener name, returned by a static read-only property.
 */
namespace dalvaLin.DCA.Infra.Settings
{
    public class ListenersSettings
    {

        public static string SettingsUpdated
        {

            get { return "AgentSyncMonitoringRules"; }
        }
    }
}
