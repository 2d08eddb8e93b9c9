/*
 * Reads model-specific printer data over SNMP and refines the generic Lexmark results for one
 * device. The constructor binds the device that every method reads and writes. Firmware text is
 * built from ten pairs of SNMP queries. After the base class loads supplies, their types are
 * reassigned from localized description keywords. Supply serials can be filled from fixed SNMP
 * objects by matching descriptions. Counters come from two engine helpers run one after the other
 * on the same device.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels
{
    public class LexmarkXM7355 : LexmarkStatistics
    {
        /// <summary>
        /// Stores the device in the inherited field that every override here reads and writes, so
        /// it must be set before any other method runs; the debug line records which device is
        /// being read.
        /// </summary>
        public LexmarkXM7355(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;

            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override string GetFirmwareVersion()
        {
            try
            {
                // Each index from 1 to 10 contributes the values of two sibling objects, differing
                // only in the second-to-last arc (6, then 7), joined by a space; pairs are
                // separated by ¬ with none after the last, e.g. "A B¬C D¬...¬S T".
                return SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.1", printerDevice).ToString() + " "
                    + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.1", printerDevice).ToString() + "¬"
                    + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.2", printerDevice).ToString() + " "
                    + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.2", printerDevice).ToString() + "¬"
                    + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.3", printerDevice).ToString() + " "
                    + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.3", printerDevice).ToString() + "¬"
                    + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.4", printerDevice).ToString() + " "
                    + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.4", printerDevice).ToString() + "¬"
                    + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.5", printerDevice).ToString() + " "
                    + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.5", printerDevice).ToString() + "¬"
                    + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.6", printerDevice).ToString() + " "
                    + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.6", printerDevice).ToString() + "¬"
                    + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.7", printerDevice).ToString() + " "
                    + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.7", printerDevice).ToString() + "¬"
                    + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.8", printerDevice).ToString() + " "
                    + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.8", printerDevice).ToString() + "¬"
                    + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.9", printerDevice).ToString() + " "
                    + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.9", printerDevice).ToString() + "¬"
                    + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.10", printerDevice).ToString() + " "
                    + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.10", printerDevice).ToString();
            }
            catch
            {
                // A failure in any of the twenty queries discards the partial text and reports no
                // firmware at all rather than a truncated string.
                return string.Empty;
            }
        }
        public override void LoadSuppliesList()
        {
            // The base load fills printerDevice.SuppliesList first; this loop only retypes those
            // entries and leaves unmatched ones as the base set them.
            base.LoadSuppliesList();
            foreach (var item in printerDevice.SuppliesList)
            {
                // Matching is case-insensitive because each description is lowered first; the
                // phrases are the same maintenance-kit wording in several languages, e.g. "Kit de
                // Maintenance" lowers to a match and becomes Kit.
                if (item.Description.ToLower().Contains("maintenance kit") 
                    || item.Description.ToLower().Contains("kit de mantenimiento")
                    || item.Description.ToLower().Contains("kit de manutenção")
                    || item.Description.ToLower().Contains("kit de manteniment")
                    || item.Description.ToLower().Contains("kit de maintenance")
                    || item.Description.ToLower().Contains("zestaw konserwacyjny")
                    || item.Description.ToLower().Contains("vedlikeholdssett")
                    || item.Description.ToLower().Contains("vedligeholdelsessæt")
                    || item.Description.ToLower().Contains("kit di manutenzione"))
                {
                    item.Type = SupplyType.Kit;
                }
                // Checked after the kit test, so a description containing both a maintenance-kit
                // phrase and "adf kit" ends up as AdfKit.
                if (item.Description.ToLower().Contains("adf kit")
                    || item.Description.ToLower().Contains("kit adf"))
                {
                    item.Type = SupplyType.AdfKit;
                }
            }

        }

        /// <summary>
        /// Fills serials per supply category from one fixed SNMP object each, so every entry
        /// matching a category receives the same value; an entry matching none keeps its serial,
        /// and one matching several keeps the value from the last matching block.
        /// </summary>
        public void LoadSerialsbySNMP()
        {
            foreach (var item in printerDevice.SuppliesList)
            {
                if (item.Description.ToLower().Contains("imaging unit")
                    || item.Description.ToLower().Contains("unidad de imagen")
                    || item.Description.ToLower().Contains("unidade de imagem")
                    || item.Description.ToLower().Contains("unitat d’imatge")
                    || item.Description.ToLower().Contains("unité d'imagerie")
                    || item.Description.ToLower().Contains("jednostka obrazowania")
                    || item.Description.ToLower().Contains("bildeenhet")
                    || item.Description.ToLower().Contains("billeddannelse")
                    || item.Description.ToLower().Contains("unità di imaging")
                    )
                {
                    try
                    {
                        item.SerialNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.4.4.1.1.6.1.2", printerDevice).ToString();
                    }
                    catch
                    {
                        // A failed query clears the serial rather than leaving an old one, and
                        // does not stop the remaining entries from being processed.
                        item.SerialNumber = string.Empty;
                    }
                }
                if (item.Description.ToLower().Contains("black cartridge")
                    || item.Description.ToLower().Contains("cartucho negro")
                    || item.Description.ToLower().Contains("cartucho preto")
                    || item.Description.ToLower().Contains("cartutx negre")
                    || item.Description.ToLower().Contains("cartouche noire")
                    || item.Description.ToLower().Contains("czarny nabój")
                    || item.Description.ToLower().Contains("svart patron")
                    || item.Description.ToLower().Contains("sort patron")
                    || item.Description.ToLower().Contains("cartuccia nera")
                    )
                {
                    try
                    {
                        item.SerialNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.4.4.1.1.6.1.3", printerDevice).ToString();
                    }
                    catch
                    {
                        item.SerialNumber = string.Empty;
                    }
                }
                // Uses the same maintenance phrases as LoadSuppliesList, so the two methods agree
                // on which entries are kits; editing one list without the other would make them
                // diverge.
                if (item.Description.ToLower().Contains("maintenance kit")
                     || item.Description.ToLower().Contains("kit de mantenimiento")
                     || item.Description.ToLower().Contains("kit de manutenção")
                     || item.Description.ToLower().Contains("kit de manteniment")
                     || item.Description.ToLower().Contains("kit de maintenance")
                     || item.Description.ToLower().Contains("zestaw konserwacyjny")
                     || item.Description.ToLower().Contains("vedlikeholdssett")
                     || item.Description.ToLower().Contains("vedligeholdelsessæt")
                     || item.Description.ToLower().Contains("kit di manutenzione"))
                {
                    try
                    {
                        item.SerialNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.4.4.1.1.6.1.4", printerDevice).ToString();
                    }
                    catch
                    {
                        item.SerialNumber = string.Empty;
                    }
                }
            }
        }

        /// <summary>
        /// Does not call the base implementation; runs the default engine's counter load and then
        /// the scan engine's, both on the same device object, so anything the second writes follows
        /// the first.
        /// </summary>
        public override void LoadCountersList()
        {
            LexmarkDefaultModel lexmarkDefaultModel = new(printerDevice);
            lexmarkDefaultModel.LoadCountersList();

            LexmarkScan lexmarkScan = new(printerDevice);
            lexmarkScan.LoadCountersList();
        }
    }
}
