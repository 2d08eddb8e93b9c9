/*
 * Gathers supply and usage data for one printer from SNMP and from an HP XML usage document.
 * LoadSuppliesList reads supply descriptions at indexes 1, 2, 3, … until a read fails or comes
 * back empty. It then builds a table of up to ten colorant names. For each entry of
 * printerDevice.SuppliesList it reads the colorant index, capacity, unit, type and level at
 * position i + 1, takes the colorant name from that table, and copies Level into StatusRemain.
 * LoadCountersList sums media usage and ink consumption from GetOpenUsage into two counters, each
 * inside its own try so that one failing does not stop the other.
 */
using System;
using System.Collections.Generic;
using dalvaLin.Monitor.Business;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Helpers;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using dalvaLin.Monitor.Business.Supplies;
using JalvaTec.Core.Net.Protocols.SNMP.SnmpV3;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    /// <summary>
    /// Relies on HPStatistics for printerDevice, OidDescriptionInitial and HexToString. The
    /// constructor stores and logs the device, and reads start only in the Load methods.
    /// </summary>
    public class DesignJetT2300 : HPStatistics
    {
        #region Class Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="DesignJetT2300"/> class.
        /// </summary>
        /// <param name="printerDevice">The printer device.</param>
        public DesignJetT2300(PrinterDevice printerDevice)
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
            //Loads description of the supplies.
            int count = 1;
            string oidDescription;
            // Indexes step by 1 here, so the supply at list position i was described at index i +
            // 1, the same index used by every read in the second pass.
            while (true)
            {
                var supply = new Monitor.Business.Supplies.Supply();
                // A failed read or failed decoding ends the first pass, and the supplies found so
                // far are kept.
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

                // An empty description marks the end of the supplies.
                if (supply.Description.Length == 0)
                {
                    break;
                }
                Statistic.AddSupply(printerDevice, supply);
                count++;
            }
            //Loads the other data for supplies that use the description as a index.
            var baseColorant = new Dictionary<int, string>();
            var oidColorant = ".1.3.6.1.2.1.43.12.1.1.4.1.";
            // Stops after ten entries or at the first empty name, whichever comes first. Keys are
            // unique because each one is i + 1.
            for (int i = 0; i < 10; i++)
            {
                // This read has no catch, so an exception here ends LoadSuppliesList before any
                // supply receives its extra data.
                string value = SnmpHelper.GetResponse(oidColorant + Convert.ToString((i + 1)), printerDevice).ToString();
                if (value == string.Empty)
                {
                    break;
                }
                baseColorant.Add((i + 1), value);
            }
            var oidColorantIndex = ".1.3.6.1.2.1.43.11.1.1.3.1.";
            var oidCapacityFull = ".1.3.6.1.2.1.43.11.1.1.8.1.";
            var oidCapacityActual = ".1.3.6.1.2.1.43.11.1.1.9.1.";
            var oidType = ".1.3.6.1.2.1.43.11.1.1.5.1.";
            var oidUnit = ".1.3.6.1.2.1.43.11.1.1.7.1.";
            for (int i = 0; i < printerDevice.SuppliesList.Count; i++)
            {
                var supply = printerDevice.SuppliesList[i];
                try
                {
                    // Example: with a table of {1: "black", 2: "cyan"}, a supply reporting index 2
                    // gets "cyan". A supply reporting 5, or a value that does not parse as an
                    // integer, gets "NoApply".
                    int colorantIndex = Convert.ToInt32(SnmpHelper.GetResponse(oidColorantIndex + Convert.ToString((i + 1)), printerDevice).ToString());
                    supply.ColorantValue = baseColorant[colorantIndex];
                }
                catch
                {
                    supply.ColorantValue = "NoApply";
                }
                try
                {
                    // Capacity and level are stored exactly as reported, with no scaling. A failed
                    // read stores -999.
                    supply.MaxCapacity = SnmpHelper.GetResponseInt32(oidCapacityFull + Convert.ToString((i + 1)), printerDevice);
                }
                catch
                {
                    supply.MaxCapacity = -999;
                }
                try
                {
                    supply.Unit = SnmpHelper.GetResponseInt32(oidUnit + Convert.ToString((i + 1)), printerDevice);
                }
                catch
                {
                    // A failed unit read falls back to 15.
                    supply.Unit = 15;
                }
                try
                {
                    // The integer is cast directly to SupplyType, so a number with no named member
                    // is kept as is. A failed read gives Unknown.
                    supply.Type = (Monitor.Business.Supplies.SupplyType)SnmpHelper.GetResponseInt32(oidType + Convert.ToString((i + 1)), printerDevice);
                }
                catch
                {
                    supply.Type = Monitor.Business.Supplies.SupplyType.Unknown;
                }
                try
                {
                    supply.Level = SnmpHelper.GetResponseInt32(oidCapacityActual + Convert.ToString((i + 1)), printerDevice);
                }
                catch
                {
                    supply.Level = -999;
                }
                try
                {
                    // Splits a parenthesised part number out of the description. For "Ink (AB12)"
                    // the part number is "AB12" and the description becomes "Ink ". If either
                    // bracket is missing, Substring throws, the part number becomes empty and the
                    // description is left as it was.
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
                    // Drops the first two characters of the reply. A failed read or a reply
                    // shorter than two characters gives an empty serial.
                    supply.SerialNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.5.4." + Convert.ToString(i + 1) + ".18.0", printerDevice).ToString();
                    supply.SerialNumber = supply.SerialNumber.Substring(2);
                }
                catch
                {
                    supply.SerialNumber = string.Empty;
                }
                // StatusRemain mirrors Level directly, so a failed level read shows up here as
                // -999 as well.
                supply.StatusRemain = supply.Level;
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
            // This call sits outside both try blocks, so a failure here ends the method before
            // either counter is built.
            var productUsageDynXmlDocument = hpXmlHelper.GetOpenUsage();
            // Any failure while summing skips adding the media counter, but the ink counter below
            // is still attempted.
            try
            {
                foreach (System.Xml.XmlNode mediaNode in productUsageDynXmlDocument.SelectNodes("/Serviceability/Printer_Usage/Media_Usage/Media"))
                {
                    var valueInSquareMeters = Convert.ToDouble(mediaNode.SelectSingleNode("./Usage").InnerText.ToString(), System.Globalization.CultureInfo.InvariantCulture);
                    // Scaled by 100 and rounded half to even: 12.345 gives 1234.5, which becomes
                    // 1234.
                    counterMediaUsagePrinter.Total += Convert.ToInt32(valueInSquareMeters * 100d);
                }
                Statistic.AddCounter(printerDevice, counterMediaUsagePrinter);
            }
            catch { }

            var countInkPrinter = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.BlackLitersPrinter);
            try
            {
                // Sums Total_Ink_Consumed over every Type of every Cartridge, each scaled by 100.
                // Any exception drops only this counter.
                foreach (System.Xml.XmlNode cartridgeNode in productUsageDynXmlDocument.SelectNodes("/Serviceability/Printer_Usage/Cartridges/Cartridge"))
                {
                    foreach (System.Xml.XmlNode typeNode in cartridgeNode.SelectNodes("./Type"))
                    {
                        double quantity = Convert.ToDouble(typeNode.SelectSingleNode("./Total_Ink_Consumed").InnerText.ToString(), System.Globalization.CultureInfo.InvariantCulture);
                        countInkPrinter.Total += Convert.ToInt32(quantity * 100d);
                    }
                }
                Statistic.AddCounter(printerDevice, countInkPrinter);
            }
            catch { }
            #endregion
        }
        #endregion
    }
}
