/*
 * Describes a color multifunction model through fixed capability flags, a counters list built
 * entirely from SNMP reads without the base loader, and the HL5340D supplies list with ink and
 * unit entries removed. Each counter is created, filled and passed to Statistic.AddCounter before
 * the variable is reused for the next one, so AddCounter receives counters in code order.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System;
using System.Collections.Generic;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels
{
    public class DCP9020CDN : BrotherStatistics
    {
        public DCP9020CDN(PrinterDevice printerDevice)
        {
            PrinterDevice = printerDevice;

            AgentSDK.Log.Debug($"Reading => {PrinterDevice.Manufacturer}, {PrinterDevice.Model}, {PrinterDevice.IpAddressResolved}");
        }

        public override void GetIsCopier() => PrinterDevice.IsCopier = true;
        public override void GetIsFax() => PrinterDevice.IsFax = true;
        public override void GetIsColor() => PrinterDevice.IsColor = true;
        public override void GetIsDuplex() => PrinterDevice.IsDuplex = true;
        public override void GetIsScan() => PrinterDevice.IsScan = true;

        public override void LoadCountersList()
        {
            // OidGeneral comes from the base class and feeds only the Total of the Miscellaneous
            // counter.
            var counter = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.Miscellaneous);
            counter.Total = SnmpHelper.GetResponseInt32(OidGeneral, PrinterDevice);
            Statistic.AddCounter(PrinterDevice, counter);

            // The next three counters read consecutive OIDs ending .1 to .9 in groups of three,
            // each group in the order Total, Color, Mono; e.g. ColorPage takes .4, .5 and .6.
            counter = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.MonoPage);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.1", PrinterDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.2", PrinterDevice);
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.3", PrinterDevice);
            Statistic.AddCounter(PrinterDevice, counter);

            counter = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.ColorPage);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.4", PrinterDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.5", PrinterDevice);
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.6", PrinterDevice);
            Statistic.AddCounter(PrinterDevice, counter);

            counter = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.CopyTotalPage);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.7", PrinterDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.8", PrinterDevice);
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.9", PrinterDevice);
            Statistic.AddCounter(PrinterDevice, counter);

            // The two fax counters each carry only a Total, read from OIDs outside that run.
            counter = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.FaxPage);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.54.2.2.1.3.1", PrinterDevice);
            Statistic.AddCounter(PrinterDevice, counter);

            counter = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.FaxColorPage);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3.1", PrinterDevice);
            Statistic.AddCounter(PrinterDevice, counter);
       }


        public override void LoadSuppliesList()
        {
            AgentSDK.Log.Debug($"{PrinterDevice.Model} using HL5340D's supplies loader");
            var impl = new HL5340D(PrinterDevice);
            impl.LoadSuppliesList();

            // The loop walks a copy while removing from the device list, which keeps the
            // enumeration valid. The test is a plain substring match, so any description
            // containing 'ink' or 'unit' anywhere, such as 'Toner/Ink' or 'Belt Unit', is dropped.
            var values = new List<Monitor.Business.Supplies.Supply>(PrinterDevice.SuppliesList);
            foreach (var item in values)
            {
                if (item.Description.ToLower().Contains("ink") || item.Description.ToLower().Contains("unit"))
                {
                    PrinterDevice.SuppliesList.Remove(item);
                }
            }
        }
    }
}
