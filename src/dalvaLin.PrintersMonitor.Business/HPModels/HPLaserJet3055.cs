/*
 * Collects supply and usage-counter readings for one printer model over SNMP and records them
 * through Statistic against the PrinterDevice held by the HPStatistics base. The constructor only
 * stores the device and logs it. Each load method therefore queries the device itself when it is
 * called. LoadSuppliesList first registers a single toner entry and then fills every entry of the
 * device's SuppliesList from per-index OIDs. LoadCountersList reads four counters, each with its
 * own SNMP request.
 */
using System;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    public class HPLaserjet3055 : HPStatistics
    {
        public HPLaserjet3055(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override void LoadSuppliesList()
        {
            Statistic.AddSupply(printerDevice, new Supply()
            {
                Description = "Toner"
            });

            string CARTMAXCAP = ".1.3.6.1.2.1.43.11.1.1.8.1.";
            string TONERLEVEL = ".1.3.6.1.2.1.43.11.1.1.9.1.";
            string oidType = ".1.3.6.1.2.1.43.11.1.1.5.1.";
            string UNIT = ".1.3.6.1.2.1.43.11.1.1.7.1.";

            // List position i maps to OID suffix i + 1, so the first entry reads the prefixes
            // ending in .1. The four reads for one entry are separate requests.
            for (int i = 0; i < printerDevice.SuppliesList.Count; i++)
            {
                var supply = printerDevice.SuppliesList[i];
                supply.MaxCapacity = SnmpHelper.GetResponseInt32(CARTMAXCAP + Convert.ToString(i + 1), printerDevice);
                // The raw integer is cast straight to SupplyType without a range check, so a
                // number with no matching enum member is kept as it is.
                supply.Type = (SupplyType)SnmpHelper.GetResponseInt32(oidType + Convert.ToString(i + 1), printerDevice);
                supply.Level = SnmpHelper.GetResponseInt32(TONERLEVEL + Convert.ToString(i + 1), printerDevice);
                supply.Unit = SnmpHelper.GetResponseInt32(UNIT + Convert.ToString(i + 1), printerDevice);

                // Every entry is marked black, whatever its type reading.
                supply.ColorantValue = "black";
            }
        }

        public override void LoadCountersList()
        {
            Counter aux = new Counter(CounterType.Print);
            // Print and PrintedPages both read OidGeneral, in two separate requests.
            aux.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
            Statistic.AddCounter(printerDevice, aux);

            Counter aux2 = new Counter(CounterType.PrintedPages);
            // PrintedPages stores the same reading in both Total and Mono.
            aux2.Total = aux2.Mono = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
            Statistic.AddCounter(printerDevice, aux2);

            Counter aux3 = new Counter(CounterType.Scan);
            aux3.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.2.2.1.44.0", printerDevice);
            Statistic.AddCounter(printerDevice, aux3);

            Counter aux4 = new Counter(CounterType.Fax);
            aux4.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.3.7.1.32.0", printerDevice);
            Statistic.AddCounter(printerDevice, aux4);
        }
    }
}
