/*
 * Takes the base counters and removes the first ScansSent counter. It then adds a BrochureCopies
 * counter built from two SNMP readings.
 */
using System.Collections.Generic;
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SamsungModels
{
    public class SamsungK7400LX : SamsungStatistics
    {
        #region Methods

        public SamsungK7400LX(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;

            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        #region Loads

        public override void LoadCountersList()
        {
            base.LoadCountersList();

            Counter counter;

            // Only the first ScansSent counter is removed. The break leaves the loop right after
            // Remove, so enumeration never continues over the changed list.
            foreach (var c in this.printerDevice.CountersList)
            {
                if (c.Type == CounterType.ScansSent)
                {
                    this.printerDevice.CountersList.Remove(c);
                    break;
                }
            }

            counter = new Counter(CounterType.BrochureCopies);
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.236.11.5.11.53.11.2.1.7.1.51", printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.236.11.5.11.53.11.2.1.7.1.50", printerDevice);
            // Total is the sum of both readings, so 12 mono and 30 color give 42.
            counter.Total = counter.Mono + counter.Color;

            Statistic.AddCounter(printerDevice, counter);
        }

        #endregion

        #endregion

    }

}
