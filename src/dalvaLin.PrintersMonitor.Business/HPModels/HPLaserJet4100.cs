/*
 * Builds a single toner supply and a single Print counter for one model, reading every value over
 * SNMP. The supply routine reads description, capacity, unit, type and level in that order. The
 * order matters because the unit read alongside capacity decides how capacity and level are scaled
 * and whether the status calculation runs. Each numeric read has its own try with a sentinel
 * fallback, but the serial number read has none.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System;
using System.Text.RegularExpressions;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    public class HPLaserJet4100 : HPStatistics
    {
        public HPLaserJet4100(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override void LoadSuppliesList()
        {
            Supply supplyToner = new Supply();
            object objDescription = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.1", printerDevice);

            // The description can arrive as plain text or as an OctetString that needs hex
            // decoding, and both branches apply the same character substitutions. Any other type
            // leaves Description unset by this method.
            if (objDescription is String)
            {
                supplyToner.Description = objDescription.ToString();
                supplyToner.Description = supplyToner.Description.Replace("?", "ç").Replace("‡", "ç").Replace("Æ", "ã");
            }
            else if (objDescription is JalvaTec.Core.Net.Protocols.SNMP.SnmpV3.OctetString)
            {
                if ((objDescription as JalvaTec.Core.Net.Protocols.SNMP.SnmpV3.OctetString) != null)
                {
                    supplyToner.Description = HexToString(objDescription);
                }
                supplyToner.Description = supplyToner.Description.Replace("?", "ç").Replace("‡", "ç").Replace("Æ", "ã");
            }

            supplyToner.ColorantIndex = 1;
            supplyToner.ColorantValue = "black";


            try
            {
                supplyToner.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.1", printerDevice);
                supplyToner.Unit = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.7.1.1", printerDevice);

                // Unit 13 scales capacity by 2.5, so 4000 becomes 10000. Convert.ToInt32 rounds
                // halves to even: 3 becomes 7.5 and then 8, while 1 becomes 2.5 and then 2.
                if (supplyToner.Unit == 13)
                {
                    double aux = Convert.ToDouble(supplyToner.MaxCapacity) * 2.5;
                    supplyToner.MaxCapacity = Convert.ToInt32(aux);
                }
                else if (supplyToner.Unit == 19)
                {
                    // Unit 19 stores -2 as the capacity and, further down, skips CalcStatusSupply.
                    supplyToner.MaxCapacity = -2;
                }

            }
            catch
            {
                // A failed capacity or unit read leaves -999 as the capacity. If the failure came
                // before the unit read, Unit keeps whatever value it already had.
                supplyToner.MaxCapacity = -999;
            }
            try
            {
                string sCOLOR = ".1.3.6.1.2.1.43.11.1.1.5.1.1";
                supplyToner.Type = (SupplyType)SnmpHelper.GetResponseInt32(sCOLOR, printerDevice);
            }
            catch
            {
                supplyToner.Type = SupplyType.Unknown;
            }
            try
            {
                supplyToner.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.1", printerDevice);

                // Level gets the same 2.5 scaling, so it stays in proportion to the scaled
                // capacity.
                if (supplyToner.Unit == 13)
                {
                    double aux = Convert.ToDouble(supplyToner.Level) * 2.5;
                    supplyToner.Level = Convert.ToInt32(aux);
                }
            }
            catch
            {
                supplyToner.Level = -999;
            }


            // The status is calculated only after capacity, unit and level are final.
            if (supplyToner.Unit != 19)
            {
                supplyToner.CalcStatusSupply();
            }

            string strTmp = "";
            strTmp = SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.10.1.3.0", printerDevice).ToString();
            // Removes the first two characters. This read is outside any try, so a short or
            // missing response throws, and the toner is never added.
            strTmp = strTmp.Substring(2);
            supplyToner.SerialNumber = strTmp;

            try
            {
                // The last space-separated word is taken as the candidate; for "Black Cartridge
                // C1234X" it is "C1234X". With no space, LastIndexOf gives -1, Substring throws,
                // and the catch sets an empty part number.
                int startIndex = supplyToner.Description.LastIndexOf(" ");
                int lenght = supplyToner.Description.Length - startIndex;
                string strTemp = supplyToner.Description.Substring(startIndex, lenght).Trim();
                Regex myregex = new Regex(@"\S\d\d\d\d\S");
                // IsMatch also succeeds on a longer word that contains the pattern. The length
                // check of 6 therefore requires the whole word to be one non-space character, four
                // digits and one non-space character.
                if (myregex.IsMatch(strTemp) && strTemp.Length == 6)
                {
                    supplyToner.PartNumber = strTemp;
                }
                else
                {
                    supplyToner.PartNumber = string.Empty;
                }
            }
            catch
            {
                supplyToner.PartNumber = string.Empty;
            }

            Statistic.AddSupply(printerDevice, supplyToner);
        }

        public override void LoadCountersList()
        {
            Counter aux = new Counter(CounterType.Print);
            aux.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
            // This is the model's only counter, and Mono mirrors Total.
            aux.Mono = aux.Total;
            Statistic.AddCounter(printerDevice, aux);
        }
    }
}
