/*
 * Adapts the shared Kyocera reader to a model reported, through constant flag values, as mono and
 * duplex with no fax, scan or copier. GetFirmwareVersion concatenates fifteen fixed SNMP readings
 * into one ¬-separated string. LoadSuppliesList fills fuser kit part numbers from one OID after
 * the base load. LoadCountersList patches TotalPrinter and then appends TotalTray and TotalPages
 * counters.
 */
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KyoceraModels
{
    public class KyoceraEcosysP3145dn : KyoceraStatistics
    {
        // Methods
        public KyoceraEcosysP3145dn(Monitor.Business.PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {printerDevice.Manufacturer}, {printerDevice.Model}, {printerDevice.IpAddressResolved}");
        }

        public override void GetIsCopier()
        {
            printerDevice.IsCopier = false;
        }

        public override void GetIsFax()
        {
            printerDevice.IsFax = false;
        }

        public override void GetIsColor()
        {
            printerDevice.IsColor = false;
        }

        public override void GetIsDuplex()
        {
            printerDevice.IsDuplex = true;
        }

        public override void GetIsScan()
        {
            printerDevice.IsScan = false;
        }
        
        public override string GetFirmwareVersion()
        {
            // Three readings from the 42.5.4.1.5 branch each get a trailing ¬, then twelve
            // readings from 42.5.11.1.3 are joined with ¬ between them. That gives 15 fields and
            // 14 separators. A null response adds an empty field, because ?. yields null and
            // concatenating null adds nothing, so field positions stay fixed.
            var nextSnmpCode = ".1.3.6.1.4.1.1347.42.5.4.1.5.";
            var string1 = string.Empty;

            for (int i = 1; i <= 3; i++)
            {
                string1 += SnmpHelper.GetResponse(nextSnmpCode + i.ToString(), printerDevice)?.ToString() + "¬";
            }

            nextSnmpCode = ".1.3.6.1.4.1.1347.42.5.11.1.3.";

            for (int i = 1; i <= 12; i++)
            {
                string1 += SnmpHelper.GetResponse(nextSnmpCode + i.ToString(), printerDevice)?.ToString();
                if (i != 12)
                {
                    string1 += "¬";
                }
            }

            return string1;
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            foreach (var printerSupply in printerDevice.SuppliesList)
            {
                // Every FuserKit supply gets this part number, not only the first, and all of them
                // receive the same reading.
                if (printerSupply.Type.Equals(Monitor.Business.Supplies.SupplyType.FuserKit))
                {
                    printerSupply.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.1", printerDevice).ToString();
                }
            }
        }

        public override void LoadCountersList()
        {
            // The base load runs first so TotalPrinter exists in CountersList and can get Mono
            // copied from Total.
            base.LoadCountersList();

            foreach (var counter in printerDevice.CountersList)
            {
                if (counter.Type.Equals(Monitor.Business.Counters.CounterType.TotalPrinter))
                {
                     counter.Mono = counter.Total;
                }
            }

            Counter counter2;
            // Both added counters are mono only, with Mono equal to the single reading. The pages
            // reading comes from the 43.10 subtree and the tray reading from the 42.2.5 subtree.
            counter2 = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.TotalTray);
            counter2.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.5.1.1.2.1", this.printerDevice);
            counter2.Mono = counter2.Total;
            Statistic.AddCounter(this.printerDevice, counter2);

            counter2 = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.TotalPages);
            counter2.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.43.10.1.1.12.1.1", this.printerDevice);
            counter2.Mono = counter2.Total;
            Statistic.AddCounter(printerDevice, counter2);
        }
    }
}
