/*
 * Reads the product version from the entry assembly file's version resource on every access,
 * without caching it.
 */
using System.Diagnostics;
using System.Reflection;

namespace dalvaLin.DCA.Infra.Settings
{
    public class SDKSettings
    {
        public static string ProductVersion
        {

            set {  }
            get { return FileVersionInfo.GetVersionInfo(Assembly.GetEntryAssembly().Location).ProductVersion; }
        }
    }
}
