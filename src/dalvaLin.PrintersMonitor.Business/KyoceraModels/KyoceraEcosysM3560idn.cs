/*
 * Reads page counters and firmware details over SNMP for one monochrome multifunction model and
 * writes them onto the shared PrinterDevice object. The constructor stores that device, and the
 * capability methods set fixed flags on it. LoadCountersList first runs the inherited counter
 * load, then drops four counter types from the device list. It then reads those four and eight
 * others from model-specific OIDs, handing each to Statistic.AddCounter. Callers therefore see the
 * base counters merged with the ones read here on the device's CountersList.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KyoceraModels
{
    public class KyoceraEcosysM3560idn : KyoceraStatistics
    {
        public KyoceraEcosysM3560idn(PrinterDevice printerDevice)
        {
            // The field is shared with the inherited statistics code, and every SNMP query below
            // is sent to this device; the debug line records which model and address is being
            // read.
            this.printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// Capability flags here are constants for this model rather than device queries: copier,
        /// fax, duplex and scan are true, colour is false.
        /// </summary>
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

        public override string GetFirmwareVersion()
        {
            // Four values are joined with the ¬ character as separator, so parts A, B, C and D
            // give "A¬B¬C¬D". The whole concatenation sits in one try, so an exception from any
            // single read or ToString returns an empty string and discards the parts already read.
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
        
        public override void LoadCountersList()
        {
            // The inherited load runs first so that the removals and additions below work on the
            // list it filled.
            base.LoadCountersList();

            Counter totalCounter, printMonoCounter, scanCounter, scanPaperCounter, copyPaperCounter, printCounter, duplexCounter, copyMonoCounter, averageScanCounter, averagePrintCounter, faxPaperCounter, printPaperCounter;
            // ToList iterates over a copy, which lets entries be removed from CountersList inside
            // the loop without breaking the enumeration. ScanPaper, PrintCounter, AverageScan and
            // PrintPaper are removed because each is read again below from this model's own OIDs.
            foreach (var countr in this.printerDevice.CountersList.ToList())
            {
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

            // Each reading is a 32-bit integer from GetResponseInt32. On this mono device the
            // colour split does not apply, so Mono is set equal to Total for the total, print,
            // scan and copy counters.
            totalCounter = new Counter(CounterType.Total);
            totalCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.1", this.printerDevice);
            totalCounter.Mono = totalCounter.Total;
            Statistic.AddCounter(this.printerDevice, totalCounter);

            printMonoCounter = new Counter(CounterType.PrintMono);
            printMonoCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.2", this.printerDevice);
            printMonoCounter.Mono = printMonoCounter.Total;
            Statistic.AddCounter(this.printerDevice, printMonoCounter);

            scanCounter = new Counter(CounterType.ScanCounter);
            scanCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.4", this.printerDevice);
            scanCounter.Mono = scanCounter.Total;
            Statistic.AddCounter(this.printerDevice, scanCounter);

            copyMonoCounter = new Counter(CounterType.CopyMono);
            copyMonoCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.5.1.1.2.1", this.printerDevice);
            copyMonoCounter.Mono = copyMonoCounter.Total;
            Statistic.AddCounter(this.printerDevice, copyMonoCounter);

            // From here on only Total is set, and Mono keeps whatever value the Counter
            // constructor gives it.
            scanPaperCounter = new Counter(CounterType.ScanPaper);
            scanPaperCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.3.1.1.2", this.printerDevice);
            Statistic.AddCounter(this.printerDevice, scanPaperCounter);

            printCounter = new Counter(CounterType.PrintCounter);
            printCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.3.1.1.4", this.printerDevice);
            Statistic.AddCounter(this.printerDevice, printCounter);

            duplexCounter = new Counter(CounterType.Duplex);
            duplexCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.4.1.1.1", this.printerDevice);
            Statistic.AddCounter(this.printerDevice, duplexCounter);

            averageScanCounter = new Counter(CounterType.AverageScan);
            averageScanCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.1", this.printerDevice);
            Statistic.AddCounter(this.printerDevice, averageScanCounter);

            averagePrintCounter = new Counter(CounterType.AveragePrint);
            averagePrintCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.3", this.printerDevice);
            Statistic.AddCounter(this.printerDevice, averagePrintCounter);

            //Copy Pages
            copyPaperCounter = new Counter(CounterType.CopyPaper);
            copyPaperCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.5", this.printerDevice);
            Statistic.AddCounter(this.printerDevice, copyPaperCounter);

            faxPaperCounter = new Counter(CounterType.FaxPaper);
            faxPaperCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.6", this.printerDevice);
            Statistic.AddCounter(this.printerDevice, faxPaperCounter);

            //Print Pages
            printPaperCounter = new Counter(CounterType.PrintPaper);
            // PrintPaper is the sum of two OIDs, so readings of 1200 and 300 give a Total of 1500.
            printPaperCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.8", this.printerDevice);
            printPaperCounter.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.9", this.printerDevice);
            Statistic.AddCounter(this.printerDevice, printPaperCounter);
        }
    }
}
