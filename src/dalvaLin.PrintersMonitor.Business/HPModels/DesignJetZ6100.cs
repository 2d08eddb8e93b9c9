/*
 * Gathers supply and usage data for one printer from SNMP and from an HP XML usage document.
 * LoadSuppliesList first reads supply descriptions at odd indexes 1, 3, 5, … until a read fails or
 * comes back empty. It then fills each entry of printerDevice.SuppliesList, reading colorant at i
 * + 1 and reading capacity, unit, type and level at (i + 1) * 2. Capacity and level are doubled.
 * The part number is cut from bracketed text in the description and the serial comes from an HP
 * OID. LoadCountersList sums media usage and ink consumed from GetOpenUsage into two counters
 * scaled by 100.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Helpers;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using JalvaTec.Core.Net.Protocols.SNMP.SnmpV3;
using System;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    /// <summary>
    /// Relies on HPStatistics for printerDevice, OidDescriptionInitial and HexToString. Reads start
    /// only when a Load method is called.
    /// </summary>
    public class DesignJetZ6100 : HPStatistics
    {
        #region Class Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="DesignJetZ6100"/> class.
        /// </summary>
        /// <param name="printerDevice">The printer device.</param>
        public DesignJetZ6100(PrinterDevice printerDevice)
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
            int count = 1;
            string oidDescription;
            while (true)
            {
                var supply = new Monitor.Business.Supplies.Supply();
                // Any exception from the read or the decoding ends the first pass, and supplies
                // already added are kept.
                try
                {
                    oidDescription = OidDescriptionInitial + count.ToString();
                    object objectSnmp = SnmpHelper.GetResponse(oidDescription, printerDevice);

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
                if (supply.Description.Length == 0)
                {
                    break;
                }
                Statistic.AddSupply(printerDevice, supply);
                // Worked indexes: list position 0 was described at index 1, with colorant read at
                // 1 and capacity at 2. List position 2 was described at 5, with colorant read at 3
                // and capacity at 6.
                count += 2;
            }
            var oidColorant = ".1.3.6.1.2.1.43.12.1.1.4.1.";
            var oidCapacityFull = ".1.3.6.1.2.1.43.11.1.1.8.1.";
            var oidCapacityActual = ".1.3.6.1.2.1.43.11.1.1.9.1.";
            var oidType = ".1.3.6.1.2.1.43.11.1.1.5.1.";
            var oidUnit = ".1.3.6.1.2.1.43.11.1.1.7.1.";
            for (int i = 0; i < printerDevice.SuppliesList.Count; i++)
            {
                var supply = printerDevice.SuppliesList[i];
                try
                {
                    // A failed colorant read stores "NoApply" and the loop goes on.
                    supply.ColorantValue = SnmpHelper.GetResponse(oidColorant + Convert.ToString(i + 1), printerDevice).ToString();
                }
                catch
                {
                    supply.ColorantValue = "NoApply";
                }
                try
                {
                    // The value read at the even index is doubled, so 350 becomes 700. A failed
                    // read gives -999.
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
                    // The integer is cast directly to SupplyType, so a number with no named member
                    // is kept. A failed read gives Unknown.
                    supply.Type = (Monitor.Business.Supplies.SupplyType)SnmpHelper.GetResponseInt32(oidType + Convert.ToString(((i + 1) * 2)), printerDevice);
                }
                catch
                {
                    supply.Type = Monitor.Business.Supplies.SupplyType.Unknown;
                }
                try
                {
                    // Doubled to stay on the same scale as MaxCapacity. A failed read gives -999.
                    supply.Level = 2 * SnmpHelper.GetResponseInt32(oidCapacityActual + Convert.ToString(((i + 1) * 2)), printerDevice);
                }
                catch
                {
                    supply.Level = -999;
                }
                try
                {
                    // For "Ink (AB12)" the part number becomes "AB12" and the description becomes
                    // "Ink ". A missing bracket makes Substring throw, which clears the part
                    // number and leaves the description as it was.
                    int begin = supply.Description.IndexOf("(");
                    int last = supply.Description.IndexOf(")");
                    supply.PartNumber = supply.Description.Substring(begin, (last - begin)).Trim();
                    supply.PartNumber = supply.PartNumber.Replace("(", "").Replace(")", "").Trim();
                    supply.Description = supply.Description.Remove(begin, (last - begin) + 1);
                }
                catch
                {
                    supply.PartNumber = string.Empty;
                }

                try
                {
                    // Drops the first two characters of the reply. A failed read or a reply
                    // shorter than two characters gives an empty serial.
                    supply.SerialNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.5.4." + Convert.ToString(i + 1) + ".18.0", printerDevice).ToString();
                    supply.SerialNumber = supply.SerialNumber.Substring(2);
                }
                catch
                {
                    supply.SerialNumber = string.Empty;
                }
                // Runs after every field above has been set or has taken its fallback value.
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
            // The usage document is fetched once and used for both counters. There is no exception
            // handling here, so a failure ends the method.
            var productUsageDynXmlDocument = hpXmlHelper.GetOpenUsage();
            foreach (System.Xml.XmlNode mediaNode in productUsageDynXmlDocument.SelectNodes("/Serviceability/Printer_Usage/Media_Usage/Media"))
            {
                double valueInSquareMeters = Convert.ToDouble(mediaNode.SelectSingleNode("./Usage").InnerText.ToString(), System.Globalization.CultureInfo.InvariantCulture);
                // Parsed with the invariant culture, scaled by 100 and rounded half to even:
                // 12.345 becomes 1234.
                counterMediaUsagePrinter.Total += Convert.ToInt32(valueInSquareMeters * 100d);
            }
            Statistic.AddCounter(printerDevice, counterMediaUsagePrinter);

            var countInkPrinter = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.BlackLitersPrinter);
            // Sums Total_Ink_Consumed over every Type of every Cartridge. A missing or unparseable
            // value ends the method after the media counter has already been added.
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
