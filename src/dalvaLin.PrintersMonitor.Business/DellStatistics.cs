/*
 * Chooses the Dell statistics engine for a device by its lowercased model name, and reads the
 * serial number through Dell-specific SNMP queries. GetDellInstance loads the model name first,
 * maps a few names to their subclasses (several names share one engine), and gives every other
 * name DellDefaultModel. Counter and supply loading are forwarded unchanged to the base class.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.DellModels;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.DellModels.Engines;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers
{
    public abstract class DellStatistics : Statistic
    {
        internal static DellStatistics GetDellInstance(PrinterDevice printerDevice)
        {
            LoadModelName(ref printerDevice);

            DellStatistics dellEngine = new DellDefaultModel(printerDevice);

            // Matching is an exact lowercase match, so "B5465dnf" selects DellB5465. The switch
            // always replaces the DellDefaultModel assigned above.
            switch (printerDevice.Model.ToLower())
            {
                case "2330dn":
                case "2350dn":
                case "1720dn":
                    dellEngine = new Dell2330dn(printerDevice);
                    break;
                case "b5465d":
                case "b5465dnf":
                case "b5465dn":
                case "b5465de":
                case "b5465":
                    dellEngine = new DellB5465(printerDevice);
                    break;
                case "color laser 5110cn":
                    dellEngine = new DellColor5110cn(printerDevice);
                    break;
                case "c2665dnf color mfp":
                    dellEngine = new DellC2665dnf(printerDevice);
                    break;
                case "5130cdn color laser":
                    dellEngine = new Dell5130cdn(printerDevice);
                    break;
                default:
                    dellEngine = new DellDefaultModel(printerDevice);
                    break;
            }

            return dellEngine;
        }

        public override void LoadCountersList()
        {
            base.LoadCountersList();
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
        }

        /// <summary>
        /// Reads the first SNMP object and cleans it with ClearSerialNumber. If nothing but spaces
        /// remains, reads a second object and drops its first two characters, so "AB123456" becomes
        /// "123456".
        /// </summary>
        public override string GetSerialNumber()
        {
             DoMention($"{printerDevice.Identify()} using Dell's serial loader.");

            string text = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.5.1.1.17.1", printerDevice).ToString();

            text = ClearSerialNumber(text);

            if (text.Replace(" ", string.Empty).Length == 0)
            {
                text = SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.3.0", printerDevice).ToString();
                // A fallback reply of two characters or fewer is kept as it is, and the fallback
                // value is not passed through ClearSerialNumber.
                if (text.Length > 2)
                {
                    text = text.Substring(2);
                }
            }

            // Treats a placeholder made only of x characters, such as "XXXXXXXX", as no serial.
            // The returned text itself is not trimmed.
            if (text.Trim().ToLower().Replace("x", string.Empty).Length == 0)
            {
                text = string.Empty;
            }

            return text;
        }
    }
}
