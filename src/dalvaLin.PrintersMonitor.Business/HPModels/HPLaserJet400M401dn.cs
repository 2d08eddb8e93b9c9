/*
 * Reads a monochrome model, using SNMP for supply and page data and the product usage XML fetched
 * in the constructor for large-paper counts. Capability flags are constants, and the serial and
 * firmware getters fall back to an empty string on any failure. LoadSuppliesList builds exactly
 * one toner supply itself. LoadCountersList first adds three SNMP counters and then one
 * large-paper counter per printer subunit. That XML step is allowed to fail without removing the
 * counters already added.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Helpers;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System;
using System.Globalization;
using System.Xml;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    public class HPLaserJet400M401dn : HPStatistics
    {
        private XmlDocument _xmlDoc;

        public HPLaserJet400M401dn(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
            HPXmlHelper hPXmlHelper = new HPXmlHelper(this.printerDevice);
            _xmlDoc = hPXmlHelper.GetProductUsageDyn();
        }

        public override void GetIsCopier()
        {
            printerDevice.IsCopier = false;
        }

        public override void GetIsDuplex()
        {
            printerDevice.IsDuplex = true;
        }

        public override void GetIsColor()
        {
            printerDevice.IsColor = false;
        }

        public override void GetIsFax()
        {
            printerDevice.IsFax = false;
        }

        public override void GetIsScan()
        {
            printerDevice.IsScan = false;
        }

        public override string GetFirmwareVersion()
        {
            try
            {
                // Returns the response text without its first two characters. A short or failed
                // response gives an empty string.
                return SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.5.0", printerDevice).ToString().Remove(0, 2);
            }
            catch
            {
                return string.Empty;
            }
        }

        public override string GetSerialNumber()
        {
            try
            {
                return SnmpHelper.GetResponse(".1.3.6.1.2.1.43.5.1.1.17.1", printerDevice).ToString();
            }
            catch
            {
                return string.Empty;
            }
        }

        public override void LoadSuppliesList()
        {
            Supply supplyToner = new Supply(SupplyType.Toner);
            supplyToner.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.1", printerDevice).ToString();
            // The part number is derived from the description read just above, so the description
            // must be set first.
            supplyToner.PartNumber = HPStatistics.GetPartNumberFromDescription(supplyToner.Description);
            // The remaining level goes into StatusRemain; this method does not set Level itself.
            supplyToner.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.1", printerDevice);

            // This read is not inside a try. A missing response, or text shorter than two
            // characters, throws out of LoadSuppliesList, and the toner is never added.
            supplyToner.SerialNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.10.1.1.3.1.0", printerDevice).ToString().Remove(0, 2);
            supplyToner.ColorantValue = "Black";

            // Capacity is set to the fixed value -2 instead of being read from the device.
            supplyToner.MaxCapacity = -2;
            Statistic.AddSupply(printerDevice, supplyToner);
        }

        public override void LoadCountersList()
        {
            Counter aux = new Counter(CounterType.Print);
            aux.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
            Statistic.AddCounter(printerDevice, aux);

            Counter aux2 = new Counter(CounterType.PrintedPages);
            // PrintedPages reads a different OID from the Print counter and stores that reading as
            // both Total and Mono.
            aux2.Mono = aux2.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.2.6.0", printerDevice);
            Statistic.AddCounter(printerDevice, aux2);

            Counter aux5 = new Counter(CounterType.PrintedDuplexPages);
            // The duplex count also goes into both Mono and Total.
            aux5.Mono = aux5.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.2.22.0", printerDevice);
            Statistic.AddCounter(printerDevice, aux5);

            // Any exception in this block ends the loop silently, for example a null _xmlDoc, a
            // missing child node or a number that cannot be parsed. Counters added before the
            // failure stay recorded, including those from earlier subunits.
            try
            {
                XmlNamespaceManager ns = new XmlNamespaceManager(_xmlDoc.NameTable);
                ns.AddNamespace("pudyn", "http://www.hp.com/schemas/imaging/con/ledm/productusagedyn/2007/12/11");

                XmlNamespaceManager ns1 = new XmlNamespaceManager(_xmlDoc.NameTable);
                ns1.AddNamespace("dd", "http://www.hp.com/schemas/imaging/con/dictionaries/1.0/");

                foreach (XmlNode node in _xmlDoc.SelectNodes("/pudyn:ProductUsageDyn/pudyn:PrinterSubunit", ns))
                {
                    Counter aux3 = new Counter(CounterType.PrintedLargePaperPages);
                    // Parsed as an invariant-culture double and truncated, so 250.9 gives 250.
                    // Color is not read for this monochrome counter.
                    aux3.Total = (int)Convert.ToDouble(node.SelectSingleNode("dd:A4EquivalentImpressions/dd:TotalImpressions", ns1).InnerText, CultureInfo.InvariantCulture);
                    aux3.Mono = (int)Convert.ToDouble(node.SelectSingleNode("dd:A4EquivalentImpressions/dd:MonochromeImpressions", ns1).InnerText, CultureInfo.InvariantCulture);
                    Statistic.AddCounter(printerDevice, aux3);
                }
            }
            catch (Exception)
            {

            }


        }
    }
}
