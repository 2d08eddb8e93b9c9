/*
 * Specializes the Samsung statistics reader for a multifunction color model, with all five
 * capability flags fixed to true. After the base loaders run, it swaps the first Print counter for
 * an Iprint counter read over SNMP and remaps supply types. The constructor must set the shared
 * printerDevice field before any other override runs.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System;
using System.Collections.Generic;
using System.Linq;
using dalvaLin.Monitor.Business.Supplies;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SamsungModels
{
    public class SamsungC4062FX : SamsungStatistics
    {
        public SamsungC4062FX(PrinterDevice printerDevice)
        {
            base.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {printerDevice.Manufacturer}, {printerDevice.Model}, {printerDevice.IpAddressResolved}");
        }
        public override void GetIsCopier()
        {
            printerDevice.IsCopier = true;
        }
        public override void GetIsFax()
        {
            printerDevice.IsFax = true;
        }
        public override void GetIsColor()
        {
            printerDevice.IsColor = true;
        }
        public override void GetIsDuplex()
        {
            printerDevice.IsDuplex = true;
        }
        public override void GetIsScan()
        {
            printerDevice.IsScan = true;
        }
        public override void LoadCountersList()
        {
            base.LoadCountersList();

            // Only the first Print counter is removed; the break is required because continuing
            // the foreach after removing from CountersList would throw on the next iteration.
            foreach (Counter counter in printerDevice.CountersList)
            {
                if (counter.Type == CounterType.Print)
                {
                    printerDevice.CountersList.Remove(counter);
                    break;
                }
            }

            // Mono and color come from two vendor-specific OIDs and the total is their sum, e.g.
            // 1200 mono and 300 color give 1500.
            Counter counterIprint = new Counter(CounterType.Iprint);
            counterIprint.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.236.11.5.11.53.11.2.1.7.1.67", printerDevice);
            counterIprint.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.236.11.5.11.53.11.2.1.7.1.66", printerDevice);
            counterIprint.Total = counterIprint.Mono + counterIprint.Color;
            Statistic.AddCounter(printerDevice, counterIprint);
        }
        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            foreach (Supply supply in printerDevice.SuppliesList)
            {
                // The description match is case-insensitive; a transfer unit becomes a Drum, and a
                // separate check turns ReservoirPermanently entries into Toner.
                if (supply.Description.ToLower().Contains("transfer unit"))
                {
                    supply.Type = SupplyType.Drum;
                }

                if (supply.Type == SupplyType.ReservoirPermanently)
                {
                    supply.Type = SupplyType.Toner;
                }
            }
        }
    }
}
