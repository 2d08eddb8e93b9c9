using System;
using System.Collections.Generic;
using System.Linq;

using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KyoceraModels
{
    /// <summary>
    /// Counter and ability overrides for the M3560idn, a mono device with copy, fax, scan and
    /// duplex.
    /// </summary>
    public class KyoceraEcosysM3560idn : KyoceraStatistics
    {
        public KyoceraEcosysM3560idn(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override void GetIsCopier()
        {
            this.printerDevice.IsCopier = true;
        }

        public override void GetIsFax()
        {
            this.printerDevice.IsFax = true;
        }

        public override void GetIsColor()
        {
            this.printerDevice.IsColor = false;
        }

        public override void GetIsDuplex()
        {
            this.printerDevice.IsDuplex = true;
        }

        public override void GetIsScan()
        {
            this.printerDevice.IsScan = true;
        }

        /// <summary>
        /// Returns four firmware fields joined with "¬". If any read throws, the whole result is an
        /// empty string, never a partial list.
        /// </summary>
        public override string GetFirmwareVersion()
        {
            try
            {
                return SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.1", this.printerDevice).ToString() + "¬" +
                    SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.2", this.printerDevice).ToString() + "¬" +
                    SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.3", this.printerDevice).ToString() + "¬" +
                    SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.4", this.printerDevice).ToString();
            }
            catch
            {
                return "";
            }
        }
        
        /// <summary>
        /// Replaces four base counters with this model's own readings and adds the model-specific
        /// ones on top.
        /// </summary>
        public override void LoadCountersList()
        {
            base.LoadCountersList();

            Counter a_m3, a_m4, a_m6, a_m7, a_m8, a_m9, a_m10, a_m11, a_m12, a_m13, a_m14, a_m26;
            // The loop walks a ToList copy, so Remove on the real list does not break the
            // enumeration.
            foreach (var countr in this.printerDevice.CountersList.ToList())
            {
                // These four types are re-added below from other OIDs. Removing the base copies
                // first keeps each type from appearing twice.
                if (countr.Type == CounterType.ScanPaper)
                {
                    this.printerDevice.CountersList.Remove(countr);
                }
                if (countr.Type == CounterType.PrintCounter)
                {
                    this.printerDevice.CountersList.Remove(countr);
                }
                if (countr.Type == CounterType.AverageScan)
                {
                    this.printerDevice.CountersList.Remove(countr);
                }
                if (countr.Type == CounterType.PrintPaper)
                {
                    this.printerDevice.CountersList.Remove(countr);
                }
            }

            // On a mono device every page is black, so Mono is set equal to Total on the counters
            // that carry both.
            a_m3 = new Counter(CounterType.Total);
            a_m3.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.1", this.printerDevice);
            a_m3.Mono = a_m3.Total;
            Statistic.AddCounter(this.printerDevice, a_m3);

            a_m4 = new Counter(CounterType.PrintMono);
            a_m4.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.2", this.printerDevice);
            a_m4.Mono = a_m4.Total;
            Statistic.AddCounter(this.printerDevice, a_m4);

            a_m6 = new Counter(CounterType.ScanCounter);
            a_m6.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.4", this.printerDevice);
            a_m6.Mono = a_m6.Total;
            Statistic.AddCounter(this.printerDevice, a_m6);

            a_m11 = new Counter(CounterType.CopyMono);
            a_m11.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.5.1.1.2.1", this.printerDevice);
            a_m11.Mono = a_m11.Total;
            Statistic.AddCounter(this.printerDevice, a_m11);

            // The counters from here on set only Total; Mono keeps whatever the Counter
            // constructor gives it.
            a_m7 = new Counter(CounterType.ScanPaper);
            a_m7.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.3.1.1.2", this.printerDevice);
            Statistic.AddCounter(this.printerDevice, a_m7);

            a_m9 = new Counter(CounterType.PrintCounter);
            a_m9.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.3.1.1.4", this.printerDevice);
            Statistic.AddCounter(this.printerDevice, a_m9);

            a_m10 = new Counter(CounterType.Duplex);
            a_m10.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.4.1.1.1", this.printerDevice);
            Statistic.AddCounter(this.printerDevice, a_m10);

            a_m12 = new Counter(CounterType.AverageScan);
            a_m12.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.1", this.printerDevice);
            Statistic.AddCounter(this.printerDevice, a_m12);

            a_m13 = new Counter(CounterType.AveragePrint);
            a_m13.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.3", this.printerDevice);
            Statistic.AddCounter(this.printerDevice, a_m13);

            //Copy Pages
            a_m8 = new Counter(CounterType.CopyPaper);
            a_m8.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.5", this.printerDevice);
            Statistic.AddCounter(this.printerDevice, a_m8);

            a_m14 = new Counter(CounterType.FaxPaper);
            a_m14.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.6", this.printerDevice);
            Statistic.AddCounter(this.printerDevice, a_m14);

            //Print Pages
            a_m26 = new Counter(CounterType.PrintPaper);
            // Print pages are the sum of two OIDs, for example 1200 + 300 = 1500. Both reads must
            // succeed before the counter is added.
            a_m26.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.8", this.printerDevice);
            a_m26.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.9", this.printerDevice);
            Statistic.AddCounter(this.printerDevice, a_m26);
        }
    }
}
