using System;
using JalvaTec.Core.Net.Protocols.SNMP.SnmpV3;
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics;
using dalvaLin.PrintersMonitor.Business.Events.HtmlHelpers;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    /// <summary>
    /// Supply and counter reader for the LaserJet 1320n. It is like the 1320, but keeps the scaled
    /// capacity and reads a 7-character serial.
    /// </summary>
    public class HPLaserJet1320n : HPStatistics
    {
        private string _urlSupplySettings;

        public HPLaserJet1320n(PrinterDevice printerDevice)
        {
            PrinterDevice = printerDevice;
            _urlSupplySettings = "http://" + printerDevice.IpAddressResolved + "/hp/device/info_suppliesStatus.html";
            AgentSDK.Log.Debug($"Reading => {PrinterDevice.Manufacturer}, {PrinterDevice.Model}, {PrinterDevice.IpAddressResolved}");
        }

        public override void LoadCountersList()
        {
            var counter = new Counter(CounterType.Total);
            // The total page count is treated as all mono, and the PageMono counter copies the
            // same values.
            counter.Total = counter.Mono = SnmpHelper.GetResponseInt32(OidGeneral, PrinterDevice);
            Statistic.AddCounter(PrinterDevice, counter);

            var counterPageMono = new Counter(CounterType.PageMono);
            counterPageMono.Total = counter.Total;
            counterPageMono.Mono = counter.Mono;
            Statistic.AddCounter(PrinterDevice, counterPageMono);

            var counter1200 = new Counter(CounterType._1200);
            // The _1200 counter comes from a vendor-specific query and is stored as both total and
            // mono.
            counter1200.Total = counter1200.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.2.22.0", PrinterDevice);
            Statistic.AddCounter(PrinterDevice, counter1200);
        }

        public override void LoadSuppliesList()
        {
            AgentSDK.Log.Debug($"{PrinterDevice.Model} ({PrinterDevice.IpAddressResolved}) using parser web to loader serial number and part number of supplies. Url: {_urlSupplySettings}");
            string html = string.Empty;

            HttpInspector httpInspector = new HttpInspector(_urlSupplySettings);
            try
            {
                html = httpInspector.RequestHTML();
            }
            catch
            {
                throw;
            }
            // If the "Order HP Part:" label is missing, the start becomes 14. If no "</font>"
            // follows it, the end is -1 and Substring throws.
            var indexStart = html.IndexOf("Order HP Part:") + 15;
            var indexEnd = html.IndexOf("</font>", indexStart);
            var pnBlack = html.Substring(indexStart, indexEnd - indexStart);

            Supply supply = new Supply();
            supply.PartNumber = pnBlack;

            if (html.ToLower().Contains("serial number:"))
            {
                // The serial is taken at a fixed 156 characters past the case-insensitive label
                // and is 7 characters long here, against 9 on the 1320.
                indexStart = html.ToLower().IndexOf("serial number:") + 156;
                var sn = html.Substring(indexStart, 7);
                supply.SerialNumber = sn;
            }
            else
            {
                supply.SerialNumber = string.Empty;
            }

            var oid = OidDescriptionInitial;
            int indexOid = 1;

            try
            {
                var valueAux = SnmpHelper.GetResponse(oid + indexOid.ToString(), PrinterDevice);
                if (valueAux is string)
                {
                    supply.Description = valueAux.ToString();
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

            // Type, colorant and unit are set after AddSupply on the same object. The loop depends
            // on the Percentage unit set here to apply the scaling.
            Statistic.AddSupply(PrinterDevice, supply);

            supply.ColorantValue = "Black";
            supply.Type = SupplyType.BlackCartridge;
            supply.Unit = (int)SupplyCapacityUnit.Percentage;

            var oidMaxCapacity = ".1.3.6.1.2.1.43.11.1.1.8.1.";
            var oidLevel = ".1.3.6.1.2.1.43.11.1.1.9.1.";

            for (int i = 0; i < PrinterDevice.SuppliesList.Count; i++)
            {

                supply = PrinterDevice.SuppliesList[i];
                supply.MaxCapacity = SnmpHelper.GetResponseInt32(oidMaxCapacity + Convert.ToString(i + 1), PrinterDevice);

                if (supply.Unit == (int)SupplyCapacityUnit.Percentage)
                {
                    //Por algum motivo, esses modelos consideram os valores em percentual, mas calculado em cima de 250. Supondo que uma garrafa de tinta, por exemplo, está cheia, a impressora vai retornar 100. Porém, 100% de 250 é igual a 2.5, então na prática, temos apenas 1% de tinta.
                    //Multiplicar o valor lido por 2,5 é necessário para mostrar o valor real de suprimentos
                    if (supply.MaxCapacity > 0)
                    {
                        double dAux = Convert.ToDouble(supply.MaxCapacity) * 2.5;
                        supply.MaxCapacity = Convert.ToInt32(dAux);
                    }
                }

                supply.Level = SnmpHelper.GetResponseInt32(oidLevel + Convert.ToString(i + 1), PrinterDevice);

                if (supply.Unit == (int)SupplyCapacityUnit.Percentage)
                {
                    //Por algum motivo, esses modelos consideram os valores em percentual, mas calculado em cima de 250. Supondo que uma garrafa de tinta, por exemplo, está cheia, a impressora vai retornar 100. Porém, 100% de 250 é igual a 2.5, então na prática, temos apenas 1% de tinta.
                    //Multiplicar o valor lido por 2,5 é necessário para mostrar o valor real de suprimentos
                    if (supply.Level > 0)
                    {
                        double dAux = Convert.ToDouble(supply.Level) * 2.5;
                        supply.Level = Convert.ToInt32(dAux);
                    }
                }
                // Unlike the 1320, the scaled capacity is kept after the status is calculated.
                supply.CalcStatusSupply();
            }
        }
    }
}
