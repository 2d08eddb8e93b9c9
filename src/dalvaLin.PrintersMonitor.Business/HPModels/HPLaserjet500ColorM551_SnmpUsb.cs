/*
 * Handles the HP LaserJet 500 color M551 read over SNMP. The constructor overwrites the device's
 * model name, so the log line and every later step use that fixed name. The flags mark it as
 * colour and duplex only. Serial number and firmware strip two leading characters from SNMP
 * strings and fall back to an empty string on failure. Supplies come from the base loader,
 * followed by a pass that looks up colour-toner part numbers by OID and remaps types from
 * description text; counters come only from the shared default loader.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    public class HPLaserjet500ColorM551_SnmpUsb : HPStatistics
    {
        public HPLaserjet500ColorM551_SnmpUsb(PrinterDevice printerDevice)
        {
            device = printerDevice;
            device.Model = "LaserJet 500 color M551";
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

        public override string GetSerialNumber()
        {
            try
            {
                var hexData1 = SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.3.0", device).ToString();
                // If the response decodes to fewer than two characters, Remove throws and the
                // catch turns that into an empty serial number.
                return HexToString(hexData1).Remove(0, 2);
            }
            catch
            {
                return string.Empty;
            }

        }
        public override string GetFirmwareVersion()
        {
            try
            {
                var hexData1 = SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.5.0", device).ToString();
                var firmareVer1 = HexToString(hexData1);
                firmareVer1 = firmareVer1.Remove(0, 2);// remove x
                var hexData2 = SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.6.0", device).ToString();
                var firmareVer2 = HexToString(hexData2);
                firmareVer2 = firmareVer2.Remove(0, 2);// remove x

                return firmareVer1 + "¬" + firmareVer2;
            }
            catch
            {
                return string.Empty;
            }
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            foreach (var supply in device.SuppliesList)
            {
                // Each colorant maps to its own OID through GetPartNumber, with last arc 1 for
                // black, 2 for cyan, 3 for magenta and 4 for yellow. A KIT_MATTE supply with any
                // other colorant is left unchanged.
                if (supply.Type == SupplyType.KIT_MATTE)
                {
                    if (supply.ColorantValue.ToLower().Equals("yellow"))
                        supply.PartNumber = this.GetPartNumber(".1.3.6.1.2.1.43.11.1.1.6.1.4");

                    if (supply.ColorantValue.ToLower().Equals("cyan"))
                        supply.PartNumber = this.GetPartNumber(".1.3.6.1.2.1.43.11.1.1.6.1.2");

                    if (supply.ColorantValue.ToLower().Equals("magenta"))
                        supply.PartNumber = this.GetPartNumber(".1.3.6.1.2.1.43.11.1.1.6.1.3");

                    if (supply.ColorantValue.ToLower().Equals("black"))
                        supply.PartNumber = this.GetPartNumber(".1.3.6.1.2.1.43.11.1.1.6.1.1");
                }


                // The two description checks are independent and case-insensitive. A description
                // holding both phrases ends as COLLECTION_UNIT, because that check runs second.
                if (supply.Description.ToLower().Contains("kit do fusor"))
                    supply.Type = SupplyType.PANEL_FILTER;


                // The toner collection unit also takes its part number from the arc-6 OID and gets
                // a fixed MaxCapacity of -2.
                if (supply.Description.ToLower().Contains("unidade de coleta de toner"))
                {
                    supply.Type = SupplyType.COLLECTION_UNIT;
                    supply.PartNumber = this.GetPartNumber(".1.3.6.1.2.1.43.11.1.1.6.1.6");
                    supply.MaxCapacity = -2;
                }
            }
        }

        public override void LoadCountersList()
        {
            new HPDefaultModel(device).LoadCountersList();
        }

        /// <summary>
        /// Returns the response from its first "hp" onward: the match is case-insensitive, but the
        /// text is cut from the original, so "Toner HP AB12" becomes "HP AB12". With no "hp",
        /// IndexOf is -1, Substring throws, and an empty string is returned.
        /// </summary>
        private string GetPartNumber(string oid)
        {
            try
            {
                var data = SnmpHelper.GetResponse(oid, device).ToString();
                var hp = data.ToLower().IndexOf("hp");
                data = data.Substring(hp, data.Length - hp);
                return data;

            }
            catch
            {
                return string.Empty;
            }

        }
    }
}
