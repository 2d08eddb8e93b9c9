/*
 * Borrows counter loading from the KyoceraKM1820 class for this model and then clears the Mono
 * value of its Prints counters. Supplies use the base loader unchanged.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KyoceraModels
{
    public class KyoceraFS1035MFP : KyoceraStatistics
    {
        public KyoceraFS1035MFP(PrinterDevice printerDevice)
        {
            this.PrinterDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.PrinterDevice.Manufacturer}, {this.PrinterDevice.Model}, {this.PrinterDevice.IpAddressResolved}");
        }

        public override void LoadCountersList()
        {
            // The KyoceraKM1820 reader is built on the same PrinterDevice, and this class's own
            // base LoadCountersList is never called.
            var stats = new KyoceraKM1820(PrinterDevice);
            stats.LoadCountersList();
            foreach (var counter in PrinterDevice.CountersList)
            {
                if (counter.Type == CounterType.Prints)
                {
                    counter.Mono = 0;
                }
            }
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
        }
    }
}
