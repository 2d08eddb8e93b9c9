/*
 * Handles an HP LaserJet 500 colour printer, with fixed flags that mark it as colour and duplex
 * and not as copier, fax or scanner. Firmware and serial number come from SNMP strings with their
 * first two characters dropped. Counters come from two shared engines run in turn. Supplies come
 * from the base loader, followed by a pass that fills part numbers from per-supply SNMP values,
 * rewrites one supply's level fields and remaps two types. The private CleanPartNumber helper
 * keeps the last space-separated word of a returned string.
 */
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using dalvaLin.Monitor.Business.Supplies;
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    public class HPLaserjet500Color : HPStatistics
    {
        public HPLaserjet500Color(PrinterDevice printerDevice)
        {
            device = printerDevice;
            AgentSDK.Log.Debug($"Reading => {device.Manufacturer}, {device.Model}, {device.IpAddressResolved}");
        }

        public override void GetIsCopier()
        {
            device.IsCopier = false;
        }
        public override void GetIsFax()
        {
            device.IsFax = false;
        }

        public override void GetIsColor()
        {
            device.IsColor = true;
        }
        public override void GetIsDuplex()
        {
            device.IsDuplex = true;
        }
        public override void GetIsScan()
        {
            device.IsScan = false;
        }

        public override string GetFirmwareVersion()
        {
            try
            {
                // Any failure in either read or in Remove returns an empty string rather than a
                // partial version.
                var hexData1 = SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.5.0", device).ToString();
                var firmareVer1 = HexToString(hexData1).Remove(0, 2);

                var hexData2 = SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.6.0", device).ToString();
                var firmareVer2 = HexToString(hexData2).Remove(0, 2);

                return firmareVer1 + "¬" + firmareVer2;
            }
            catch
            {
                return string.Empty;
            }
        }

        public override string GetSerialNumber()
        {
            var result = SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.3.0", device);
            var s = HexToString(result);
            // This method has no try block. A value of two characters or fewer is returned as
            // decoded, and only a longer one loses its first two characters, so "ab1234" becomes
            // "1234".
            if (s.Length > 2)
            {
                s = s.Substring(2);
            }
            return s;
        }

        public override void LoadCountersList()
        {
            new HPFutureSmartDefault(device).LoadCountersList();
            new HPNewA4Units(device).LoadCountersList();
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            foreach (var supply in device.SuppliesList)
            {
                // Colour toners are matched by their lower-cased colorant name to a fixed OID
                // whose last arc is 1 for black, 2 for cyan, 3 for magenta and 4 for yellow. A
                // KIT_MATTE supply with any other colorant keeps its part number.
                if (supply.Type == SupplyType.KIT_MATTE && supply.ColorantValue.ToLower().Equals("black"))
                {
                    var data = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.1", device).ToString();
                    supply.PartNumber = CleanPartNumber(data);

                }
                if (supply.Type == SupplyType.KIT_MATTE && supply.ColorantValue.ToLower().Equals("cyan"))
                {
                    var data = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.2", device).ToString();
                    supply.PartNumber = CleanPartNumber(data);

                }
                if (supply.Type == SupplyType.KIT_MATTE && supply.ColorantValue.ToLower().Equals("magenta"))
                {
                    var data = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.3", device).ToString();
                    supply.PartNumber = CleanPartNumber(data);

                }
                if (supply.Type == SupplyType.KIT_MATTE && supply.ColorantValue.ToLower().Equals("yellow"))
                {
                    var data = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.4", device).ToString();
                    supply.PartNumber = CleanPartNumber(data);

                }
                // This supply takes its part number from the arc-6 OID, gets fixed level values,
                // and becomes WASTE_TONER. The checks that follow see the new type, so it is not
                // remapped again.
                if (supply.Type == SupplyType.BLISTER)
                {
                    var data = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.6", device).ToString();
                    supply.PartNumber = CleanPartNumber(data);

                    supply.MaxCapacity = -2;
                    supply.StatusRemain = -3;

                    supply.Level = -3;
                    supply.Type = SupplyType.WASTE_TONER;

                }
                // Because the type checks run in sequence, this remap applies only to supplies
                // that reached this point with the OUTPUT_PAPER_TRAY type.
                if (supply.Type == SupplyType.OUTPUT_PAPER_TRAY)
                {
                    supply.Type = SupplyType.PANEL_FILTER;
                }
            }
        }

        /// <summary>
        /// Returns the last space-separated token, so "Black Cartridge AB123C" gives "AB123C". A
        /// string with no space comes back whole, and a string ending in a space gives an empty
        /// string.
        /// </summary>
        private string CleanPartNumber(string partNumber)
        {
            var parts = partNumber.Split(' ');
            return parts[parts.Length - 1];
        }
    }
}
