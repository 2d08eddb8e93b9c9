/*
 * Reads an HP large-format printer. Supplies come from SNMP: a walk over supply descriptions, then
 * one pass that fills in colorant, capacity, unit, type, level, part number and serial for each
 * supply. Counters come from an XML usage document returned by HPXmlHelper. The description walk
 * reads odd indexes 1, 3, 5 and so on, while the fill pass reads index ind + 1 for colorant and
 * serial and (ind + 1) * 2 for the table columns.
 */
using JalvaTec.Core.Net.Protocols.SNMP.SnmpV3;
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Helpers;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System;
using System.Collections.Generic;
using System.Xml;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    public class DesignJet4520ps : HPStatistics
    {
        //Constructor 
        public DesignJet4520ps(PrinterDevice printerDevice)
        {
            this._printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this._printerDevice.Manufacturer}, {this._printerDevice.Model}, {this._printerDevice.IpAddressResolved}");
        }

        public override void LoadSuppliesList()
        {
            // i starts at 1 and steps by 2. The walk stops only when a read throws or a
            // description is empty.
            var i = 1;
            while (true)
            {
                Supply supply = new Supply();
                try
                {
                    var response = SnmpHelper.GetResponse(OidDescriptionInitial + i.ToString(), this._printerDevice);
                    // A string response is used as is, and an OctetString is first converted with
                    // HexToString. The same character substitutions are applied to both. Any other
                    // response type leaves the description as the new Supply had it.
                    if (response is string)
                    {
                        supply.Description = response.ToString();
                        supply.Description = supply.Description.Replace("?", "ç").Replace("‡", "ç").Replace("Æ", "ã");
                    }
                    else 
                    {
                        if (response is OctetString) 
                        {
                            if (response is OctetString octetString)
                            {
                                supply.Description = HexToString(octetString);
                            }
                            supply.Description = supply.Description.Replace("?", "ç").Replace("‡", "ç").Replace("Æ", "ã");
                        }                        
                    }                    
                }
                catch
                {
                    break;
                }
                // An empty description ends the walk, and that supply is not added.
                if (supply.Description.Length == 0)
                    break;

                Statistic.AddSupply(_printerDevice, supply);
                i = i + 2;
            }


            string _oidSupplyColorant = ".1.3.6.1.2.1.43.12.1.1.4.1.";
            string _oidMaxCapacity = ".1.3.6.1.2.1.43.11.1.1.8.1.";
            string _oidLevel = ".1.3.6.1.2.1.43.11.1.1.9.1.";
            string _oidTypeSupply = ".1.3.6.1.2.1.43.11.1.1.5.1.";
            string _oidUnitSupply = ".1.3.6.1.2.1.43.11.1.1.7.1.";

            // List position ind maps to SNMP indexes. For example, the third supply (ind 2) reads
            // colorant at .3 and capacity, unit, type and level at .6.
            for (int ind = 0; ind < this._printerDevice.SuppliesList.Count; ind++)
            {
                var supply = this._printerDevice.SuppliesList[ind];
                supply.ColorantValue = SnmpHelper.GetResponse(_oidSupplyColorant + Convert.ToString(ind + 1), this._printerDevice).ToString();

                //Máxima capacidade do suprimento
                try
                {
                    // Capacity and level are stored as twice the reading. A failed read stores
                    // -999, a failed unit read stores 15, and a failed type read stores Unknown.
                    supply.MaxCapacity = 2 * SnmpHelper.GetResponseInt32(_oidMaxCapacity + Convert.ToString((ind + 1) * 2), this._printerDevice);
                }
                catch
                {
                    supply.MaxCapacity = -999;
                }
                //Unidade de leitura do suprimento (Percentual, paginas, etc)
                try
                {
                    supply.Unit = SnmpHelper.GetResponseInt32(_oidUnitSupply + Convert.ToString((ind + 1) * 2), this._printerDevice);
                }
                catch
                {
                    supply.Unit = 15;
                }
                //Tipo do suprimento
                try
                {
                    supply.Type = (SupplyType)SnmpHelper.GetResponseInt32(_oidTypeSupply + Convert.ToString((ind + 1) * 2), this._printerDevice);
                }
                catch
                {
                    supply.Type = SupplyType.Unknown;
                }
                //Status atual do suprimento
                try
                {
                    supply.Level = 2 * SnmpHelper.GetResponseInt32(_oidLevel + Convert.ToString((ind + 1) * 2), this._printerDevice);
                }
                catch
                {
                    supply.Level = -999;
                }              

                try
                {
                    // Takes the part number from between the first "(" and the first ")" and
                    // removes that span from the description. For example, "Ink (AB12)" gives part
                    // number "AB12" and description "Ink ". Without a "(" the start index is -1,
                    // Substring throws, the part number becomes empty and the description is left
                    // unchanged.
                    var ini = supply.Description.IndexOf("(");
                    var fim = supply.Description.IndexOf(")");
                    supply.PartNumber = supply.Description.Substring(ini, fim - ini).Trim();
                    supply.PartNumber = supply.PartNumber.Replace("(", "").Replace(")", "").Trim();
                    supply.Description = supply.Description.Remove(ini, fim - ini + 1);
                }
                catch
                {                   
                    supply.PartNumber = String.Empty;                    
                }

                try
                {
                    supply.SerialNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.5.4." + Convert.ToString(ind + 1) + ".18.0", this._printerDevice).ToString();
                    // The first two characters of the serial are dropped. A reply shorter than
                    // that, or a failed read, leaves an empty serial.
                    supply.SerialNumber = supply.SerialNumber.Substring(2);
                }
                catch
                {
                    supply.SerialNumber = String.Empty;
                }
                // Runs only after every field above is set, since it works from them.
                supply.CalcStatusSupply();
            }
        }

        /// <summary>
        /// Sums the Usage value of every Media node, times 100 and rounded by Convert.ToInt32. For
        /// example, 1.25 and 0.5 give 125 + 50 = 175.
        /// </summary>
        public override void LoadCountersList()
        {
            var counterPapersPrinted = new Counter(CounterType.PapersPrinted);
            var xmlHelper = new HPXmlHelper(this._printerDevice);
            XmlDocument dom = xmlHelper.GetOpenUsage();
            try
            {
                foreach (XmlNode node in dom.SelectNodes("/Serviceability/Printer_Usage/Media_Usage/Media"))
                {
                    var cont = Convert.ToDouble(node.SelectSingleNode("./Usage").InnerText.ToString(), System.Globalization.CultureInfo.InvariantCulture);
                    counterPapersPrinted.Total = counterPapersPrinted.Total + Convert.ToInt32(cont * 100);
                }

                // The counter is added only after the whole loop, so a failure part way through
                // discards the partial sum.
                Statistic.AddCounter(this._printerDevice, counterPapersPrinted);
            }
            catch
            {
                // If the media pass fails, sums Total_Ink_Consumed for every cartridge Type,
                // scaled the same way, and records it as the square-metres counter instead.
                var counterSquareMetersOfPapersPrinted = new Counter(CounterType.SquareMetersOfPapersPrinted);
                foreach (XmlNode node in dom.SelectNodes("/Serviceability/Printer_Usage/Cartridges/Cartridge"))
                {
                    foreach (XmlNode node2 in node.SelectNodes("./Type"))
                    {
                        var cont = Convert.ToDouble(node2.SelectSingleNode("./Total_Ink_Consumed").InnerText.ToString(), System.Globalization.CultureInfo.InvariantCulture);
                        counterSquareMetersOfPapersPrinted.Total = counterSquareMetersOfPapersPrinted.Total + Convert.ToInt32(cont * 100);
                    }
                }
                Statistic.AddCounter(this._printerDevice, counterSquareMetersOfPapersPrinted);
            }
        }
    }
}
