/*
 * Gathers supply and usage data for one printer from SNMP reads and from an HP XML usage document.
 * LoadSuppliesList works in two passes. The first pass reads supply descriptions at odd indexes 1,
 * 3, 5, … and passes each non-empty one to Statistic.AddSupply, stopping at the first failed read
 * or empty text. The second pass walks printerDevice.SuppliesList by position and fills in the
 * colorant, capacity, unit, type, level, part number and serial of each entry, with capacity and
 * level taken from even indexes and doubled. LoadCountersList builds two counters by summing
 * values from the GetOpenUsage document, each scaled by 100.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Helpers;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using JalvaTec.Core.Net.Protocols.SNMP.SnmpV3;
using System;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    /// <summary>
    /// Uses the printerDevice field, the OidDescriptionInitial prefix and HexToString from
    /// HPStatistics. The constructor only stores and logs the device, and nothing is read until a
    /// Load method is called.
    /// </summary>
    public class DesignJetL25500 : HPStatistics
    {
        #region Class Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="DesignJetL25500"/> class.
        /// </summary>
        /// <param name="printerDevice">The printer device.</param>
        public DesignJetL25500(PrinterDevice printerDevice)
        {
            base.printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {printerDevice.Manufacturer}, {printerDevice.Model}, {printerDevice.IpAddressResolved}");
        }
        #endregion Class Constructors

        #region Public overriding instance void loads
        /// <summary>
        /// Loads the supplies list.
        /// </summary>
        public override void LoadSuppliesList()
        {
            #region Supplies
            // Description indexes start at 1 and step by 2, so they run 1, 3, 5, …, while the
            // second pass addresses each supply by its list position.
            int count = 1;
            string oidDescription;
            while (true)
            {
                var supply = new Monitor.Business.Supplies.Supply();

                // Any exception from the read or the decoding ends the first pass, and supplies
                // added before it stay in place.
                try
                {

                    oidDescription = OidDescriptionInitial + count.ToString();
                    object objectSnmp = SnmpHelper.GetResponse(oidDescription, printerDevice);

                    // A plain string is taken as is, while an OctetString goes through
                    // HexToString. Both branches then apply the same three character
                    // substitutions.
                    if (objectSnmp is string)
                    {
                        supply.Description = objectSnmp.ToString();
                        supply.Description = supply.Description.Replace("?", "ç").Replace("‡", "ç").Replace("Æ", "ã");
                    }
                    else if (objectSnmp is OctetString)
                    {
                        if (objectSnmp is OctetString)
                        {
                            supply.Description = HexToString(objectSnmp);
                        }
                        supply.Description = supply.Description.Replace("?", "ç").Replace("‡", "ç").Replace("Æ", "ã");

                    }

                }
                catch
                {
                    break;
                }
                // An empty description ends the pass in the same way a failed read does.
                if (supply.Description.Length == 0)
                    break;
                Statistic.AddSupply(printerDevice, supply);
                // Worked indexes: the supply at list position 0 was described at index 1, and its
                // colorant is read at 1 and its capacity at 2. Position 1 was described at 3, with
                // its colorant read at 2 and its capacity at 4.
                count += 2;
            }

            // Colorant reads append i + 1 to their prefix, while capacity, unit, type and level
            // append (i + 1) * 2.
            var oidColorant = ".1.3.6.1.2.1.43.12.1.1.4.1.";
            var oidCapacityFull = ".1.3.6.1.2.1.43.11.1.1.8.1.";
            var oidCapacityActual = ".1.3.6.1.2.1.43.11.1.1.9.1.";
            var oidType = ".1.3.6.1.2.1.43.11.1.1.5.1.";
            var oidUnit = ".1.3.6.1.2.1.43.11.1.1.7.1.";



            for (int i = 0; i < printerDevice.SuppliesList.Count; i++)
            {
                var supply = printerDevice.SuppliesList[i];
                // This read has no catch, so an exception here ends LoadSuppliesList, leaving the
                // later supplies unfilled.
                supply.ColorantValue = SnmpHelper.GetResponse(oidColorant + Convert.ToString(i + 1), printerDevice).ToString();
                try
                {
                    // The reported value is doubled: a reading of 350 is stored as 700. If the
                    // read fails, -999 is stored instead.
                    supply.MaxCapacity = 2 * SnmpHelper.GetResponseInt32(oidCapacityFull + Convert.ToString(((i + 1) * 2)), printerDevice);
                }
                catch
                {
                    supply.MaxCapacity = -999;
                }
                try
                {
                    supply.Unit = SnmpHelper.GetResponseInt32(oidUnit + Convert.ToString(((i + 1) * 2)), printerDevice);
                }
                catch
                {
                    // A failed unit read falls back to 15.
                    supply.Unit = 15;
                }
                try
                {
                    // The integer is cast straight to SupplyType, so a number with no named member
                    // is still stored. A failed read gives Unknown.
                    supply.Type = (Monitor.Business.Supplies.SupplyType)SnmpHelper.GetResponseInt32(oidType + Convert.ToString(((i + 1) * 2)), printerDevice);
                }
                catch
                {
                    supply.Type = Monitor.Business.Supplies.SupplyType.Unknown;
                }
                try
                {
                    // Level is doubled in the same way as MaxCapacity, so the two stay on one
                    // scale. A failed read gives -999.
                    supply.Level = 2 * SnmpHelper.GetResponseInt32(oidCapacityActual + Convert.ToString(((i + 1) * 2)), printerDevice);
                }
                catch
                {
                    supply.Level = -999;
                }

                try
                {
                    // Example: "Ink (AB12)" gives begin 4 and last 9. Substring(4, 5) is "(AB12",
                    // which becomes "AB12" once the bracket is stripped, and Remove(4, 6) leaves
                    // "Ink ". If either bracket is missing, the index is -1, Substring throws, and
                    // the description stays unchanged.
                    int begin = supply.Description.IndexOf("(");
                    int last = supply.Description.IndexOf(")");
                    supply.PartNumber = supply.Description.Substring(begin, last - begin).Trim();
                    supply.PartNumber = supply.PartNumber.Replace("(", "").Replace(")", "").Trim();
                    supply.Description = supply.Description.Remove(begin, (last - begin) + 1);
                }
                catch
                {
                    supply.PartNumber = string.Empty;
                }

                try
                {
                    // Reads the serial from the HP enterprise OID keyed by i + 1 and drops its
                    // first two characters. A failed read or a reply shorter than two characters
                    // gives an empty serial.
                    supply.SerialNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.5.4." + Convert.ToString(i + 1) + ".18.0", printerDevice).ToString();
                    supply.SerialNumber = supply.SerialNumber.Substring(2);
                }
                catch
                {
                    supply.SerialNumber = string.Empty;
                }
                // Called last, once every field above has been set or has taken its fallback
                // value.
                supply.CalcStatusSupply();

            }
            #endregion
        }

        /// <summary>
        /// Loads the counters.
        /// </summary>
        public override void LoadCountersList()
        {
            #region Counters
            var counterMediaUsagePrinter = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.MediaUsageWithUnits);
            var hpXmlHelper = new HPXmlHelper(printerDevice);
            // The usage document is fetched once and serves both counters.
            var productUsageDynXmlDocument = hpXmlHelper.GetOpenUsage();
            foreach (System.Xml.XmlNode mediaNode in productUsageDynXmlDocument.SelectNodes("/Serviceability/Printer_Usage/Media_Usage/Media"))
            {
                double valueInSquareMeters = Convert.ToDouble(mediaNode.SelectSingleNode("./Usage").InnerText.ToString(), System.Globalization.CultureInfo.InvariantCulture);
                // Convert.ToInt32 rounds half to even: a usage of 12.345 becomes 1234.5, which
                // rounds to 1234. This is summed over every Media node.
                counterMediaUsagePrinter.Total += Convert.ToInt32(valueInSquareMeters * 100d);
            }
            // The counter is added even when no Media node matched. Nothing in this method catches
            // exceptions, so a missing Usage node ends the method before this line.
            Statistic.AddCounter(printerDevice, counterMediaUsagePrinter);

            var countInkPrinter = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.BlackLitersPrinter);
            // Sums Total_Ink_Consumed over every Type under every Cartridge. For example, 0.25 and
            // 1.1 give 25 + 110 = 135. A missing or unparseable value throws after the media
            // counter has already been added.
            foreach (System.Xml.XmlNode cartridgeNode in productUsageDynXmlDocument.SelectNodes("/Serviceability/Printer_Usage/Cartridges/Cartridge"))
            {
                foreach (System.Xml.XmlNode typeNode in cartridgeNode.SelectNodes("./Type"))
                {
                    double quantity = Convert.ToDouble(typeNode.SelectSingleNode("./Total_Ink_Consumed").InnerText.ToString(), System.Globalization.CultureInfo.InvariantCulture);
                    countInkPrinter.Total += Convert.ToInt32(quantity * 100d);

                }
            }
            Statistic.AddCounter(printerDevice, countInkPrinter);

            #endregion
        }
        #endregion
    }
}
