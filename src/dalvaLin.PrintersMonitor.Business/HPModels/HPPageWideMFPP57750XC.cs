/*
 * Collects the device profile, firmware string, counters and supply list for one printer model,
 * mostly over SNMP, and writes every result into the shared PrinterDevice inherited from
 * HPStatistics. The constructor stores the device and loads an XML usage document once. The
 * capability methods set fixed flags without querying the device. LoadSuppliesList first discovers
 * supplies by walking description OIDs until a read fails or comes back empty. It then makes
 * several passes over PrinterDevice.SuppliesList to fill colour, capacity, level, type, unit, part
 * number, status and serial number. Those passes address the supply at list position i by SNMP
 * index i + 1, so they depend on the list order built by the discovery loop.
 */
using System;
using System.Xml;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Helpers;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    /// <summary>
    /// Modelo PageWide MFP P57750XC
    /// Rede
    /// </summary>
    public class HPPageWideMFPP57750XC : HPStatistics
    {
        /// <summary>
        /// Filled once in the constructor from the helper's product-usage request; nothing else in
        /// this class reassigns it.
        /// </summary>
        private XmlDocument _xmlDoc;

        public HPPageWideMFPP57750XC(PrinterDevice printerDevice)
        {
            PrinterDevice = printerDevice;

            AgentSDK.Log.Debug($"Reading => {PrinterDevice.Manufacturer}, {PrinterDevice.Model}, {PrinterDevice.IpAddressResolved}");

            // The XML request runs during construction, so building an instance already performs
            // the helper's request before any Get or Load method is called.
            HPXmlHelper helper = new HPXmlHelper(PrinterDevice);
            _xmlDoc = helper.GetProductUsageDyn();
        }

        /// <summary>
        /// Capability flags are fixed for this model: each of these methods sets its flag to true
        /// without asking the device.
        /// </summary>
        public override void GetIsCopier()
        {
            PrinterDevice.IsCopier = true;
        }

        public override void GetIsFax()
        {
            PrinterDevice.IsFax = true;
        }

        public override void GetIsColor() =>
            PrinterDevice.IsColor = true;

        public override void GetIsDuplex() =>
            PrinterDevice.IsDuplex = true;

        public override void GetIsScan() =>
            PrinterDevice.IsScan = true;
        
        public override string GetFirmwareVersion()
        {
            // Any failure of the SNMP read, including a null response when ToString is called,
            // yields an empty firmware string instead of an exception.
            try
            {
                return SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.6.0", PrinterDevice).ToString();
            }
            catch
            {
                return string.Empty;
            }
        }

        public override void LoadCountersList()
        {
            // Each engine is given the same PrinterDevice and loads its own counters into it, in
            // the order shown.
            HPFutureSmartDefault hpFuture = new HPFutureSmartDefault(PrinterDevice);
            hpFuture.LoadCountersList();

            HPFourthAccentCountersRule hp4thAccent = new HPFourthAccentCountersRule(PrinterDevice);
            hp4thAccent.LoadCountersList();

            HPScan hpScan = new HPScan(PrinterDevice);
            hpScan.LoadCountersList();
        }

        public override void LoadSuppliesList()
        {
            // Supply discovery starts at SNMP index 1 and walks upward. The loop ends at the first
            // index whose read throws or whose description is empty.
            int index = 1;
            while (true)
            {
                Supply supply = new Supply();
                try
                {
                    object response = SnmpHelper.GetResponse(OidDescriptionInitial + index, PrinterDevice);

                    // OctetString responses are decoded through HexToString, while plain strings
                    // are used as returned. Both then get the same character substitutions: '?'
                    // and '‡' become 'ç', and 'Æ' becomes 'ã'.
                    if (response is JalvaTec.Core.Net.Protocols.SNMP.SnmpV3.OctetString)
                    {
                        if (response as JalvaTec.Core.Net.Protocols.SNMP.SnmpV3.OctetString != null)
                        {
                            supply.Description = HexToString(response);
                        }

                        supply.Description = supply.Description.Replace("?", "ç").Replace("‡", "ç").Replace("Æ", "ã");                        
                    }
                    else if (response is string)
                    {
                        supply.Description = response.ToString();
                        supply.Description = supply.Description.Replace("?", "ç").Replace("‡", "ç").Replace("Æ", "ã");
                    }
                }
                catch { break; }

                // An empty description stops discovery here, so a blank entry ends the list just
                // as a failed read does.
                if (supply.Description.Length == 0) { break; }
                // Entries that pass are handed to Statistic.AddSupply, and the later passes read
                // them back through PrinterDevice.SuppliesList.
                Statistic.AddSupply(PrinterDevice, supply);

                index++;
            }

            // Each base OID ends in a dot and gets the one-based supply index appended. For
            // example, OidLevel + "3" addresses the supply at list position 2.
            string OidColorAssociate = ".1.3.6.1.2.1.43.11.1.1.3.1.";
            string OidColorId = ".1.3.6.1.2.1.43.12.1.1.4.1.";
            string OidMaxCapacity = ".1.3.6.1.2.1.43.11.1.1.8.1.";
            string OidLevel = ".1.3.6.1.2.1.43.11.1.1.9.1.";
            string OidType = ".1.3.6.1.2.1.43.11.1.1.5.1.";
            string OidUnit = ".1.3.6.1.2.1.43.11.1.1.7.1.";

            // Pega a cor
            for (int i = 0; i < PrinterDevice.SuppliesList.Count; i++)
            {
                Supply supply = PrinterDevice.SuppliesList[i];
                // A zero ColorantIndex makes the next pass classify the colour from the
                // description instead of from the colour table.
                supply.ColorantIndex = SnmpHelper.GetResponseInt32(OidColorAssociate + Convert.ToString(i + 1), PrinterDevice);
                // ClientControlID uses the same per-supply OID pattern, but without a leading dot.
                supply.ClientControlID = "1.3.6.1.2.1.43.11.1.1.6.1." + Convert.ToString(i + 1);
            }

            //Pega a cor no OID .1.3.6.1.2.1.43.12.1.1.4.1.{id cor}
            for (int i = 0; i < PrinterDevice.SuppliesList.Count; i++)
            {
                Supply supply = PrinterDevice.SuppliesList[i];

                // Keyword checks run in the order black, cyan, magenta, yellow and accept English,
                // Spanish or Portuguese words. The first match wins, so a description with both
                // "black" and "cyan" becomes "black", and one with no match gets "NoApply".
                if (supply.ColorantIndex == 0)
                {
                    if (supply.Description.ToLower().IndexOf("black") > -1 || supply.Description.ToLower().Contains("negro") || supply.Description.ToLower().Contains("preto"))
                        supply.ColorantValue = "black";
                    else if (supply.Description.ToLower().IndexOf("cyan") > -1 || supply.Description.ToLower().Contains("ciano"))
                        supply.ColorantValue = "cyan";
                    else if (supply.Description.ToLower().IndexOf("magenta") > -1)
                        supply.ColorantValue = "magenta";
                    else if (supply.Description.ToLower().IndexOf("yellow") > -1 || supply.Description.ToLower().Contains("amarillo") || supply.Description.ToLower().Contains("amarelo"))
                        supply.ColorantValue = "yellow";
                    else
                        supply.ColorantValue = "NoApply";
                }
                else
                {
                    try
                    {
                        // A non-zero index reads the colour name from the colour table at that
                        // index and maps it through the same keyword order. If the read throws,
                        // the empty catch leaves ColorantValue as it was.
                        supply.ColorantValue = SnmpHelper.GetResponse(OidColorId + supply.ColorantIndex.ToString(), PrinterDevice).ToString().Trim();
                        if (supply.ColorantValue.ToLower().IndexOf("black") > -1 || supply.ColorantValue.ToLower().Contains("negro") || supply.ColorantValue.ToLower().Contains("preto"))
                            supply.ColorantValue = "black";
                        else if (supply.ColorantValue.ToLower().IndexOf("cyan") > -1 || supply.ColorantValue.ToLower().Contains("ciano"))
                            supply.ColorantValue = "cyan";
                        else if (supply.ColorantValue.ToLower().IndexOf("magenta") > -1)
                            supply.ColorantValue = "magenta";
                        else if (supply.ColorantValue.ToLower().IndexOf("yellow") > -1 || supply.ColorantValue.ToLower().Contains("amarillo") || supply.ColorantValue.ToLower().Contains("amarelo"))
                            supply.ColorantValue = "yellow";
                        else
                            supply.ColorantValue = "NoApply";
                    }
                    catch { }
                }
            }

            // Capacity, type, level and unit are read raw here; the next pass rescales capacity
            // and level according to Unit.
            for (int i = 0; i < PrinterDevice.SuppliesList.Count; i++)
            {
                Supply supply = PrinterDevice.SuppliesList[i];
                supply.MaxCapacity = SnmpHelper.GetResponseInt32(OidMaxCapacity + Convert.ToString(i + 1), PrinterDevice);
                supply.Type = (SupplyType)SnmpHelper.GetResponseInt32(OidType + Convert.ToString(i + 1), PrinterDevice);
                supply.Level = SnmpHelper.GetResponseInt32(OidLevel + Convert.ToString(i + 1), PrinterDevice);
                supply.Unit = SnmpHelper.GetResponseInt32(OidUnit + Convert.ToString(i + 1), PrinterDevice);
            }

            foreach (Supply supply in PrinterDevice.SuppliesList)
            {
                // Unit 13 readings are multiplied by 2.5 and rounded by Convert.ToInt32, so a
                // level of 100 becomes 250. If a conversion throws, the raw value is kept.
                if (supply.Unit == 13)
                {
                    try { double valorConversao = Convert.ToDouble(supply.MaxCapacity) * 2.5; supply.MaxCapacity = Convert.ToInt32(valorConversao); }
                    catch { }
                    try { double valorConversao = Convert.ToDouble(supply.Level) * 2.5; supply.Level = Convert.ToInt32(valorConversao); }
                    catch { }

                }
                else if (supply.Unit == 18)
                {
                    // Unit 18 readings are divided by 2612.4640. For example, a capacity of 261246
                    // gives 99.9998…, which Convert.ToInt32 rounds to 100.
                    double valorConversao = Convert.ToDouble(supply.MaxCapacity) / 2612.4640D;
                    supply.MaxCapacity = Convert.ToInt32(valorConversao);
                    valorConversao = Convert.ToDouble(supply.Level) / 2612.4640D;
                    supply.Level = Convert.ToInt32(valorConversao);
                }
                else if (supply.Unit == 19)
                    supply.MaxCapacity = -2;


                // The part number is the trimmed text after the last space, so "Toner ABC1234"
                // gives "ABC1234", and tokens shorter than six characters are discarded. A
                // description without any space makes Substring throw, which also leaves
                // PartNumber empty.
                try
                {
                    int inicio = supply.Description.LastIndexOf(" ");
                    int fim = supply.Description.Length - inicio;
                    string part_number = supply.Description.Substring(inicio, fim).Trim();
                    if (part_number.Length >= 6)
                        supply.PartNumber = part_number;
                    else
                        supply.PartNumber = "";
                }
                catch { supply.PartNumber = ""; }

                // A known part number, compared in lower case, replaces MaxCapacity with the fixed
                // value from this table. Unlisted part numbers keep the value computed above.
                if (supply.PartNumber.Length > 0)
                {
                    switch (supply.PartNumber.ToLower())
                    {
                        case "c4127x":
                            supply.MaxCapacity = 10000;
                            break;

                        case "q1338a":
                            supply.MaxCapacity = 12000;
                            break;

                        case "c8061x":
                            supply.MaxCapacity = 10000;
                            break;

                        case "c8061a":
                            supply.MaxCapacity = 6000;
                            break;

                        case "c7115a":
                            supply.MaxCapacity = 2500;
                            break;

                        case "q2612a":
                            supply.MaxCapacity = 2000;
                            break;

                        case "c4092a":
                            supply.MaxCapacity = 2500;
                            break;

                        case "q2624a":
                            supply.MaxCapacity = 2500;
                            break;

                        case "q5949a":
                            supply.MaxCapacity = 2500;
                            break;

                        case "c7115x":
                            supply.MaxCapacity = 3500;
                            break;

                        case "q2613a":
                            supply.MaxCapacity = 2500;
                            break;

                        case "q2613x":
                            supply.MaxCapacity = 4000;
                            break;

                        case "q5949x":
                            supply.MaxCapacity = 6000;
                            break;

                        case "q7553a":
                            supply.MaxCapacity = 3000;
                            break;

                        case "q7553x":
                            supply.MaxCapacity = 7000;
                            break;

                        case "c4096a":
                            supply.MaxCapacity = 5000;
                            break;

                        case "q2610a":
                            supply.MaxCapacity = 6000;
                            break;

                        case "q6511a":
                            supply.MaxCapacity = 6000;
                            break;

                        case "q6511x":
                            supply.MaxCapacity = 12000;
                            break;

                        case "q7551a":
                            supply.MaxCapacity = 6500;
                            break;

                        case "q7551x":
                            supply.MaxCapacity = 13000;
                            break;

                        case "c3906a":
                            supply.MaxCapacity = 2500;
                            break;

                        case "ce255a":
                            supply.MaxCapacity = 6000;
                            break;

                        case "ce255x":
                            supply.MaxCapacity = 12000;
                            break;

                        case "cc530a":
                            supply.MaxCapacity = 3500;
                            break;

                        case "cc531a":
                            supply.MaxCapacity = 2800;
                            break;

                        case "cc532a":
                            supply.MaxCapacity = 2800;
                            break;

                        case "cc533a":
                            supply.MaxCapacity = 2800;
                            break;

                        case "ce505a":
                            supply.MaxCapacity = 2300;
                            break;

                        case "ce505x":
                            supply.MaxCapacity = 6500;
                            break;

                        default:
                            break;
                    }
                }

                // Unit 19 supplies take their level directly as the remaining status, with
                // MaxCapacity already set to -2. Every other unit goes through CalcStatusSupply,
                // which sees the capacity left by the table above.
                if (supply.Unit == 19)
                    supply.StatusRemain = supply.Level;
                else
                    supply.CalcStatusSupply();
            }
            // This pass runs after the status pass. Every supply therefore leaves this method with
            // MaxCapacity -2, together with whatever status was computed before that overwrite.
            for (int i = 0; i < PrinterDevice.SuppliesList.Count; i++)
            {
                PrinterDevice.SuppliesList[i].SerialNumber = GetSerialNumberFromSupply(i + 1);
                PrinterDevice.SuppliesList[i].MaxCapacity = -2;
            }
        }

        /// <summary>
        /// Reads the serial text for a one-based supply index embedded in the OID and drops its
        /// first two characters. Any failure, including a response shorter than two characters,
        /// returns an empty string.
        /// </summary>
        private string GetSerialNumberFromSupply(int supplyID)
        {
            try
            {
                return SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.10.1.1.3." + supplyID.ToString() + ".0", PrinterDevice).ToString().Substring(2);
            }
            catch
            {
                return string.Empty;
            }
        }
    }
}
