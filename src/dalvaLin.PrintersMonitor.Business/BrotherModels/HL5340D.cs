/*
 * Builds a device's supplies list from the vendor maintenance table, and other model readers also
 * run it on the same device as their supplies source. The table is first read as text, and empty
 * text falls back to the base loader. Text without an ff token is re-read as raw bytes, rendered
 * as dash-separated hex, and some 20 bytes after the 01-02, 01-03 and 01-04 prefixes are rewritten
 * to 00. The resulting hex tokens are parsed into bytes and handed to PrivateMibInfoMaintenance,
 * whose parsed list becomes the device's supplies.
 */
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System;
using System.Collections.Generic;
using System.Linq;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels
{
    public class HL5340D : BrotherStatistics
    {
        public HL5340D(Monitor.Business.PrinterDevice printerDevice)
        {
            _device = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {_device.Manufacturer}, {_device.Model}, {_device.IpAddressResolved}");
        }


        public override void LoadSuppliesList()
        {
            string privateMibInfoMaintenanceValue =
                SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.8.0", _device).ToString();

            // An empty or whitespace-only answer means there is no table to decode, so the base
            // loader fills the list instead.
            if (privateMibInfoMaintenanceValue.Trim() == string.Empty)
            {
                base.LoadSuppliesList();
                return;
            }

            try
            {
                string[] privateMibInfoMaintenanceValueSplit = null;
                if (!privateMibInfoMaintenanceValue.ToLower().Contains(" ff") && !privateMibInfoMaintenanceValue.ToLower().Contains("-ff"))
                {
                    privateMibInfoMaintenanceValue =
                        BitConverter.ToString(SnmpHelper.GetResponseArray(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.8.0", _device) as byte[]).Trim();
                    // Longer patterns go first; applying 01-04-20 first would turn 01-04-20-20-20
                    // into 01-04-00-20-20, which the longer rules no longer match.
                    privateMibInfoMaintenanceValue = privateMibInfoMaintenanceValue
                        .Replace("01-04-20-20-20", "01-04-00-00-00")
                        .Replace("01-04-20-20", "01-04-00-00")
                        .Replace("01-04-20", "01-04-00");

                    privateMibInfoMaintenanceValue = privateMibInfoMaintenanceValue
                        .Replace("01-03-20-20", "01-03-00-00")
                        .Replace("01-03-20", "01-03-00");

                    privateMibInfoMaintenanceValue = privateMibInfoMaintenanceValue
                        .Replace("01-02-20", "01-02-00");
                }

                // The text is split on dashes, and on spaces when that yields a single token.
                privateMibInfoMaintenanceValueSplit = privateMibInfoMaintenanceValue.Trim().Split('-');
                if (privateMibInfoMaintenanceValueSplit.Length == 1)
                {
                    privateMibInfoMaintenanceValueSplit = privateMibInfoMaintenanceValue.Trim().Split(' ');
                }

                List<byte> privateMibInfoMaintenanceValueArray = new List<byte>();
                foreach (string byteValue in privateMibInfoMaintenanceValueSplit)
                {
                    // A token that is not one hex byte throws; the rethrowing catch passes the
                    // exception to the caller and the supplies list is left as it was.
                    privateMibInfoMaintenanceValueArray.Add(byte.Parse(byteValue, System.Globalization.NumberStyles.HexNumber));
                }

                var privateMibInfoMaintenance = new BrotherModels.Engines.PrivateMibInfoMaintenance(privateMibInfoMaintenanceValueArray);
                privateMibInfoMaintenance.DoParser();
                // The device's list is replaced by the parser's list rather than added to.
                _device.SuppliesList = privateMibInfoMaintenance.SuppliesList;
            }
            catch
            {
                throw;
            }
        }
    }
}
