/*
 * Selects the Develop statistics engine for a device after correcting its model name.
 * GetDevelopInstance loads the model name and lets GetCorrectModelName swap certain engine codes
 * for a name read from the device. It then maps the lowercased result to an engine.
 * DevelopDefaultEngine covers the ineo+ 458/558/308/227 labels and any unmatched name, and the
 * factory returns the engine typed as Statistic.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.DevelopModels;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.DevelopModels.Engines;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers
{
    public abstract class DevelopStatistics : Statistic
    {
        internal static Statistic GetDevelopInstance(PrinterDevice printerDevice)
        {
            LoadModelName(ref printerDevice);
            // Must follow LoadModelName, because it inspects and may overwrite
            // printerDevice.Model, and the switch then sees the corrected name.
            GetCorrectModelName(printerDevice);
            DevelopStatistics developEngine = null!;

            // A corrected name reaches a specific engine only if the device's reply, after
            // cleanup, lowercases exactly to a label such as "generic 30c-9". Anything else gets
            // the default engine.
            switch (printerDevice.Model.ToLower())
            {
                case "ineo+ 458":
                case "ineo+ 558":
                case "ineo+ 308":
                case "ineo+ 227":
                    developEngine = new DevelopDefaultEngine(printerDevice!);
                    break;
                case "color mf30-1":
                    developEngine = new DevelopColorMF30(printerDevice);
                    break;
                case "ineo+ 280":
                    developEngine = new DevelopIneo280(printerDevice);
                    break;
                case "ineo+ 3351":
                    developEngine = new DevelopIneo3351(printerDevice);
                    break;
                case "generic 30c-9":
                    developEngine = new DevelopGeneric30c9(printerDevice);
                    break;
                case "ineo+ 258":
                    developEngine = new DevelopIneo258(printerDevice);
                    break;
                default:
                    developEngine = new DevelopDefaultEngine(printerDevice!);
                    break;
            }

            return developEngine;
        }

        /// <summary>
        /// Each test is a case-insensitive substring check on Model. A match replaces Model with
        /// text queried from the device, with the manufacturer string removed and whitespace
        /// trimmed. The checks run in sequence on the current Model, so a replacement that contains
        /// a later pattern triggers another query and replacement.
        /// </summary>
        private static void GetCorrectModelName(PrinterDevice printerDevice)
        {
            if (printerDevice.Model.ToLower().Contains("45c-9"))
            {
                // Reads the standard system description object (sysDescr). string.Replace is
                // case-sensitive, so the manufacturer is only removed when its casing in the reply
                // matches printerDevice.Manufacturer.
                printerDevice.Model = SnmpHelper.GetResponse(".1.3.6.1.2.1.1.1.0", printerDevice).ToString().Replace(printerDevice.Manufacturer, string.Empty).Trim();
            }
            if (printerDevice.Model.ToLower().Contains("45c-5"))
            {
                printerDevice.Model = SnmpHelper.GetResponse(".1.3.6.1.2.1.1.1.0", printerDevice).ToString().Replace(printerDevice.Manufacturer, string.Empty).Trim();
            }
            if (printerDevice.Model.ToLower().Contains("55c-9"))
            {
                printerDevice.Model = SnmpHelper.GetResponse(".1.3.6.1.2.1.1.1.0", printerDevice).ToString().Replace(printerDevice.Manufacturer, string.Empty).Trim();
            }
            if (printerDevice.Model.ToLower().Contains("30c-9"))
            {
                printerDevice.Model = SnmpHelper.GetResponse(".1.3.6.1.2.1.1.1.0", printerDevice).ToString().Replace(printerDevice.Manufacturer, string.Empty).Trim();
            }
            if (printerDevice.Model.ToLower().Contains("22c-8"))
            {
                printerDevice.Model = SnmpHelper.GetResponse(".1.3.6.1.2.1.1.1.0", printerDevice).ToString().Replace(printerDevice.Manufacturer, string.Empty).Trim();
            }
            if (printerDevice.Model.ToLower().Contains("mf335-1"))
            {
                // This branch removes every uppercase "C" from the reply instead of the
                // manufacturer name, then trims.
                printerDevice.Model = SnmpHelper.GetResponse(".1.3.6.1.2.1.1.1.0", printerDevice).ToString().Replace("C", string.Empty).Trim();
            }
            if (printerDevice.Model.ToLower().Contains("25c-9"))
            {
                printerDevice.Model = SnmpHelper.GetResponse(".1.3.6.1.2.1.1.1.0", printerDevice).ToString().Replace(printerDevice.Manufacturer, string.Empty).Trim();
            }
            // The last two patterns read model text from vendor-specific objects instead of the
            // system description used above.
            if (printerDevice.Model.ToLower().Contains("28c-1"))
            {
                printerDevice.Model = SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.3.5.2.2.0", printerDevice).ToString().Replace(printerDevice.Manufacturer, string.Empty).Trim();
            }
            if (printerDevice.Model.ToLower().Contains("mf335-2"))
            {
                printerDevice.Model = SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.1.6.2.1.0", printerDevice).ToString().Replace(printerDevice.Manufacturer, string.Empty).Trim();
            }
        }
    }
}
