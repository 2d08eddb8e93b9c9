/*
 * Builds counters from HPDefaultXMLModel, then swaps its Total, Mono and Duplex counters for
 * values read directly over SNMP, while keeping every other counter type. Supplies come unchanged
 * from the base class.
 */
using System.Linq;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Interfaces;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    public class HPLaserJetP2015 : HPStatistics
    {

        #region Read
        public HPLaserJetP2015(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override void LoadCountersList()
        {
            // The XML model fills CountersList first, and the removal loop below depends on that.
            new HPDefaultXMLModel(printerDevice).LoadCountersList();

            // Iterating a ToList copy lets counters be removed from CountersList inside the loop
            // without disturbing the enumeration.
            foreach (var counter in printerDevice.CountersList.ToList())
            {
                if (counter.Type.Equals(CounterType.Total))
                {
                    printerDevice.CountersList.Remove(counter);
                }
                if (counter.Type.Equals(CounterType.Mono))
                {
                    printerDevice.CountersList.Remove(counter);
                }
                if (counter.Type.Equals(CounterType.Duplex))
                {
                    printerDevice.CountersList.Remove(counter);
                }
            }

            var counterMono = new Counter(CounterType.Mono);
            // The Mono counter holds the OidGeneral value in both Total and Mono.
            counterMono.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
            counterMono.Mono = counterMono.Total;
            Statistic.AddCounter(printerDevice, counterMono);

            var counterTotal = new Counter(CounterType.Total);
            // The Total counter uses a different vendor OID from the Mono counter, so the two
            // totals can differ.
            counterTotal.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.2.6.0", printerDevice);
            counterTotal.Total = counterTotal.Mono;
            Statistic.AddCounter(printerDevice, counterTotal);

            var counterDuplex = new Counter(CounterType.Duplex);
            // The Duplex counter sets only Total from its own vendor OID.
            counterDuplex.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.2.22.0", printerDevice);
            Statistic.AddCounter(printerDevice, counterDuplex);
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
        }

        #endregion
    }
}
