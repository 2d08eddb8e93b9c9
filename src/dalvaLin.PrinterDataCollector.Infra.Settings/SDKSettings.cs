/*
 * Reports the product version from the version resource of the process's entry assembly file.
 */
using System.Diagnostics;
using System.Reflection;

namespace dalvaLin.PrinterDataCollector.Infra.Settings;

public class SDKSettings
{
    public static string ProductVersion =>
        FileVersionInfo.GetVersionInfo(Assembly.GetEntryAssembly().Location).ProductVersion;
}
