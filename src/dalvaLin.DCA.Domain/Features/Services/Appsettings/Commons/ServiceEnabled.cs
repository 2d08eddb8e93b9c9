/*
 * Holds a single enabled flag, false by default; the appsettings PatchFrom methods copy their
 * service's flag into it.
 */
namespace dalvaLin.DCA.Domain.Features.Services.Appsettings.Commons;
[System.Diagnostics.DebuggerDisplay("Status: {IsEnabled ? \"Enabled\" : \"Disabled\"}")]
public class ServiceEnabled
{
    public bool IsEnabled { get; set; }
    public ServiceEnabled()
    {
        IsEnabled = false;
    }
}
