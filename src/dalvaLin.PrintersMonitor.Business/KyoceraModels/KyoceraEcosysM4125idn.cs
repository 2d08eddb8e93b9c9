/*
 * Reads firmware and page counters over SNMP for one monochrome multifunction model and stores
 * them on the shared PrinterDevice. LoadCountersList runs the inherited load, clears that load's
 * Total, PrintMono and CopyMono entries, and relabels PrintCounter entries as Duplex. It then
 * reads those three counters from model-specific OIDs. Capability flags are fixed constants.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using FensaTra.SDK.Setup;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KyoceraModels
{
    public class KyoceraEcosysM4125idn : KyoceraStatistics
    {
        public KyoceraEcosysM4125idn(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }
        public override string GetFirmwareVersion()
        {
            try
            {
                // Only one firmware component is read; a failure returns an empty string.
                return SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.1", this.printerDevice).ToString();
            }
            catch
            {
                return "";
            }
        }

        public override void GetIsCopier()
        {
            this.printerDevice.IsCopier = true;
        }

        public override void GetIsFax()
        {
            this.printerDevice.IsFax = true;
        }

        public override void GetIsColor()
        {
            this.printerDevice.IsColor = false;
        }

        public override void GetIsDuplex()
        {
            this.printerDevice.IsDuplex = true;
        }

        public override void GetIsScan()
        {
            this.printerDevice.IsScan = true;
        }

        public override void LoadCountersList()
        {
            base.LoadCountersList();

            // This iterates a ToList copy so entries can be removed from CountersList during the
            // loop. Removing the three base entries leaves only the values read below for those
            // types.
            foreach (Counter countr in this.printerDevice.CountersList.ToList())
            {
                if (countr.Type == CounterType.Total || countr.Type == CounterType.PrintMono || countr.Type == CounterType.CopyMono)
                {
                    this.printerDevice.CountersList.Remove(countr);
                }

                // Type is changed on the object itself, which still sits in CountersList, so the
                // Duplex relabel takes effect on the device.
                if (countr.Type == CounterType.PrintCounter)
                {
                    countr.Type = CounterType.Duplex;
                }
            }

            Counter totalCounter = new Counter(CounterType.Total);
            // Chained assignment: one SNMP read sets Total, then Mono to the same value.
            totalCounter.Mono = totalCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.1", this.printerDevice);
            Statistic.AddCounter(this.printerDevice, totalCounter);

            Counter printMonoCounter = new Counter(CounterType.PrintMono);
            printMonoCounter.Mono = printMonoCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.2", this.printerDevice);
            Statistic.AddCounter(this.printerDevice, printMonoCounter);

            Counter copyMonoCounter = new Counter(CounterType.CopyMono);
            // Unlike the two counters above, only Total is set for the copy counter.
            copyMonoCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.5.1.1.2.1", this.printerDevice);
            Statistic.AddCounter(this.printerDevice, copyMonoCounter);
        }

    }
}
