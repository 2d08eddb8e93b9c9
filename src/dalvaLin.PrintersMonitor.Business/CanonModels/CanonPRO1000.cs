/*
 * Builds this model's ink supply list from an XML status document that the device returns in
 * pieces over SNMP. Firmware and serial number are read from one semicolon-separated SNMP value.
 * LoadSuppliesList does not call the base: it joins the pieces, parses them with System.Xml, and
 * adds one supply per ink element and per waste-ink element through Statistic.AddSupply.
 * Capability flags and counters come from CanonStatistics. No step here catches exceptions, so a
 * failed read, bad XML or a missing child element throws to the caller.
 */
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System;
using static dalvaLin.PrintersMonitor.Business.SnmpHelpers.SnmpHelper;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels
{
    public class CanonPRO1000 : CanonStatistics
    {

        public CanonPRO1000(Monitor.Business.PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override void LoadSuppliesList()
        {
            string xml = string.Empty;
            // The pieces are read from the OIDs ending in 1 through 19, which is 19 requests, and
            // appended in that order. The joined text must be one well-formed document, or LoadXml
            // throws XmlException.
            string oid = ".1.3.6.1.4.1.1602.1.5.1.6.2.2.1.2.1.";
            for (int i = 1; i < 20; i++)
                xml += SnmpHelper.GetResponse(oid + i, this.printerDevice).ToString();

            var tmp = new System.Xml.XmlDocument();
            // A null XmlResolver stops the parser from fetching any external DTD or entity that
            // the document refers to.
            tmp.XmlResolver = null;
            tmp.LoadXml(xml);

            System.Xml.XmlNamespaceManager nsmgr = new System.Xml.XmlNamespaceManager(tmp.NameTable);
            // Binds the ivec prefix for the XPath lookups below, which match by namespace URI.
            // GetElementsByTagName instead matches the literal qualified name, so the ink and
            // wasteink loops find only elements written with the ivec prefix.
            nsmgr.AddNamespace("ivec", "http://www.canon.com/ns/cmd/2008/07/common/");

            foreach (System.Xml.XmlNode no in tmp.GetElementsByTagName("ivec:ink"))
            {
                var ListSupplie = new Supply();

                ListSupplie.Type = SupplyType.InkCartridge;
                ListSupplie.MaxCapacity = SupplyEmptySpaceStatus.Unknow;
                // Both level and model must be present, and level must be an integer string. A
                // missing node makes SelectSingleNode return null, and reading InnerText then
                // throws; a non-numeric level makes Convert.ToInt32 throw FormatException.
                ListSupplie.StatusRemain = Convert.ToInt32(no.SelectSingleNode("ivec:level", nsmgr).InnerText);
                ListSupplie.PartNumber = no.SelectSingleNode("ivec:model", nsmgr).InnerText;

                // The color code is lower-cased first, so "PM" and "pm" both map to PhotoMagenta.
                // A code not listed leaves ColorantValue and Description as the new Supply had
                // them, and that supply is still added.
                switch (no.SelectSingleNode("ivec:color", nsmgr).InnerText.ToLower())
                {
                    case "pm":
                        ListSupplie.ColorantValue = "PhotoMagenta";
                        ListSupplie.Description = "Ink Photo Magenta";
                        break;

                    case "r":
                        ListSupplie.ColorantValue = "Red";
                        ListSupplie.Description = "Ink Red";
                        break;

                    case "c":
                        ListSupplie.ColorantValue = "Cyan";
                        ListSupplie.Description = "Ink Cyan";
                        break;

                    case "pgy":
                        ListSupplie.ColorantValue = "PhotoGray";
                        ListSupplie.Description = "Ink Photo Gray";
                        break;

                    case "mbk":
                        ListSupplie.ColorantValue = "MatteBlack";
                        ListSupplie.Description = "Ink Matte Black";
                        break;

                    case "pbk":
                        ListSupplie.ColorantValue = "PhotoBlack";
                        ListSupplie.Description = "Ink Photo Black";
                        break;

                    case "b":
                        ListSupplie.ColorantValue = "Blue";
                        ListSupplie.Description = "Ink Blue";
                        break;

                    case "co":
                        ListSupplie.ColorantValue = "ChromaOptimizer";
                        ListSupplie.Description = "Ink Chroma Optmizer";
                        break;

                    case "gy":
                        ListSupplie.ColorantValue = "Gray";
                        ListSupplie.Description = "Ink Gray";
                        break;

                    case "y":
                        ListSupplie.ColorantValue = "Yellow";
                        ListSupplie.Description = "Ink Yellow";
                        break;

                    case "m":
                        ListSupplie.ColorantValue = "Magenta";
                        ListSupplie.Description = "Ink Magenta";
                        break;

                    case "pc":
                        ListSupplie.ColorantValue = "PhotoCyan";
                        ListSupplie.Description = "Ink Photo Cyan";
                        break;
                }

                Statistic.AddSupply(this.printerDevice, ListSupplie);
            }

            // Waste-ink level and model sit one level deeper, under ivec:item. Only the first item
            // of each wasteink element is read.
            foreach (System.Xml.XmlNode wasteInkNode in tmp.GetElementsByTagName("ivec:wasteink"))
            {
                var ListSupplie = new Supply();
                ListSupplie.Type = SupplyType.WasteInkReceptacle;
                ListSupplie.MaxCapacity = SupplyEmptySpaceStatus.Unknow;
                ListSupplie.StatusRemain = Convert.ToInt32(wasteInkNode.SelectSingleNode("ivec:item/ivec:level", nsmgr).InnerText);
                ListSupplie.PartNumber = Convert.ToString(wasteInkNode.SelectSingleNode("ivec:item/ivec:model", nsmgr).InnerText);
                // CanonPRO2000 gives its waste-ink supply the same colorant value.
                ListSupplie.ColorantValue = "NoApply";
                ListSupplie.Description = "WasteInk";
                Statistic.AddSupply(this.printerDevice, ListSupplie);
            }
        }

        public override string GetFirmwareVersion()
        {
            // Takes field 6 of the split value and upper-cases it before the VER: prefix is
            // removed, so a field such as "ver:1.0" becomes "1.0".
            return this.GetSerialFirmwareOid(6).ToUpper().Replace("VER:", "");
        }

        public override string GetSerialNumber()
        {
            // Takes field 8 of the same value and removes the PSE: prefix after upper-casing, so
            // the returned serial is always upper case.
            return this.GetSerialFirmwareOid(8).ToUpper().Replace("PSE:", "");
        }

        private string GetSerialFirmwareOid(int position)
        {
            // Each call sends a new request for the same OID and splits the answer on ';'. Fewer
            // than position + 1 fields throws IndexOutOfRangeException.
            return SnmpHelper.GetResponse(".1.3.6.1.4.1.2699.1.2.1.2.1.1.3.1", this.printerDevice).ToString().Split(';')[position];
        }
    }
}
