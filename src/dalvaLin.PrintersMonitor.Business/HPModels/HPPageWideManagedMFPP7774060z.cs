/*
 * Gathers counters, supplies and firmware data for one printer model by combining three XML
 * documents with SNMP queries against the device. The constructor fetches the product-usage,
 * product-config and consumable-config documents once through HPXmlHelper and keeps them in
 * fields, so the constructor must run before any read method. LoadCountersList builds on the
 * counters from the base class and a rule engine, then replaces print and scan counters with
 * values parsed from the usage document. LoadSuppliesList walks the SNMP supply table by index,
 * fills each supply from further SNMP tables, then overlays serial, part number and level data
 * from the consumable document. Both load methods write into the shared PrinterDevice lists
 * instead of returning results.
 */
using System;
using System.Collections.Generic;

using FensaTra.SDK.Setup;

using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System.Text.RegularExpressions;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Helpers;
using System.Xml;
using JalvaTec.Core.Net.Protocols.SNMP.SnmpV3;
using System.Globalization;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    /// <summary>
    /// Statistics reader for one device, bound to the PrinterDevice given to its constructor; all
    /// SNMP queries and list updates go through that device.
    /// </summary>
    public class HPPageWideManagedMFPP7774060z : HPStatistics
    {
        /// <summary>
        /// Product usage document, the source of the print, duplex and scan counters.
        /// </summary>
        private XmlDocument _xmlDoc;
        /// <summary>
        /// Product configuration document, read only by GetFirmwareVersion.
        /// </summary>
        private XmlDocument _xmlDocProductConfigDyn;
        /// <summary>
        /// Consumable configuration document, used at the end of LoadSuppliesList to overlay serial
        /// and part numbers.
        /// </summary>
        private XmlDocument _xmlDocConsumableConfigDyn;

        /// <summary>
        /// Logs which device is being read, then fetches all three XML documents up front, so the
        /// load methods work on one snapshot rather than querying the device again.
        /// </summary>
        public HPPageWideManagedMFPP7774060z(dalvaLin.Monitor.Business.PrinterDevice printerDevice) : base() 
        {
            this.PrinterDevice = printerDevice;
            AgentSDK.Log.Debug(message: $@"Reading => {PrinterDevice.Manufacturer}, {PrinterDevice.Model}, {PrinterDevice.IpAddressResolved}");

            HPXmlHelper xmlHelper = new HPXmlHelper(printerDevice: this.PrinterDevice);
            this._xmlDoc = xmlHelper.GetProductUsageDyn();
            this._xmlDocProductConfigDyn = xmlHelper.GetProductConfigDyn();
            this._xmlDocConsumableConfigDyn = xmlHelper.GetConsumableConfigDyn();
        }


        /// <summary>
        /// Returns the Revision text under the Version node of ProductInformation, or an empty
        /// string when no such node exists; if several Version nodes match, the last one wins.
        /// </summary>
        public override string GetFirmwareVersion()
        {
            string version = String.Empty;
            // Prefixes must map to the exact namespace URIs used by the document, since XPath
            // matches on namespace and not on prefix; the root and ProductInformation elements sit
            // in two different namespaces.
            XmlNamespaceManager nsmgr1 = new XmlNamespaceManager(this._xmlDocProductConfigDyn.NameTable);
            nsmgr1.AddNamespace("prdcfgdyn2", "http://www.hp.com/schemas/imaging/con/ledm/productconfigdyn/2009/03/16");
            nsmgr1.AddNamespace("prdcfgdyn", "http://www.hp.com/schemas/imaging/con/ledm/productconfigdyn/2007/11/05");
            nsmgr1.AddNamespace("dd", "http://www.hp.com/schemas/imaging/con/dictionaries/1.0/");

            // The second manager only needs the dictionary prefix for the relative Revision lookup
            // under each Version node.
            XmlNamespaceManager nsmgr2 = new XmlNamespaceManager(this._xmlDocProductConfigDyn.NameTable);
            nsmgr2.AddNamespace("dd", "http://www.hp.com/schemas/imaging/con/dictionaries/1.0/");
            foreach (XmlNode versionNode in this._xmlDocProductConfigDyn.SelectNodes("/prdcfgdyn2:ProductConfigDyn/prdcfgdyn:ProductInformation/dd:Version", nsmgr1))
            {
                version = versionNode.SelectSingleNode("dd:Revision", nsmgr2).InnerText; ;
            }
            return version;
        }

        /// <summary>
        /// The base counters load first, then the rule engine adds its own, and only then are
        /// entries pruned and the XML counters added; reversing this order would let the later
        /// steps put back the counters removed here.
        /// </summary>
        public override void LoadCountersList() 
        {
            base.LoadCountersList();
            HPThirdAccentCountersRule ruleEngine = new HPThirdAccentCountersRule(printerDevice: this.PrinterDevice);
            ruleEngine.LoadCountersList();
            // Iterates over a copy because removing from the list being enumerated would throw
            // InvalidOperationException; removals go to the device's real list.
            List<Counter> counterList = new List<Counter>(collection: this.PrinterDevice.CountersList);
            foreach (Counter counter in counterList)
            {
                // Scan-copy counters are kept in the list but zeroed in mono and colour.
                if (counter.Type == CounterType.SCAN_COPY)
                {
                    counter.Mono = counter.Color = 0;
                }
                // These types are dropped so that the values parsed from the usage document below
                // take their place; PRINTED_DUPLEX and SCAN are added back from XML, while the
                // other three types are not.
                if (counter.Type == CounterType.PRINTED_BW ||
                    counter.Type == CounterType.PRINTED_COLOR ||
                    counter.Type == CounterType.PRINTED_DUPLEX ||
                    counter.Type == CounterType.PRINTED_FULL_COLOR ||
                    counter.Type == CounterType.SCAN)
                {
                    this.PrinterDevice.CountersList.Remove(counter);
                }
            }
            

            // Any missing node or unparsable number ends the whole XML step silently; counters
            // added before the failure stay in the list.
            try
            {
                XmlNamespaceManager nsmgr1 = new XmlNamespaceManager(this._xmlDoc.NameTable);
                nsmgr1.AddNamespace("pudyn", "http://www.hp.com/schemas/imaging/con/ledm/productusagedyn/2007/12/11");
                XmlNamespaceManager nsmgr2 = new XmlNamespaceManager(this._xmlDoc.NameTable);
                nsmgr2.AddNamespace("dd", "http://www.hp.com/schemas/imaging/con/dictionaries/1.0/");
                // One set of counters per PrinterSubunit node, all read with the dictionary prefix
                // relative to that node.
                foreach (XmlNode xn1 in this._xmlDoc.SelectNodes("/pudyn:ProductUsageDyn/pudyn:PrinterSubunit", nsmgr1))
                {
                    // Total is the sum of the two impression counts, e.g. 1200 mono and 300 colour
                    // give a total of 1500.
                    Counter aux = new Counter(type: CounterType.PRINTED_A4);
                    aux.Mono = Convert.ToInt32(xn1.SelectSingleNode("dd:MonochromeImpressions", nsmgr2).InnerText);
                    aux.Color = Convert.ToInt32(xn1.SelectSingleNode("dd:ColorImpressions", nsmgr2).InnerText);
                    aux.Total = aux.Mono + aux.Color;

                    Statistic.AddCounter(printerDevice: this.PrinterDevice, counter: aux);

                    //!!!Adding counter of printed pages BW & Color A4!!!
                    aux = new Counter(type: CounterType.PRINTED_A4_EQUIVALENT);
                    // A4-equivalent values may be fractional, so they are parsed as doubles with
                    // the invariant culture (dot as decimal separator) and truncated by the cast,
                    // e.g. "1234.7" becomes 1234.
                    aux.Total = (int)Convert.ToDouble(xn1.SelectSingleNode("dd:A4EquivalentImpressions/dd:TotalImpressions", nsmgr2).InnerText, CultureInfo.InvariantCulture);
                    aux.Mono = (int)Convert.ToDouble(xn1.SelectSingleNode("dd:A4EquivalentImpressions/dd:MonochromeImpressions", nsmgr2).InnerText, CultureInfo.InvariantCulture);
                    aux.Color = (int)Convert.ToDouble(xn1.SelectSingleNode("dd:A4EquivalentImpressions/dd:ColorImpressions", nsmgr2).InnerText, CultureInfo.InvariantCulture);
                    Statistic.AddCounter(printerDevice: this.PrinterDevice, counter: aux);

                    // Only Total is set for the duplex counter, from the DuplexSheets count.
                    aux = new Counter(type: CounterType.PRINTED_DUPLEX);
                    aux.Total = Convert.ToInt32(xn1.SelectSingleNode("dd:DuplexSheets", nsmgr2).InnerText);

                    Statistic.AddCounter(printerDevice: this.PrinterDevice, counter: aux);
                }

                // Scan totals come from each ScannerEngineSubunit node and replace the SCAN
                // counter removed above.
                foreach (XmlNode xn1 in this._xmlDoc.SelectNodes("/pudyn:ProductUsageDyn/pudyn:ScannerEngineSubunit", nsmgr1))
                {
                    Counter aux = new Counter(type: CounterType.SCAN);
                    aux.Total = Convert.ToInt32(xn1.SelectSingleNode("dd:ScanImages", nsmgr2).InnerText);

                    Statistic.AddCounter(printerDevice: this.PrinterDevice, counter: aux);
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Rebuilds the supply list from scratch on each call, so supplies from an earlier run
        /// never linger.
        /// </summary>
        public override void LoadSuppliesList() 
        {
            this.PrinterDevice.SuppliesList = new List<Supply>();
            // SNMP supply indexes start at 1; the loop stops at the first index whose query throws
            // or whose description is empty, so only a gap-free run from 1 is read.
            int supplemenID = 1;
            while (true)
            {
                Supply aux = new Supply();
                try
                {
                    // The description OID is the prefix from the base class with the supply index
                    // appended.
                    object objectResponse = SnmpHelper.GetResponse(OidDescriptionInitial + supplemenID.ToString(), this.PrinterDevice);
                    if (objectResponse is string)
                    {
                        aux.Description = objectResponse.ToString();
                        // Three specific characters in the reply are replaced with accented
                        // letters; the same replacement runs in the OctetString branch.
                        aux.Description = aux.Description.Replace(oldValue: "†", newValue: "ç").Replace(oldValue: "‡", newValue: "ç").Replace(oldValue: "Æ", newValue: "ã");
                    }
                    else if (objectResponse is OctetString)
                    {
                        if (objectResponse as OctetString != null)
                        {
                            // OctetString replies are turned into text by HexToString before the
                            // same character replacement.
                            aux.Description = HexToString(objectResponse);
                        }
                        aux.Description = aux.Description.Replace(oldValue: "†", newValue: "ç").Replace(oldValue: "‡", newValue: "ç").Replace(oldValue: "Æ", newValue: "ã");
                    }
                }
                catch
                {
                    break;
                }
                // An empty description marks the end of the supply table.
                if (aux.Description.Length == 0)
                {
                    break;
                }
                Statistic.AddSupply(this.PrinterDevice, aux);
                supplemenID += 1;
            }
            // Supply at list position i is queried with SNMP index i + 1, matching the order in
            // which the loop above added them.
            string oidColorantIndexInitial = ".1.3.6.1.2.1.43.11.1.1.3.1.";
            for (int i = 0; i < this.PrinterDevice.SuppliesList.Count; i++)
            {
                Supply sAux = this.PrinterDevice.SuppliesList[index: i];
                sAux.ColorantIndex = SnmpHelper.GetResponseInt32(oid: oidColorantIndexInitial + Convert.ToString(value: i + 1), printerDevice: this.PrinterDevice);
                // The control ID is the OID of this supply's entry in the 43.11.1.1.6 column,
                // written without the leading dot.
                sAux.ClientControlID = "1.3.6.1.2.1.43.11.1.1.6.1." + Convert.ToString(value: i + 1);
            }
            string oidColorantInitial = ".1.3.6.1.2.1.43.12.1.1.4.1.";
            for (int i = 0; i < this.PrinterDevice.SuppliesList.Count; i++)
            {
                Supply sAux = this.PrinterDevice.SuppliesList[index: i];
                // A colorant index of 0 means the device gives no colorant entry, so the colour is
                // guessed from English, Spanish or Portuguese words in the description, e.g.
                // "Cartucho Negro" gives "black" and a description matching none of the words
                // gives "NoApply".
                if (sAux.ColorantIndex == 0)
                {
                    if (sAux.Description.ToLower().IndexOf(value: "black") > -1 || sAux.Description.ToLower().Contains(value: "negro") || sAux.Description.ToLower().Contains(value: "preto"))
                    {
                        sAux.ColorantValue = "black";
                    }
                    else if (sAux.Description.ToLower().IndexOf(value: "cyan") > -1 || sAux.Description.ToLower().Contains(value: "ciano"))
                    {
                        sAux.ColorantValue = "cyan";
                    }
                    else if (sAux.Description.ToLower().IndexOf(value: "magenta") > -1)
                    {
                        sAux.ColorantValue = "magenta";
                    }
                    else if (sAux.Description.ToLower().IndexOf(value: "yellow") > -1 || sAux.Description.ToLower().Contains(value: "amarillo") || sAux.Description.ToLower().Contains(value: "amarelo"))
                    {
                        sAux.ColorantValue = "yellow";
                    }
                    else
                    {
                        sAux.ColorantValue = "NoApply";
                    }
                }
                else
                {
                    // With a nonzero index, the colorant name is read from the colorant table at
                    // that index and normalised with the same keyword rules; if the query fails,
                    // ColorantValue keeps whatever it held before.
                    try
                    {
                        sAux.ColorantValue = SnmpHelper.GetResponse(oid: oidColorantInitial + sAux.ColorantIndex.ToString(), printerDevice: this.PrinterDevice).ToString().Trim();
                        if (sAux.ColorantValue.ToLower().IndexOf(value: "black") > -1 || sAux.ColorantValue.ToLower().Contains(value: "negro") || sAux.ColorantValue.ToLower().Contains(value: "preto"))
                        {
                            sAux.ColorantValue = "black";
                        }
                        else if (sAux.ColorantValue.ToLower().IndexOf(value: "cyan") > -1 || sAux.ColorantValue.ToLower().Contains(value: "ciano"))
                        {
                            sAux.ColorantValue = "cyan";
                        }
                        else if (sAux.ColorantValue.ToLower().IndexOf(value: "magenta") > -1)
                        {
                            sAux.ColorantValue = "magenta";
                        }
                        else if (sAux.ColorantValue.ToLower().IndexOf(value: "yellow") > -1 || sAux.ColorantValue.ToLower().Contains(value: "amarillo") || sAux.ColorantValue.ToLower().Contains(value: "amarelo"))
                        {
                            sAux.ColorantValue = "yellow";
                        }
                        else
                        {
                            sAux.ColorantValue = "NoApply";
                        }
                    }
                    catch
                    {

                    }
            }
            }

            // For each supply, capacity, type, remaining level and unit are read from the same
            // table row, indexed by list position plus one.
            string oidSupplyCapacityInitial = ".1.3.6.1.2.1.43.11.1.1.8.1.";
            string oidSupplyRemainInitial = ".1.3.6.1.2.1.43.11.1.1.9.1.";
            string oidType = ".1.3.6.1.2.1.43.11.1.1.5.1.";
            string oidInkUnits = ".1.3.6.1.2.1.43.11.1.1.7.1.";
            for (int i = 0; i < this.PrinterDevice.SuppliesList.Count; i++)
            {
                Supply sAux = this.PrinterDevice.SuppliesList[index: i];
                sAux.MaxCapacity = SnmpHelper.GetResponseInt32(oidSupplyCapacityInitial + Convert.ToString(value: i + 1), this.PrinterDevice);
                // The raw integer from the device is cast straight to SupplyType, so the enum
                // values must match the device's numeric codes.
                sAux.Type = (SupplyType)SnmpHelper.GetResponseInt32(oid: oidType + Convert.ToString(value: i + 1), printerDevice: this.PrinterDevice);
                sAux.Level = SnmpHelper.GetResponseInt32(oidSupplyRemainInitial + Convert.ToString(value: i + 1), this.PrinterDevice);
                sAux.Unit = SnmpHelper.GetResponseInt32(oid: oidInkUnits + Convert.ToString(value: i + 1), printerDevice: this.PrinterDevice);
            }

            foreach (Supply sAux in this.PrinterDevice.SuppliesList)
            {
                try
                {
                    // The part number is taken as the last space-separated word; with no space in
                    // the description, LastIndexOf gives -1, Substring throws and the catch leaves
                    // the part number empty.
                    int iIndexChar = sAux.Description.LastIndexOf(value: " ");
                    int iSizeOfString = sAux.Description.Length - iIndexChar;
                    string descPartNumberAux = sAux.Description.Substring(startIndex: iIndexChar, length: iSizeOfString).Trim();
                    // Accepts only a six-character word of two non-space characters, three digits
                    // and one more non-space character, e.g. "CE255X" from "Toner CE255X".
                    Regex rNumberText = new Regex(pattern: @"\S\S\d\d\d\S");
                    if (rNumberText.IsMatch(input: descPartNumberAux) && descPartNumberAux.Length == 6)
                    {
                        sAux.PartNumber = descPartNumberAux;
                    }
                    else
                    {
                        sAux.PartNumber = String.Empty;
                    }
                }
                catch
                {
                    sAux.PartNumber = String.Empty;
                }

                // Known part numbers override the capacity read from SNMP with a fixed page count;
                // the comparison is case-insensitive through ToLower, and unknown part numbers
                // keep the SNMP value.
                if (sAux.PartNumber.Length > 0)
                {
                    switch (sAux.PartNumber.ToLower())
                    {
                        //C4127X
                        case "c4127x":
                            sAux.MaxCapacity = 10000;
                            break;
                        //Q1338A
                        case "q1338a":
                            sAux.MaxCapacity = 12000;
                            break;
                        //C8061X
                        case "c8061x":
                            sAux.MaxCapacity = 10000;
                            break;
                        //C8061
                        case "c8061a":
                            sAux.MaxCapacity = 6000;
                            break;
                        //C7115A
                        case "c7115a":
                            sAux.MaxCapacity = 2500;
                            break;
                        //Q2612A
                        case "q2612a":
                            sAux.MaxCapacity = 2000;
                            break;
                        //C4092A
                        case "c4092a":
                            sAux.MaxCapacity = 2500;
                            break;
                        //Q2624A
                        case "q2624a":
                            sAux.MaxCapacity = 2500;
                            break;
                        //Q5949A
                        case "q5949a":
                            sAux.MaxCapacity = 2500;
                            break;
                        //C7115X
                        case "c7115x":
                            sAux.MaxCapacity = 3500;
                            break;
                        //Q2613A
                        case "q2613a":
                            sAux.MaxCapacity = 2500;
                            break;
                        //Q2613X
                        case "q2613x":
                            sAux.MaxCapacity = 4000;
                            break;
                        //Q5949X
                        case "q5949x":
                            sAux.MaxCapacity = 6000;
                            break;
                        //Q7553A
                        case "q7553a":
                            sAux.MaxCapacity = 3000;
                            break;
                        //Q7553X
                        case "q7553x":
                            sAux.MaxCapacity = 7000;
                            break;
                        //C4096A
                        case "c4096a":
                            sAux.MaxCapacity = 5000;
                            break;
                        //Q2610A
                        case "q2610a":
                            sAux.MaxCapacity = 6000;
                            break;
                        //Q6511A
                        case "q6511a":
                            sAux.MaxCapacity = 6000;
                            break;
                        //Q6511X
                        case "q6511x":
                            sAux.MaxCapacity = 12000;
                            break;
                        //Q7551A
                        case "q7551a":
                            sAux.MaxCapacity = 6500;
                            break;
                        //Q7551X
                        case "q7551x":
                            sAux.MaxCapacity = 13000;
                            break;
                        //C3906A
                        case "c3906a":
                            sAux.MaxCapacity = 2500;
                            break;
                        //CE255A
                        case "ce255a":
                            sAux.MaxCapacity = 6000;
                            break;
                        //CE255X
                        case "ce255x":
                            sAux.MaxCapacity = 12000;
                            break;
                        //CC530A
                        case "cc530a":
                            sAux.MaxCapacity = 3500;
                            break;
                        //CC531A
                        case "cc531a":
                            sAux.MaxCapacity = 2800;
                            break;
                        //CC532A
                        case "cc532a":
                            sAux.MaxCapacity = 2800;
                            break;
                        //CC533A
                        case "cc533a":
                            sAux.MaxCapacity = 2800;
                            break;
                        //CE505A
                        case "ce505a":
                            sAux.MaxCapacity = 2300;
                            break;
                        //CE505X
                        case "ce505x":
                            sAux.MaxCapacity = 6500;
                            break;
                    }
                }

                // Unit code 19 is the Printer MIB's percent unit, so the level is already a
                // percentage and is copied as is; other units go through CalcStatusSupply.
                if (sAux.Unit == 19)
                {
                    sAux.StatusRemain = sAux.Level;
                }
                else
                {
                    sAux.CalcStatusSupply();
                }
            }

            // Serial numbers come from a separate SNMP table, again indexed by list position plus
            // one.
            for (int i = 0; i < this.PrinterDevice.SuppliesList.Count; i++)
            {
                this.PrinterDevice.SuppliesList[index: i].SerialNumber = this.GetSerialNumberFromSupply(supplyID: i + 1);
            }

            // Overlays data from the consumable document; any exception ends this step silently,
            // leaving supplies already updated as they are.
            try
            {
                XmlNamespaceManager nsmgr1 = new XmlNamespaceManager(this._xmlDocConsumableConfigDyn.NameTable);
                nsmgr1.AddNamespace("ccdyn", "http://www.hp.com/schemas/imaging/con/ledm/consumableconfigdyn/2007/11/19");
                XmlNamespaceManager nsmgr2 = new XmlNamespaceManager(this._xmlDocConsumableConfigDyn.NameTable);
                nsmgr2.AddNamespace("dd", "http://www.hp.com/schemas/imaging/con/dictionaries/1.0/");
                foreach (XmlNode xnConsummable in this._xmlDocConsumableConfigDyn.SelectNodes("/ccdyn:ConsumableConfigDyn/ccdyn:ConsumableInfo", nsmgr1))
                {
                    // Each ConsumableInfo node becomes a temporary supply, used only to find and
                    // update a matching entry in the list.
                    Supply aux = new Supply();
                    string descSup = xnConsummable.SelectSingleNode("dd:ConsumableTypeEnum", nsmgr2).InnerText;
                    aux.Description = descSup;

                    // Consumables whose type text contains "ink" get type TONE so they can match
                    // SNMP supplies of that type.
                    if (descSup.ToLower().Contains("ink"))
                    {
                        aux.Type = SupplyType.TONE;
                    }

                    // Entries whose type text contains "print" get no serial, part number or
                    // colour; only the others are filled from the node.
                    if (!descSup.ToLower().Contains("print"))
                    {
                        aux.SerialNumber = xnConsummable.SelectSingleNode("dd:SerialNumber", nsmgr2).InnerText;
                        aux.PartNumber = xnConsummable.SelectSingleNode("dd:ProductNumber", nsmgr2).InnerText;

                        // The icon label is a single letter mapped to a colour name, e.g. "k"
                        // gives "Black"; other labels leave the colour unset.
                        switch (xnConsummable.SelectSingleNode("dd:ConsumableIcon/dd:Label", nsmgr2).InnerText.ToLower())
                        {
                            case "k":
                                aux.ColorantValue = "Black";
                                break;
                            case "c":
                                aux.ColorantValue = "Cyan";
                                break;
                            case "m":
                                aux.ColorantValue = "Magenta";
                                break;
                            case "y":
                                aux.ColorantValue = "Yellow";
                                break;
                        }
                    }

                    //Fix problems with type of Toner out of Consumable Config
                    foreach (Supply s in this.PrinterDevice.SuppliesList)
                    {
                        // Colours are compared in lower case because the SNMP pass stores "black"
                        // while the XML pass stores "Black"; a supply matches only when both type
                        // and colour agree.
                        if (s.Type == aux.Type && s.ColorantValue.ToLower() == aux.ColorantValue.ToLower())
                        {
                            s.SerialNumber = aux.SerialNumber;
                            s.PartNumber = aux.PartNumber;
                            // The percentage must be computed before MaxCapacity is overwritten;
                            // it uses integer division, e.g. level 450 of capacity 1000 gives 45,
                            // and a capacity of 0 throws and ends the overlay through the outer
                            // catch.
                            s.StatusRemain = Convert.ToInt32(s.Level * 100 / s.MaxCapacity);
                            s.MaxCapacity = -2;
                        }
                    }
                }
            }
            catch
            { }
        }

        /// <summary>
        /// Reads a supply's serial number from a vendor-specific OID built from the supply index
        /// plus a ".0" suffix, dropping the first two characters of the reply; any failure,
        /// including a reply shorter than two characters, yields an empty string.
        /// </summary>
        private string GetSerialNumberFromSupply(int supplyID)
        {
            string serialNumber = String.Empty;
            try
            {
                serialNumber = SnmpHelper.GetResponse(oid: ".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.10.1.1.3." + supplyID.ToString() + ".0", printerDevice: this.PrinterDevice).ToString().Substring(2);
            }
            catch
            {
                serialNumber = String.Empty;
            }

            return serialNumber;
        }
    }
}
