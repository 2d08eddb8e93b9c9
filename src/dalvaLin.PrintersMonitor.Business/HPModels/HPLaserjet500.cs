/*
 * Handles a monochrome HP LaserJet 500 MFP whose capability flags are hard-coded, with colour set
 * to false. LoadCountersList runs the shared default loader first and adds six counters read from
 * SNMP. It then discards any PRINTER_MONO and PRINTER_COLOR_DUPLEX entries and adds its own values
 * for those two types, so the order of these steps matters. LoadSuppliesList post-processes the
 * base supply list: it remaps one type, derives part numbers from description text, and sets
 * capacity and remaining status. GetFirmwareVersion joins two SNMP strings and returns an empty
 * string on any failure.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System.Linq;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    public class HPLaserjet500 : HPStatistics
    {
        public HPLaserjet500(PrinterDevice printerDevice)
        {
            device = printerDevice;
            AgentSDK.Log.Debug($"Reading => {device.Manufacturer}, {device.Model}, {device.IpAddressResolved}");
        }

        public override void GetIsCopier()
        {
            device.IsCopier = true;
        }

        public override void GetIsFax()
        {
            device.IsFax = true;
        }

        public override void GetIsColor()
        {
            device.IsColor = false;
        }

        public override void GetIsDuplex()
        {
            device.IsDuplex = true;
        }

        public override void GetIsScan()
        {
            device.IsScan = true;
        }

        public override void LoadCountersList()
        {
            // This must run first, because the removal loop below works on the counter list as
            // this loader leaves it.
            new HPDefaultModel(device).LoadCountersList();

            var impPageColor1 = new Counter(CounterType.IMP_PAGE_COLOR_1) // 11
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.13.2.0", device),
            };

            Statistic.AddCounter(device, impPageColor1);

            var impPageMono = new Counter(CounterType.IMP_PAGE_MONO) // 8
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.13.3.0", device),
            };

            Statistic.AddCounter(device, impPageMono);

            var impScans = new Counter(CounterType.SCAN) // 28
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.13.10.0", device),
            };

            Statistic.AddCounter(device, impScans);

            var printerBlack_Simplex = new Counter(CounterType.PRINTER_BLACK_SIMPLEX) // 7
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.13.25.0", device),
            };

            Statistic.AddCounter(device, printerBlack_Simplex);

            var printerColor_Simplex = new Counter(CounterType.PRINTER_COLOR_SIMPLEX) // 6
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.13.26.0", device),
            };

            Statistic.AddCounter(device, printerColor_Simplex);

            var copy1Color1 = new Counter(CounterType.COPY_COLOR_1) // 48
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.13.101.0", device),
            };

            Statistic.AddCounter(device, copy1Color1);

            // Looping over a ToList copy lets entries be removed from the live list without
            // breaking the enumeration. Every entry of either type is removed, not only the first
            // one.
            foreach (var count in device.CountersList.ToList())
            {
                if (count.Type.Equals(CounterType.PRINTER_MONO)
                  || count.Type.Equals(CounterType.PRINTER_COLOR_DUPLEX))
                {
                    device.CountersList.Remove(count);
                }
            }

            // Added after the removal, so this reading is the PRINTER_MONO value the list ends
            // with.
            var printerMono = new Counter(CounterType.PRINTER_MONO)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.2.2.1.62.0", device),
            };

            Statistic.AddCounter(device, printerMono);

            var printerColor = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.2.2.1.61.0", device);
            var printerBlack = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.2.2.1.90.0", device);

            // This total is derived rather than read: with 100 from the .61.0 OID, a PRINTER_MONO
            // total of 50 and 20 from the .90.0 OID, it is 170.
            var printerColorDuplex = new Counter(CounterType.PRINTER_COLOR_DUPLEX)
            {
                Total = printerColor + printerMono.Total + printerBlack,
            };

            Statistic.AddCounter(device, printerColorDuplex);
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            foreach (var supply in device.SuppliesList)
            {
                // Yellow toner entries are reclassified before the part number is worked out; all
                // other types pass through unchanged.
                if (supply.Type == SupplyType.TONER_YELLOW)
                {
                    supply.Type = SupplyType.THERMAL_FILM;
                }

                try
                {
                    // The part number is the last space-separated word. For "Black Cartridge
                    // AB123C", the tail " AB123C" is trimmed to "AB123C" and kept. With no space,
                    // index is -1, Substring throws, and the catch clears the part number.
                    var index = supply.Description.LastIndexOf(" ");
                    var count = supply.Description.Length - index;
                    var hpName = supply.Description.Substring(index, count).Trim();

                    // A word of 4 characters or fewer, or one containing "none" in any letter
                    // case, counts as no part number.
                    if (hpName.Length > 4 && !hpName.ToLower().Contains("none"))
                    {
                        supply.PartNumber = hpName;
                    }
                    else
                    {
                        supply.PartNumber = string.Empty;
                    }
                }
                catch
                {
                    supply.PartNumber = string.Empty;
                }

                // Every supply gets the same fixed MaxCapacity of -2, whichever branch set its
                // part number.
                supply.MaxCapacity = -2;

                // For unit 19, the remaining status is copied straight from Level; every other
                // unit goes through CalcStatusSupply.
                if (supply.Unit == 19)
                {
                    supply.StatusRemain = supply.Level;
                }
                else
                {
                    supply.CalcStatusSupply();
                }
            }
        }

        public override string GetFirmwareVersion()
        {
            try
            {
                // Here the .5.0 value comes first in the joined string. A failed read, or a
                // decoded value shorter than two characters, lands in the catch and yields an
                // empty string.
                var hexData1 = SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.5.0", device);
                var firmareVersion1 = HexToString(hexData1).Remove(0, 2);

                var hexData2 = SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.6.0", device);
                var firmareVersion2 = HexToString(hexData2).Remove(0, 2);

                return firmareVersion1 + "¬" + firmareVersion2;
            }
            catch
            {
                return string.Empty;
            }
        }
    }
}
