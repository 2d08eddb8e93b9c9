/*
 * Collects firmware-related values by sending one SNMP query per fixed OID for the stored device
 * and returning the results as text, keyed by OID. The constructor only stores the device and logs
 * the engine choice.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System.Collections.Generic;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels.Engines
{
    public class BrotherFirmwareList : BrotherStatistics
    {
        public BrotherFirmwareList(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug("Engine: Brother 2 requested from printer => " + this.printerDevice.Model + " with ip => " + this.printerDevice.IpAddressResolved);
        }

        public Dictionary<string, string> LoadFirmWareVersions()
        {
            // The four queries run in order while the initializer executes. Keys are the exact
            // dotted OID strings, including the leading dot, so callers must look values up with
            // the same strings. The keys are all distinct, so the initializer's Add calls cannot
            // collide.
            return new Dictionary<string, string>
            {
                {".1.3.6.1.2.1.1.1.0", SnmpHelper.GetResponse(".1.3.6.1.2.1.1.1.0", printerDevice).ToString()},
                {".1.3.6.1.4.1.1240.2.3.4.1.4.0", SnmpHelper.GetResponse(".1.3.6.1.4.1.1240.2.3.4.1.4.0", printerDevice).ToString()},
                {".1.3.6.1.4.1.1240.2.3.4.6.5.0", SnmpHelper.GetResponse(".1.3.6.1.4.1.1240.2.3.4.6.5.0",printerDevice).ToString()},
                {".1.3.6.1.4.1.2435.2.4.3.1240.1.4.0", SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.4.3.1240.1.4.0", printerDevice).ToString()},

            };
        }
    }
}
