/*
 * Reads supplies and counters for one mono model entirely over SNMP, on top of the base supply
 * list. LoadSuppliesList sets every toner entry's level from one SNMP value. LoadCountersList adds
 * total, mono and duplex counters without calling the base counter loader. SetSupply copies levels
 * from a separate list of toners onto matching public supplies by description; nothing in this
 * class calls it.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels.Interfaces;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System;
using System.Collections.Generic;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels
{
    public class RicohSP4100N : RicohStatistics, IRicohSupplySetter
    {
        public RicohSP4100N(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            foreach (Supply supply in printerDevice.SuppliesList)
            {


                // Every toner entry, whatever its colorant, receives the same SNMP value, and
                // Level and StatusRemain are set together.
                if (supply.Type == SupplyType.Toner)
                    supply.Level = supply.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.24.1.1.5.1", printerDevice);


            }
        }

        public override void LoadCountersList()
        {
            var c = new Counter(CounterType.PeriodoImpressaoTotal);
            // All three counters are read over SNMP, each as a mono-only value with Mono equal to
            // Total.
            c.Mono = c.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
            Statistic.AddCounter(printerDevice, c);

            c = new Counter(CounterType.PeriodoImpressaoPB);
            c.Mono = c.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.2", printerDevice);
            Statistic.AddCounter(printerDevice, c);


            c = new Counter(CounterType.TotalDeFolhasFrenteVerso);
            c.Mono = c.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.5", printerDevice);

            Statistic.AddCounter(printerDevice, c);
        }

        /// <summary>
        /// For each public supply, matches private toners by description after lower-casing,
        /// trimming and removing the black-color words in either language; if several match, the
        /// last match wins.
        /// </summary>
        public void SetSupply(PrinterDevice pd, List<Supply> publicSupplies, List<RicohToner> privateSupplies)
        {
            // For example, "Toner Preto" and "Black Toner" both reduce to "toner" and therefore
            // match. Only the public entries are changed; the private list is read but never
            // modified.
            foreach (Supply supKit in publicSupplies)
            {
                foreach (RicohToner tonerPrivate in privateSupplies)
                {
                    var nameSupply = supKit.Description.ToLower().Replace("preto", string.Empty)
                        .Replace("black", string.Empty).Trim();
                    var privateSupplyName = tonerPrivate.Description.ToLower().Replace("preto", string.Empty)
                        .Replace("black", string.Empty).Trim();
                    if (nameSupply == privateSupplyName)
                    {
                        supKit.Level = tonerPrivate.Level;
                        supKit.StatusRemain = supKit.Level;
                    }
                }
            }
        }
    }
}
