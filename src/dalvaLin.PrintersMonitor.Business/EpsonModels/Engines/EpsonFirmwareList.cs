/*
 * Reads ten Epson firmware OIDs that end in .1 to .10 and returns them as a dictionary. Each key
 * is the queried OID and each value is the response text. Unlike the other engines, it writes
 * nothing to the device and only returns the result. The constructor must store the device first,
 * because every query uses it.
 */
using System.Collections.Generic;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using dalvaLin.Monitor.Business;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels.Engines;

/// <summary>
/// Collects the raw firmware strings of ten Epson OIDs keyed by the OID itself.
/// </summary>
public class EpsonFirmwareList: EpsonStatistics
{
    /// <summary>
    /// The device stored here is the SNMP target for all ten reads; the log call reads its
    /// properties, so a null device throws at once.
    /// </summary>
    public EpsonFirmwareList(PrinterDevice printerDevice)
    {
        this.printerDevice = printerDevice;
        AgentSDK.Log.Debug("Engine: Epson 5 requested from printer => " + this.printerDevice.Model + " with ip => " + this.printerDevice.IpAddressResolved);
    }

    /// <summary>
    /// Each OID is queried on its own; a failure or null response on any of them leaves the method
    /// before the dictionary is returned.
    /// </summary>
    public Dictionary<string, string> LoadFirmWareVersions()
    {
         // The initializer queries the OIDs one by one in the order listed, .1 through .10. The
         // keys are distinct literals, so no duplicate-key error can occur. A caller looks up the
         // full dotted string, e.g. ".1.3.6.1.4.1.1248.1.2.2.2.1.1.2.1.10" for the last entry.
         return new Dictionary<string, string>
         {
             { ".1.3.6.1.4.1.1248.1.2.2.2.1.1.2.1.1", SnmpHelper.GetResponse(".1.3.6.1.4.1.1248.1.2.2.2.1.1.2.1.1",printerDevice).ToString()},
             { ".1.3.6.1.4.1.1248.1.2.2.2.1.1.2.1.2", SnmpHelper.GetResponse(".1.3.6.1.4.1.1248.1.2.2.2.1.1.2.1.2",printerDevice).ToString()},
             { ".1.3.6.1.4.1.1248.1.2.2.2.1.1.2.1.3", SnmpHelper.GetResponse(".1.3.6.1.4.1.1248.1.2.2.2.1.1.2.1.3",printerDevice).ToString()},
             { ".1.3.6.1.4.1.1248.1.2.2.2.1.1.2.1.4", SnmpHelper.GetResponse(".1.3.6.1.4.1.1248.1.2.2.2.1.1.2.1.4",printerDevice).ToString()},
             { ".1.3.6.1.4.1.1248.1.2.2.2.1.1.2.1.5", SnmpHelper.GetResponse(".1.3.6.1.4.1.1248.1.2.2.2.1.1.2.1.5",printerDevice).ToString()},
             { ".1.3.6.1.4.1.1248.1.2.2.2.1.1.2.1.6", SnmpHelper.GetResponse(".1.3.6.1.4.1.1248.1.2.2.2.1.1.2.1.6",printerDevice).ToString()},
             { ".1.3.6.1.4.1.1248.1.2.2.2.1.1.2.1.7", SnmpHelper.GetResponse(".1.3.6.1.4.1.1248.1.2.2.2.1.1.2.1.7",printerDevice).ToString()},
             { ".1.3.6.1.4.1.1248.1.2.2.2.1.1.2.1.8", SnmpHelper.GetResponse(".1.3.6.1.4.1.1248.1.2.2.2.1.1.2.1.8",printerDevice).ToString()},
             { ".1.3.6.1.4.1.1248.1.2.2.2.1.1.2.1.9", SnmpHelper.GetResponse(".1.3.6.1.4.1.1248.1.2.2.2.1.1.2.1.9",printerDevice).ToString()},
             { ".1.3.6.1.4.1.1248.1.2.2.2.1.1.2.1.10",SnmpHelper.GetResponse(".1.3.6.1.4.1.1248.1.2.2.2.1.1.2.1.10",printerDevice).ToString()}
         };
    }
}
