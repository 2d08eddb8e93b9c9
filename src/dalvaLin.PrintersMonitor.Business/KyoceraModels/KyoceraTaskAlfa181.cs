/*
 * Reads SNMP page counters for one multifunction device model and adjusts its supply part numbers,
 * working on the PrinterDevice passed to the constructor. Every counter goes through
 * ApplyMonoAndAdd, which can copy Total into Mono and then registers the counter with
 * Statistic.AddCounter. LoadSuppliesList relies on the base class filling SuppliesList first, and
 * then fills in missing part numbers from the descriptions.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KyoceraModels
{
    public class KyoceraTaskAlfa181 : KyoceraStatistics
    {
        /// <summary>
        /// Only stores and logs the device. The reported manufacturer and model are left unchanged.
        /// </summary>
        public KyoceraTaskAlfa181(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// Counters are registered in the order written here, each as a new Counter object. Only
        /// the generic counter skips the Mono copy.
        /// </summary>
        public override void LoadCountersList()
        {
            Counter counter;

            counter = new Counter(Monitor.Business.Counters.CounterType.Generic);
            counter.Total = SnmpHelper.GetResponseInt32(OidGeneral, this.printerDevice);
            // Passing false leaves Mono at whatever the Counter constructor set.
            ApplyMonoAndAdd(counter, false);

            counter = new Counter(Monitor.Business.Counters.CounterType.Copy);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.1", this.printerDevice);
            ApplyMonoAndAdd(counter, true);

            counter = new Counter(Monitor.Business.Counters.CounterType.Fax);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.2", this.printerDevice);
            ApplyMonoAndAdd(counter, true);

            counter = new Counter(Monitor.Business.Counters.CounterType.Print);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.3", this.printerDevice);
            ApplyMonoAndAdd(counter, true);

            counter = new Counter(Monitor.Business.Counters.CounterType.Scan);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.3.1.1.2", this.printerDevice);
            ApplyMonoAndAdd(counter, true);

            counter = new Counter(Monitor.Business.Counters.CounterType.ScanSent);
            counter.Total = SnmpHelper.GetResponseInt32("1.3.6.1.4.1.1347.42.3.1.3.1.1.3", this.printerDevice);
            ApplyMonoAndAdd(counter, true);

            counter = new Counter(Monitor.Business.Counters.CounterType.ScanD2D);
            counter.Total = SnmpHelper.GetResponseInt32("1.3.6.1.4.1.1347.42.3.1.3.1.1.4", this.printerDevice);
            ApplyMonoAndAdd(counter, true);

            // A3 through B4Color map in order onto indices 1 to 10 of one OID branch. Changing the
            // order of types or suffixes would book readings under the wrong size.
            counter = new Counter(Monitor.Business.Counters.CounterType.A3);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.1", this.printerDevice);
            ApplyMonoAndAdd(counter, true);

            counter = new Counter(Monitor.Business.Counters.CounterType.A3Color);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.2", this.printerDevice);
            ApplyMonoAndAdd(counter, true);

            counter = new Counter(Monitor.Business.Counters.CounterType.A4);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.3", this.printerDevice);
            ApplyMonoAndAdd(counter, true);

            counter = new Counter(Monitor.Business.Counters.CounterType.A4Color);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.4", this.printerDevice);
            ApplyMonoAndAdd(counter, true);

            counter = new Counter(Monitor.Business.Counters.CounterType.A5);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.5", this.printerDevice);
            ApplyMonoAndAdd(counter, true);

            counter = new Counter(Monitor.Business.Counters.CounterType.A5Color);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.6", this.printerDevice);
            ApplyMonoAndAdd(counter, true);

            counter = new Counter(Monitor.Business.Counters.CounterType.A6);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.7", this.printerDevice);
            ApplyMonoAndAdd(counter, true);

            counter = new Counter(Monitor.Business.Counters.CounterType.A6Color);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.8", this.printerDevice);
            ApplyMonoAndAdd(counter, true);

            counter = new Counter(Monitor.Business.Counters.CounterType.B4);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.9", this.printerDevice);
            ApplyMonoAndAdd(counter, true);

            counter = new Counter(Monitor.Business.Counters.CounterType.B4Color);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.10", this.printerDevice);
            ApplyMonoAndAdd(counter, true);

            counter = new Counter(Monitor.Business.Counters.CounterType.PostCard);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.11", this.printerDevice);
            // PostCard sums indices 11 and 12. For example, 7 and 2 register Total and Mono as 9.
            counter.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.12", this.printerDevice);
            ApplyMonoAndAdd(counter, true);
        }

        public override void LoadSuppliesList()
        {
            // Must run first, because the loop below only walks the supplies the base class has
            // already put into SuppliesList.
            base.LoadSuppliesList();
            foreach (Supply supply in this.printerDevice.SuppliesList)
            {
                // The match ignores case and finds "tk" anywhere in the description. An existing
                // non-empty PartNumber is never overwritten. For example, a description "Black TK
                // toner" with no part number gets PartNumber "Black TK toner".
                if (supply.Description.ToLower().Contains("tk") && string.IsNullOrEmpty(supply.PartNumber))
                {
                    supply.PartNumber = supply.Description;
                }
            }
        }

        /// <summary>
        /// Copies Total into Mono only when apply is true, then registers the counter on the stored
        /// device either way.
        /// </summary>
        private void ApplyMonoAndAdd(Counter counter, bool apply)
        {
            if (apply) counter.Mono = counter.Total;
            Statistic.AddCounter(printerDevice, counter);
        }
    }
}
