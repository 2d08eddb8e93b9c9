/*
 * Reads supply data for one printer model by combining a scraped status web page with SNMP
 * queries. The constructor stores the device and builds the page URL from its resolved address.
 * LoadSuppliesList fetches that page for a part and serial number, reads a description over SNMP
 * and registers one supply through Statistic.AddSupply. It then walks the device's supplies list
 * in three passes: colorant index, colorant value, and finally capacity, unit, type and level.
 * Counters come entirely from the base class.
 */
using System;
using JalvaTec.Core.Net.Protocols.SNMP.SnmpV3;
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics;
using dalvaLin.PrintersMonitor.Business.Events.HtmlHelpers;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    public class HPLaserJet1300n : HPStatistics
    {
        /// <summary>
        /// Address of the device's supplies status page, set once in the constructor and read only
        /// by LoadSuppliesList.
        /// </summary>
        private string _urlSupplySettings;

        public HPLaserJet1300n(PrinterDevice printerDevice)
        {
            PrinterDevice = printerDevice;
            _urlSupplySettings = "http://" + printerDevice.IpAddressResolved + "/hp/device/info_suppliesStatus.html";
            AgentSDK.Log.Debug($"Reading => {PrinterDevice.Manufacturer}, {PrinterDevice.Model}, {PrinterDevice.IpAddressResolved}");
        }

        public override void LoadSuppliesList()
        {
            AgentSDK.Log.Debug($"{PrinterDevice.Model} ({PrinterDevice.IpAddressResolved}) using parser web to loader serial number and part number of supplies. Url: {_urlSupplySettings}");

            HttpInspector httpInspector = new HttpInspector(_urlSupplySettings);
            var html = httpInspector.RequestHTML();
            // The part number starts a fixed 16 characters past the start of the label and runs up
            // to the next closing font tag, so it depends on the page keeping that exact layout.
            var indexStart = html.IndexOf("HP Part Number") + 16;
            var indexEnd = html.IndexOf("</font>", indexStart);
            var pn = html.Substring(indexStart, indexEnd - indexStart);

            Supply supply = new Supply();
            supply.PartNumber = pn;

            // The serial number is a fixed 7-character slice beginning 156 characters after the
            // label, so the markup between label and value must keep that exact length.
            indexStart = html.IndexOf("Serial Number:") + 156;
            var sn = html.Substring(indexStart, 7);
            supply.SerialNumber = sn;

            int counter = 1;

            try
            {
                // Only description row 1 is queried, and any SNMP error here is rethrown, so the
                // method stops before the supply is added.
                var valueAux = SnmpHelper.GetResponse(OidDescriptionInitial + counter.ToString(), PrinterDevice);
                if (valueAux is string)
                {
                    supply.Description = valueAux.ToString();
                    // The same character replacements run in both the string and the OctetString
                    // branch; a value of any other type leaves Description unset.
                    supply.Description = supply.Description.Replace("?", "ç").Replace("‡", "ç").Replace("Æ", "ã");
                }
                else if (valueAux is OctetString)
                {
                    if ((valueAux as OctetString) != null)
                    {
                        supply.Description = HexToString(valueAux);
                    }
                    supply.Description = supply.Description.Replace("?", "ç").Replace("‡", "ç").Replace("Æ", "ã");
                }
            }
            catch
            {
                throw;
            }

            Statistic.AddSupply(PrinterDevice, supply);
            var oid = ".1.3.6.1.2.1.43.11.1.1.3.1.";

            // List position i maps to SNMP row i+1. A failed read sets ColorantIndex to 0, which
            // the next pass treats as having no colorant and records as "NoApply".
            for (int i = 0; i < PrinterDevice.SuppliesList.Count; i++)
            {
                supply = PrinterDevice.SuppliesList[i];
                try
                {
                    supply.ColorantIndex = SnmpHelper.GetResponseInt32(oid + Convert.ToString(i + 1), PrinterDevice);
                }
                catch
                {
                    supply.ColorantIndex = 0;
                }
            }

            oid = ".1.3.6.1.2.1.43.12.1.1.4.1.";

            for (int i = 0; i < PrinterDevice.SuppliesList.Count; i++)
            {
                supply = PrinterDevice.SuppliesList[i];
                try
                {
                    // The colorant table is looked up by the index read in the first pass, not by
                    // the list position.
                    if (supply.ColorantIndex == 0)
                    {
                        supply.ColorantValue = "NoApply";
                    }
                    else
                    {
                        supply.ColorantValue = SnmpHelper.GetResponse(oid + supply.ColorantIndex, PrinterDevice).ToString();
                    }
                }
                catch
                {
                    supply.ColorantValue = "NoApply";
                }
            }

            oid = ".1.3.6.1.2.1.43.11.1.1.8.1.";
            var oidLevel = ".1.3.6.1.2.1.43.11.1.1.9.1.";
            var oidType = ".1.3.6.1.2.1.43.11.1.1.5.1.";
            var oidUnit = ".1.3.6.1.2.1.43.11.1.1.7.1.";

            for (int i = 0; i < PrinterDevice.SuppliesList.Count; i++)
            {
                supply = PrinterDevice.SuppliesList[i];

                try
                {
                    supply.MaxCapacity = SnmpHelper.GetResponseInt32(oid + Convert.ToString(i + 1), PrinterDevice);
                    supply.Unit = SnmpHelper.GetResponseInt32(oidUnit + Convert.ToString(i + 1), PrinterDevice);                    

                    // Percentage readings are scaled by 2.5, so a raw 40 becomes 100.
                    // Convert.ToInt32 rounds halves to even, so a raw 41 (102.5) becomes 102.
                    if (supply.Unit == (int)SupplyCapacityUnit.Percentage)
                    {
                        //Por algum motivo, esses modelos consideram os valores em percentual, mas calculado em cima de 250. Supondo que uma garrafa de tinta, por exemplo, está cheia, a impressora vai retornar 100. Porém, 100% de 250 é igual a 2.5, então na prática, temos apenas 1% de tinta.
                        //Multiplicar o valor lido por 2,5 é necessário para mostrar o valor real de suprimentos
                        double dAux = Convert.ToDouble(supply.MaxCapacity) * 2.5;
                        supply.MaxCapacity = Convert.ToInt32(dAux);
                    }
                    else if (supply.Unit == (int)SupplyCapacityUnit.Other)
                    {
                        // -2 marks a capacity whose unit is Other; such supplies also skip the
                        // status calculation at the end of the loop.
                        supply.MaxCapacity = -2;
                    }
                }
                catch
                {
                    // -999 marks a failed capacity or unit read; Level uses the same marker when
                    // its own read fails.
                    supply.MaxCapacity = -999;
                }

                try
                {
                    supply.Type = (SupplyType)SnmpHelper.GetResponseInt32(oidType + Convert.ToString(i + 1), PrinterDevice);
                }
                catch
                {
                    // Type falls back to SupplyType.Total when its query fails.
                    supply.Type = SupplyType.Total;
                }

                try
                {
                    supply.Level = SnmpHelper.GetResponseInt32(oidLevel + Convert.ToString(i + 1), PrinterDevice);

                    if (supply.Unit == (int)SupplyCapacityUnit.Percentage)
                    {
                        //Por algum motivo, esses modelos consideram os valores em percentual, mas calculado em cima de 250. Supondo que uma garrafa de tinta, por exemplo, está cheia, a impressora vai retornar 100. Porém, 100% de 250 é igual a 2.5, então na prática, temos apenas 1% de tinta.
                        //Multiplicar o valor lido por 2,5 é necessário para mostrar o valor real de suprimentos
                        double dAux = Convert.ToDouble(supply.Level) * 2.5;
                        supply.Level = Convert.ToInt32(dAux);
                    }
                }
                catch
                {
                    supply.Level = -999;
                }

                // Status is computed only for units other than Other, because for those
                // MaxCapacity was replaced with -2 above.
                if(supply.Unit != (int)SupplyCapacityUnit.Other)
                {
                    supply.CalcStatusSupply();
                }
            }
        }

        /// <summary>
        /// Counters use the shared HPStatistics logic unchanged.
        /// </summary>
        public override void LoadCountersList()
        {
            base.LoadCountersList();
        }
    }
}
