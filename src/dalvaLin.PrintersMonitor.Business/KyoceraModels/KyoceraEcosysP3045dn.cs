/*
 * Adapts the shared Kyocera reader to a model with fixed capabilities and two extra counters. The
 * capability methods set constant flags instead of querying the device: not color, duplex, and no
 * fax, scan or copier. LoadCountersList runs the base load first, copies Total into Mono for
 * TotalPrinter counters, and then adds TotalPages and TotalTray counters that each come from a
 * single reading.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KyoceraModels
{
    public class KyoceraEcosysP3045dn : KyoceraStatistics
    {
        // Methods

        public KyoceraEcosysP3045dn(Monitor.Business.PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {printerDevice.Manufacturer}, {printerDevice.Model}, {printerDevice.IpAddressResolved}");
        }

        public override string GetFirmwareVersion()
        {
            try
            {
                // Any exception from the read or from ToString on its result is caught, and an
                // empty string is returned instead of the error propagating.
                return SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.1", this.printerDevice).ToString();
            }
            catch
            {
                return string.Empty;
            }
        }

        public override void GetIsColor()
        {
            printerDevice.IsColor = false;
        }

        public override void GetIsDuplex()
        {
            printerDevice.IsDuplex = true;
        }

        public override void GetIsFax()
        {
            printerDevice.IsFax = false;
        }

        public override void GetIsScan()
        {
            printerDevice.IsScan = false;
        }

        public override void GetIsCopier()
        {
            printerDevice.IsCopier = false;
        }

        public override void LoadCountersList()
        {
            base.LoadCountersList();

            // Runs after the base load so the counters to patch already exist in CountersList.
            // Each TotalPrinter entry gets Mono set to its Total.
            foreach (Counter counter in printerDevice.CountersList)
            {
                if (counter.Type == CounterType.TotalPrinter)
                {
                     counter.Mono = counter.Total;
                }
            }

            Counter counter2;
            counter2 = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.TotalPages);
            // Both added counters take one reading and copy it into Mono, so Total and Mono are
            // always equal for them.
            counter2.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.5.1.1.3.1", this.printerDevice);
            counter2.Mono = counter2.Total;
            Statistic.AddCounter(this.printerDevice, counter2);

            counter2 = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.TotalTray);
            counter2.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.5.1.1.2.1", this.printerDevice);
            counter2.Mono = counter2.Total;
            Statistic.AddCounter(this.printerDevice, counter2);
        }

    }
}
