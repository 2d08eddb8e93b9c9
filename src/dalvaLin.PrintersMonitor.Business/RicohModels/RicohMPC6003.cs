/*
 * Marks the device as fully featured with fixed flags and loads the base counters. It then adds a
 * Total counter and adjusts the scan-related counters found on the device. Firmware is read as two
 * SNMP values joined by '¬'. Supplies come from RicohStatistics.
 */
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System.Linq;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels
{
    public class RicohMPC6003 : RicohStatistics
    {
        public RicohMPC6003(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override void GetIsCopier()
        {
            printerDevice.IsCopier = true;
        }

        public override void GetIsFax()
        {
            printerDevice.IsFax = true;
        }

        public override void GetIsColor()
        {
            printerDevice.IsColor = true;
        }

        public override void GetIsDuplex()
        {
            printerDevice.IsDuplex = true;
        }

        public override void GetIsScan()
        {
            printerDevice.IsScan = true;
        }
        #region Counter

        public override void LoadCountersList()
        {
            // The base loader runs first so that the loop below sees and adjusts whatever counters
            // it placed on the device.
            base.LoadCountersList();
            var counter = new Counter(CounterType.Total);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.23", printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            // Iterates a ToList copy of the device's counters. Each scanned-page counter gets its
            // Total mirrored into Color. A Scan counter keeps only its Total, with Mono and Color
            // forced to 0.
            foreach (var c in printerDevice.CountersList.ToList())
            {
                if (c.Type.Equals(CounterType.DuplexTotalScaned)
                || c.Type.Equals(CounterType.SimplexTotalScaned)
                || c.Type.Equals(CounterType.DadfTotalScanned))
                {
                    c.Color = c.Total;
                }

                if (c.Type == CounterType.Scan)
                {
                    c.Mono = 0;
                    c.Color = 0;
                }
            }
        }

        #endregion

        #region Supply

        public override string GetFirmwareVersion()
        {
            // There is no try/catch here, so an exception from either SNMP read reaches the caller
            // instead of producing an empty string.
            var fw1 = SnmpHelper.GetResponse(".1.3.6.1.4.1.367.3.2.1.1.1.2.0", printerDevice).ToString();
            var fw2 = SnmpHelper.GetResponse(".1.3.6.1.4.1.367.3.2.1.6.1.1.4.1", printerDevice).ToString();

            return $"{fw1}¬{fw2}";
        }
        #endregion
    }
}
