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
    /// Supply and counter reader for the LaserJet 1320. The supply is fixed to a single black
    /// cartridge measured in percent.
    /// </summary>
    public class HPLaserJet1320 : HPStatistics
    {
        private string _urlSupplySettings;

        public HPLaserJet1320(PrinterDevice printerDevice)
        {
            PrinterDevice = printerDevice;
            _urlSupplySettings = "http://" + printerDevice.IpAddressResolved + "/hp/device/info_suppliesStatus.html";
            AgentSDK.Log.Debug($"Reading => {PrinterDevice.Manufacturer}, {PrinterDevice.Model}, {PrinterDevice.IpAddressResolved}");
        }

        public override void LoadCountersList()
        {
            var counter = new Counter(CounterType.Total);
            counter.Total = SnmpHelper.GetResponseInt32(OidGeneral, PrinterDevice);
            Statistic.AddCounter(PrinterDevice, counter);

            var counterOther = new Counter(CounterType.Other);
            // A vendor-specific counter is stored as both total and mono in a counter of type
            // Other.
            counterOther.Total = counterOther.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.2.5.0", PrinterDevice);
            Statistic.AddCounter(PrinterDevice, counterOther);
        }

        public override void LoadSuppliesList()
        {
            AgentSDK.Log.Debug($"{PrinterDevice.Model} ({PrinterDevice.IpAddressResolved}) using parser web to loader serial number and part number of supplies. Url: {_urlSupplySettings}");
            string html = string.Empty;
            Supply supply = new Supply();

            HttpInspector httpInspector = new HttpInspector(_urlSupplySettings);
            try
            {
                html = httpInspector.RequestHTML();
            }
            catch
            {
                throw;
            }
            // The offset 15 is the length of "Order HP Part:" plus one. A missing label gives a
            // start of 14 rather than an exception.
            var indexStart = html.IndexOf("Order HP Part:") + 15;
            var indexEnd = html.IndexOf("</font>", indexStart);
            var pnBlack = html.Substring(indexStart, indexEnd - indexStart);
            supply.PartNumber = pnBlack;

            if (html.ToLower().Contains("serial number:"))
            {
                // The search is case-insensitive, but the serial is still cut at a fixed 156
                // characters past the label, 9 characters long. The lowercased text has the same
                // length as the page, so the index lines up.
                indexStart = html.ToLower().IndexOf("serial number:") + 156;
                var sn = html.Substring(indexStart, 9);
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

            Statistic.AddSupply(PrinterDevice, supply);
            // These values are set after AddSupply on the same object, so they are assumed to
            // reach the listed supply. The Percentage unit is what makes the scaling below apply.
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
                // Status has to be calculated while the real capacity is still set, because the
                // next line overwrites it.
                supply.CalcStatusSupply();

                // After the status is worked out, capacity is reported as -2 (unknown unit) for
                // this model.
                supply.MaxCapacity = -2;
            }
        }
    }
}
