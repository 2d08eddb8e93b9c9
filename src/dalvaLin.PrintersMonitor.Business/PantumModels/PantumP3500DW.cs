/*
 * Keeps PantumStatistics counters and supplies for this model and reads the firmware version and
 * serial number from one SNMP byte-array response. Each getter queries the device itself, so the
 * array is fetched twice. The bytes are turned into hex pairs and then back into one character per
 * byte. Any failure, including a response too short for the needed positions, yields an empty
 * string.
 */
using dalvaLin.Monitor.Business;
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System;
using System.Collections.Generic;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.PantumModels
{
    public class PantumP3500DW : PantumStatistics
    {
        public PantumP3500DW(PrinterDevice printerDevice)
        {
            _printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {_printerDevice.Manufacturer}, {_printerDevice.Model}, {_printerDevice.IpAddressResolved}");
        }

        public override void LoadCountersList()
        {
            base.LoadCountersList();
            // Only the counter whose Type has the integer value 1000 gets Mono set to Total.
            foreach (var counter in _printerDevice.CountersList)
            {
                if ((int)counter.Type == 1000)
                {
                    counter.Mono = counter.Total;
                }
            }
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
        }

        public override string GetFirmwareVersion()
        {
            // A non-byte[] or null response becomes an empty array. BitConverter.ToString joins
            // bytes as hex pairs with dashes, so for example bytes 0x41 and 0x42 give "41-42" and
            // rows becomes ["41","42"].
            List<string> rows = new List<string>(BitConverter.ToString((SnmpHelper.GetResponseArray(".1.3.6.1.4.1.40093.1.1.3.16.1", _printerDevice) as byte[]) ?? []).Trim().Split('-'));
            string ret;
            try
            {
                ret = string.Empty;
                // This takes positions 0 to 6, seven characters, and converts each hex pair back
                // to its byte value and then to a char. For example, "41" becomes 65 and then 'A'.
                // A response with fewer than seven bytes throws and is caught below.
                for (int i = 0; i < 7; i++)
                {
                    ret += Convert.ToChar(Convert.ToUInt32(rows[i], 16));
                }
                return ret;
            }
            catch
            {
                return string.Empty;
            }
        }

        public override string GetSerialNumber()
        {
            List<string> rows = new List<string>(BitConverter.ToString((SnmpHelper.GetResponseArray(".1.3.6.1.4.1.40093.1.1.3.16.1", _printerDevice) as byte[]) ?? []).Trim().Split('-'));

            try
            {
                string ret = string.Empty;
                // This takes positions 84 to 93, ten characters, from the same kind of response.
                // Any response with fewer than 94 bytes throws on indexing and falls into the
                // catch.
                for (int i = 84; i < 94; i++)
                {
                    ret += Convert.ToChar(Convert.ToUInt32(rows[i], 16));
                }
                return ret;
            }
            catch
            {
                return string.Empty;
            }
        }
    }
}
