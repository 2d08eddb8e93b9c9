/*
 * Collects a set of firmware-related values from a Ricoh device into a dictionary keyed by the OID
 * each value was read from. Each entry is a separate SnmpHelper.GetResponse call against the
 * _printerDevice set in the constructor, converted with ToString. The caller gets all seven
 * entries at once and cannot ask for individual ones.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System.Collections.Generic;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels.Engines
{
    public class RicohFirmwareList : RicohStatistics
    {
        public RicohFirmwareList(PrinterDevice printerDevice)
        {
            _printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Engine: Ricoh 9 requested from printer => {_printerDevice.Model} with ip => {_printerDevice.IpAddressResolved}");
        }

        public Dictionary<string, string> LoadFirmWareVersions()
        {
            // The keys must stay distinct because a collection initializer calls Add, which throws
            // on a duplicate key. Each key is the same OID string passed to its own query, so the
            // key shows exactly where the value came from. There are seven queries, run one after
            // another when this method is called.
            return new Dictionary<string, string>() { { ".1.3.6.1.4.1.367.3.2.1.1.1.2.0", SnmpHelper.GetResponse(".1.3.6.1.4.1.367.3.2.1.1.1.2.0", _printerDevice).ToString() },
                                                      { ".1.3.6.1.4.1.367.3.2.1.2.20.1.2.1.1.2", SnmpHelper.GetResponse(".1.3.6.1.4.1.367.3.2.1.2.20.1.2.1.1.2", _printerDevice).ToString() },
                                                      { ".1.3.6.1.4.1.367.3.2.1.2.16.29.2.1.1.1", SnmpHelper.GetResponse(".1.3.6.1.4.1.367.3.2.1.2.16.29.2.1.1.1", _printerDevice).ToString() },
                                                      { ".1.3.6.1.4.1.367.3.2.1.2.21.1.2.1.1.1", SnmpHelper.GetResponse(".1.3.6.1.4.1.367.3.2.1.2.21.1.2.1.1.1", _printerDevice).ToString() },
                                                      { ".1.3.6.1.2.1.43.15.1.1.6.1.3", SnmpHelper.GetResponse(".1.3.6.1.2.1.43.15.1.1.6.1.3", _printerDevice).ToString() },
                                                      { ".1.3.6.1.2.1.43.15.1.1.6.1.4", SnmpHelper.GetResponse(".1.3.6.1.2.1.43.15.1.1.6.1.4", _printerDevice).ToString() },
                                                      { ".1.3.6.1.2.1.43.15.1.1.6.1.5", SnmpHelper.GetResponse(".1.3.6.1.2.1.43.15.1.1.6.1.5", _printerDevice).ToString() } };
        }
    }
}
