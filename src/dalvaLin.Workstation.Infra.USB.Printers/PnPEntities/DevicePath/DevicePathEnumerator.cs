/*
 * Runs a WMI query and collects the PNPDeviceID of each returned object, skipping any whose ID is
 * null or empty; the searcher and the result collection are disposed when the method returns.
 */
using System.Diagnostics.CodeAnalysis;
using System.Management;

namespace dalvaLin.Workstation.Infra.USB.Printers.PnPEntities.DevicePath
{
    [ExcludeFromCodeCoverage]
    public class DevicePathEnumerator : IDevicePathEnumerator
    {
        public List<string> Enumerate(string query)
        {
            using var searcher = new ManagementObjectSearcher(query);
            using var collection = searcher.Get();
            List<string> devicePathList = [];

            foreach (var device in collection)
            {
                var pnpDeviceID = device.GetPropertyValue("PNPDeviceID");
                if (!string.IsNullOrEmpty((string)pnpDeviceID))
                {
                    devicePathList.Add((string)pnpDeviceID);
                }
            }

            return devicePathList;
        }
    }
}
