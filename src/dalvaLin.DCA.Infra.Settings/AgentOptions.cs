/*
 * Supplies fixed agent identity strings and a timeout as static read-only properties. Only the
 * service name depends on the runtime: it is chosen by the operating system each time it is read.
 */
using System.Runtime.InteropServices;

namespace dalvaLin.DCA.Infra.Settings
{
    public static class AgentOptions
    {
        public static string Module
        {

            get { return "DCA and Cloud Connector"; }
        }


        public static string AgentDisplayName
        {

            get { return "TORRELIO - DCA and Cloud Connector"; }
        }

        public static string ServiceName
        {

            // On Windows the spaced name is returned. On every other platform a name without
            // spaces is returned instead.
            get
            {
                if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
                    return "TORRELIO - DCA and Cloud Connector";
                else
                    return "NDDDCAandCloudConnector";

            }
        }

        public static string AgentType
        {
            get { return "DcaCloudConnectorInfra"; }
        }


        public static string HostType
        {
            get { return "Server"; }
        }

        public static int RequestTimeOutMinutes
        {
            // A whole number of minutes, so 10 here means ten minutes, not seconds.
            get
            {
                return 10;
            }
        }
    }
}
