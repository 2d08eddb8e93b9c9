/*
 * Describes a monochrome multifunction model with fixed capabilities, reusing the base counters
 * and the HL5340D supplies loader and then trimming both results. Both load methods edit the
 * shared PrinterDevice lists that the delegated loaders fill.
 */
using dalvaLin.Monitor.Business;
using FensaTra.SDK.Setup;
using System;
using System.Collections.Generic;
using System.Linq;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels
{
    public class DCP8250DN : BrotherStatistics
    {
        public DCP8250DN(PrinterDevice printerDevice)
        {
            PrinterDevice = printerDevice;

            AgentSDK.Log.Debug($"Reading => {PrinterDevice.Manufacturer}, {PrinterDevice.Model}, {PrinterDevice.IpAddressResolved}");
        }

        public override void GetIsCopier() => PrinterDevice.IsCopier = true; 
        public override void GetIsFax() => PrinterDevice.IsFax = true;
        public override void GetIsColor() => PrinterDevice.IsColor = false;
        public override void GetIsDuplex() => PrinterDevice.IsDuplex = true;
        public override void GetIsScan() => PrinterDevice.IsScan = true;

        public override void LoadCountersList()
        {
            // Every Miscellaneous counter in the base list has Mono zeroed, with no break; Color
            // and Total are kept and no counters are added.
            base.LoadCountersList();
            foreach (var printerCounter in PrinterDevice.CountersList)
            {
                if (printerCounter.Type == Monitor.Business.Counters.CounterType.Miscellaneous)
                {
                    printerCounter.Mono = 0;
                }
            }
        }

        public override void LoadSuppliesList()
        {
            AgentSDK.Log.Debug($"{PrinterDevice.Model} using HL5340D's supplies loader");
            var impl = new HL5340D(PrinterDevice);
            impl.LoadSuppliesList();
            // Iterates a snapshot so removal is allowed; entries containing 'toner/ink' or ' unit'
            // with its leading space are dropped, so 'Drum Unit' goes while a description starting
            // with 'Unit' stays.
            foreach (var item in PrinterDevice.SuppliesList.ToList())
            {
                if (item.Description.ToLower().IndexOf("toner/ink") > -1)
                {
                    PrinterDevice.SuppliesList.Remove(item);
                }
                if (item.Description.ToLower().Contains(" unit"))
                {
                    PrinterDevice.SuppliesList.Remove(item);
                }
            }
        }

    }
}
