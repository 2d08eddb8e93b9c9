/*
 * Reads a set of firmware version strings from a Lexmark device over SNMP and returns them keyed
 * by the OID that was queried.
 */
using dalvaLin.Monitor.Business;
using FensaTra.SDK.Setup;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System.Collections.Generic;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels.Engines
{
    public class LexmarkFirmwareList : LexmarkStatistics
    {
        /// <summary>
        /// Sets the inherited _printerDevice that the debug line and every later SNMP query in
        /// LoadFirmWareVersions read.
        /// </summary>
        public LexmarkFirmwareList(PrinterDevice printerDevice)
        {
            this._printerDevice = printerDevice;
            AgentSDK.Log.Debug("Engine: Lexmark 2 requested from printer => " + _printerDevice.Model + " with ip => " + _printerDevice.IpAddressResolved);
        }

        /// <summary>
        /// Sends one SNMP request per OID through SnmpHelper.GetResponse, one after another in
        /// listed order, and maps each OID string to the ToString text of its response. There are
        /// twelve OIDs that share one prefix, with final indices 1, 2 and 4 to 13; index 3 is not
        /// requested. Each call builds a new dictionary, so nothing is cached. An exception from
        /// any query ends the call with no partial result.
        /// </summary>
        public Dictionary<string, string> LoadFirmWareVersions()
        {
            return new Dictionary<string, string>()
            {
               {".1.3.6.1.4.1.641.6.3.3.1.7.1.1", SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.1", _printerDevice).ToString()},
               {".1.3.6.1.4.1.641.6.3.3.1.7.1.2", SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.2", _printerDevice).ToString()},
               {".1.3.6.1.4.1.641.6.3.3.1.7.1.4", SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.4", _printerDevice).ToString()},
               {".1.3.6.1.4.1.641.6.3.3.1.7.1.5", SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.5", _printerDevice).ToString()},
               {".1.3.6.1.4.1.641.6.3.3.1.7.1.6", SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.6", _printerDevice).ToString()},
               {".1.3.6.1.4.1.641.6.3.3.1.7.1.7", SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.7", _printerDevice).ToString()},
               {".1.3.6.1.4.1.641.6.3.3.1.7.1.8", SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.8", _printerDevice).ToString()},
               {".1.3.6.1.4.1.641.6.3.3.1.7.1.9", SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.9", _printerDevice).ToString()},
               {".1.3.6.1.4.1.641.6.3.3.1.7.1.10",SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.10",_printerDevice).ToString()},
               {".1.3.6.1.4.1.641.6.3.3.1.7.1.11",SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.11",_printerDevice).ToString()},
               {".1.3.6.1.4.1.641.6.3.3.1.7.1.12",SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.12",_printerDevice).ToString()},
               {".1.3.6.1.4.1.641.6.3.3.1.7.1.13",SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.13",_printerDevice).ToString()},
            };

        }
        }
    }
