/*
 * Abstracts turning a WMI query into a list of device ID strings.
 */
namespace dalvaLin.Workstation.Infra.USB.Printers.PnPEntities.DevicePath
{
    public interface IDevicePathEnumerator
    {
        List<string> Enumerate(string query);
    }
}
