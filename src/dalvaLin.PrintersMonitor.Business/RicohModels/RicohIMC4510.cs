/*
 * Sets fixed capability flags for this color model and extends the base counters. After
 * RicohStatistics loads them, the scanner counter gets its color and mono parts from two OIDs, and
 * a further TotalClassic counter is read and registered. The firmware string joins two SNMP
 * readings and falls back to an empty string on any error.
 */
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels
{
    public class RicohIMC4510 : RicohStatistics
    {
        public RicohIMC4510(Monitor.Business.PrinterDevice printerDevice)
        {
            this.PrinterDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.PrinterDevice.Manufacturer}, {this.PrinterDevice.Model}, {this.PrinterDevice.IpAddressResolved}");
        }

        public override void GetIsCopier()
        {
            this.PrinterDevice.IsCopier = true;

        }

        public override void GetIsDuplex()
        {
            this.PrinterDevice.IsDuplex = true;
        }

        public override void GetIsColor()
        {
            this.PrinterDevice.IsColor = true;
        }

        public override void GetIsFax()
        {
            this.PrinterDevice.IsFax = true;
        }

        public override void GetIsScan()
        {
            this.PrinterDevice.IsScan = true;
        }

        public override string GetFirmwareVersion()
        {
            try
            {
                var firmwareVersion = SnmpHelper.GetResponse(".1.3.6.1.4.1.367.3.2.1.1.1.2.0", this.PrinterDevice).ToString();
                var firmwareID = SnmpHelper.GetResponse(".1.3.6.1.4.1.367.3.2.1.6.1.1.4.1", this.PrinterDevice).ToString();

                return $"{firmwareVersion}¬{firmwareID}";
            }
            catch 
            {
                return String.Empty; 
            }
        }

        public override void LoadCountersList()
        {
            // Must run first, since the loop below only edits a TotalScanner counter the base has
            // already added; if none is present, nothing changes.
            base.LoadCountersList();

            foreach (Counter counter in this.PrinterDevice.CountersList)
            {
                if (counter.Type == CounterType.TotalScanner)
                {
                    counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.52", this.PrinterDevice);
                    counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.53", this.PrinterDevice);
                    // Stops at the first TotalScanner match, so any later one keeps its base
                    // values. Only Color and Mono are set; Total stays as the base read it, so the
                    // parts need not sum to it.
                    break;
                }
            }

            var counterTotalClassic = new Counter(CounterType.TotalClassic);
            counterTotalClassic.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.446", this.PrinterDevice);
            counterTotalClassic.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.444", this.PrinterDevice);
            // Total is the sum of the two readings, e.g. Color 2500 and Mono 7500 give 10000.
            counterTotalClassic.Total = counterTotalClassic.Color + counterTotalClassic.Mono;
            Statistic.AddCounter(this.PrinterDevice, counterTotalClassic);
        }
    }
}
