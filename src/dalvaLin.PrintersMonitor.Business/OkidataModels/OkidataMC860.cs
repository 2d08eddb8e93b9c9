/*
 * Reads an Okidata MC860's supplies and page counters over SNMP. Supplies are loaded by the C6150
 * reader on the same device and then adjusted for waste toner. Counters are read one SNMP value at
 * a time, and each counter type is built in its own Counter object and added to the device through
 * Statistic.AddCounter.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System;
using System.Net.NetworkInformation;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.OkidataModels
{
    public class OkidataMC860 : OkidataStatistics
    {
        /// <summary>
        /// Keeps the device for the load methods and logs which device is being read.
        /// </summary>
        public OkidataMC860(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {printerDevice.Manufacturer}, {printerDevice.Model}, {printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// Supply reading is delegated to the C6150 logic, which fills the same device's supply
        /// list.
        /// </summary>
        public override void LoadSuppliesList()
        {
            var okidataMC6150 = new C6150(printerDevice);
            okidataMC6150.LoadSuppliesList();

            foreach (var supply in printerDevice.SuppliesList)
            {
                // This runs after C6150 has filled the list, so any capacity it read for waste
                // toner is replaced by -2, the same marker MC560 gives to a capacity of 0.
                if (supply.Type == SupplyType.WASTE_TONER) { supply.MaxCapacity = -2; }
            }
        }

        public override void LoadCountersList()
        {
            // A new Counter is created for each type, so values set for one type never carry into
            // the next. This first counter only gets a Total, read from OidGeneral.
            Counter counter = new Counter(CounterType.COLOR_AND_MONO_COPY);
            counter.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(CounterType.COLOR_MONO_COLOR_LOCAL);
            // Local colour and mono each add two values: OIDs ending .2.1 and .3.1 give Color,
            // .4.1 and .5.1 give Mono, and Total is their sum. For example, 100 + 20 colour and
            // 300 + 5 mono give Total 425.
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.2.1", printerDevice, 0);
            counter.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.3.1", printerDevice, 0);
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.4.1", printerDevice, 0);
            counter.Mono += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.5.1", printerDevice, 0);
            counter.Total = counter.Mono + counter.Color;
            Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(CounterType.COLOR_MONO_COLOR_WEB);
            // Web values come from the scalar OIDs ending .140.0 for colour and .130.0 for mono.
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.140.0", printerDevice);
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.130.0", printerDevice);
            counter.Total = counter.Mono + counter.Color;
            Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(CounterType.COLOR_AND_MONO_PRINT);
            // The print counter carries only a Total, and Color and Mono are not set.
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.4.2.1.3.10.0", printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(CounterType.COLOR_AND_MONO_SCAN);
            // Scan uses the OIDs ending .2.3 and .4.3, while SCAN_HOME below uses .3.3 and .5.3.
            // These are the same suffixes as the local counter's terms, but ending in 3 instead of
            // 1.
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.2.3", printerDevice, 0);
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.4.3", printerDevice, 0);
            counter.Total = counter.Mono + counter.Color;
            Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(CounterType.SCAN_HOME);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.3.3", printerDevice, 0);
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.5.3", printerDevice, 0);
            counter.Total = counter.Mono + counter.Color;
            Statistic.AddCounter(printerDevice, counter);
        }
    }
}
