/*
 * Fixes this colour MFP's capability flags to true without querying the device, and builds the
 * firmware string from two SNMP reads joined into one value. Counters come from three shared
 * engine loaders run one after another. Supplies are loaded by the base class and then
 * post-processed: part numbers are split out of descriptions and supply types are remapped from
 * localized description text. Every method writes into the device object set in the constructor,
 * so the constructor must run before any of them.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    public class HPLaserJet500ColorMFPM575 : HPStatistics
    {
        public HPLaserJet500ColorMFPM575(PrinterDevice printerDevice)
        {
            device = printerDevice;
            AgentSDK.Log.Debug($"Reading => {device.Manufacturer}, {device.Model}, {device.IpAddressResolved}");
        }

        public override void GetIsDuplex()
        {
            device.IsDuplex = true;
        }

        public override void GetIsColor()
        {
            device.IsColor = true;
        }

        public override void GetIsCopier()
        {
            device.IsCopier = true;
        }

        public override void GetIsFax()
        {
            device.IsFax = true;
        }

        public override void GetIsScan()
        {
            device.IsScan = true;
        }

        public override string GetFirmwareVersion()
        {
            // The two readings are joined with "¬" between them, with the .6.0 value first. No try
            // block wraps this method, so if a decoded value is shorter than two characters, the
            // Remove call throws to the caller.
            var fw1 = SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.6.0", device).ToString();
            var firmareVer1 = HexToString(fw1);
            firmareVer1 = firmareVer1.Remove(0, 2);// remove x

            var fw2 = SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.5.0", device).ToString();
            var firmareVer2 = HexToString(fw2);
            firmareVer2 = firmareVer2.Remove(0, 2);// remove x          

            return firmareVer1 + "¬" + firmareVer2;
        }

        public override void LoadCountersList()
        {
            // Each engine adds its own counters to the same device, in this order.
            new HPFutureSmartDefault(device).LoadCountersList();
            new HPDuplexEngine(device).LoadCountersList();
            new HPScan(device).LoadCountersList();
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            foreach (var supply in device.SuppliesList)
            {
                try
                {
                    // Only supplies without a part number are split; a part number that is already
                    // set is kept as it is.
                    if (string.IsNullOrEmpty(supply.PartNumber))
                    {
                        // If the description lacks "(" or ")", IndexOf returns -1 and Substring
                        // throws before anything is assigned. The catch then leaves the supply
                        // with its empty part number and its full description.
                        var start = supply.Description.IndexOf("(");
                        var end = supply.Description.IndexOf(")");
                        // For "Toner (AB123C)", start is 6 and end is 13. Substring gives
                        // "(AB123C", the Replace calls leave "AB123C", and Remove deletes the 8
                        // characters "(AB123C)", leaving "Toner ".
                        supply.PartNumber = supply.Description.Substring(start, end - start).Trim();
                        supply.PartNumber = supply.PartNumber.Replace("(", "").Replace(")", "").Trim();
                        supply.Description = supply.Description.Remove(start, end - start + 1);
                    }
                }
                catch
                {
                    // ignore
                }

                // The type checks run in sequence on the already-updated supply, so a description
                // matching several phrases ends with the type of the last matching block.
                if (supply.Type == SupplyType.KIT_MATTE)
                {
                    supply.Type = SupplyType.TONER_BLACK;
                }

                // Matching is case-insensitive through ToLower. It runs on the description after
                // the bracketed part number has been cut out.
                if (supply.Description.ToLower().Contains("kit de fusor") ||
                  supply.Description.ToLower().Contains("kit do fusor"))
                {
                    supply.Type = SupplyType.PANEL_FILTER;
                }

                if (supply.Description.ToLower().Contains("unidad de recogida") ||
                  supply.Description.ToLower().Contains("unidade de coleta"))
                {
                    supply.Type = SupplyType.COLLECTION_UNIT;
                }

                if (supply.Description.ToLower().Contains("kit del alimentador de documentos") ||
                  supply.Description.ToLower().Contains("limpiar rodillos") ||
                  supply.Description.ToLower().Contains("kit aliment.") ||
                  supply.Description.ToLower().Contains("limpar cilindros"))
                {
                    supply.Type = SupplyType.THERMAL_FILM;
                }

            }
        }
    }
}
