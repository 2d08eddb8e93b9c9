/*
 * Reports fixed capability flags for one scanner model, builds a two-part firmware string from two
 * SNMP text responses, and loads three page counters read as integers over SNMP. Every method
 * reads from or writes to the printerDevice stored by the constructor, so the constructor must run
 * before any other call.
 */
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels
{
    public class ADS2800W : BrotherStatistics
    {
        public ADS2800W(dalvaLin.Monitor.Business.PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }
        /// <summary>
        /// Capability flags are set here, not queried: the device is marked as neither copier nor
        /// fax, but as color, duplex and scan capable.
        /// </summary>
        public override void GetIsCopier()
        {
            this.printerDevice.IsCopier = false;
        }

        public override void GetIsFax()
        {
            this.printerDevice.IsFax = false;
        }

        public override void GetIsColor()
        {
            this.printerDevice.IsColor = true;
        }

        public override void GetIsDuplex()
        {
            this.printerDevice.IsDuplex = true;
        }

        public override void GetIsScan()
        {
            this.printerDevice.IsScan = true;
        }

        public override string GetFirmwareVersion()
        {
            string tempVal = SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.4.3.99.3.1.6.1.2.8", printerDevice).ToString();
            // Keeps the text between the first '=' and the first ':' and drops the '='. For "x =
            // 1.2:y" this gives " 1.2", which is trimmed below to "1.2". Both characters must be
            // present, with ':' after '=', or Substring throws.
            tempVal = tempVal.Substring(tempVal.IndexOf("="), tempVal.IndexOf(":") - tempVal.IndexOf("=")).Replace("=", "");
            string tempVal1 = SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.4.3.99.3.1.6.1.2.10", printerDevice).ToString();
            // Keeps everything from the first '=' onward and drops it. For "x = A1" this gives "
            // A1", so the result becomes "Main:1.2¬Sub:A1".
            tempVal1 = tempVal1.Substring(tempVal1.IndexOf("="), tempVal1.Length - tempVal1.IndexOf("=")).Replace("=", "");

            return "Main:" + tempVal.Trim() + "¬Sub:" + tempVal1.Trim();
        }

        public override void LoadCountersList()
        {
            // Go by the counter types, not the variable names: .3.3 feeds PageCount, .3.1 feeds
            // PageCountScan1Sided and .3.2 feeds PageCountScan2Sided. Each counter is read and
            // added on its own.
            Counter totalCounter = new Counter(CounterType.PageCount);

            totalCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.54.2.2.1.3.3", printerDevice);

            Statistic.AddCounter(printerDevice, totalCounter);
            Counter colorCounter = new Counter(CounterType.PageCountScan1Sided);
            colorCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.54.2.2.1.3.1", printerDevice);

            Statistic.AddCounter(printerDevice, colorCounter);
            Counter monocounter = new Counter(CounterType.PageCountScan2Sided);
            monocounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.54.2.2.1.3.2", printerDevice);

            Statistic.AddCounter(printerDevice, monocounter);
        }
    }
}
