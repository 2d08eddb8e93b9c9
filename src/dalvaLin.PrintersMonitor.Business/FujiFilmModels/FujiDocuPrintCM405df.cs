/*
 * Reads one colour multifunction model's details over SNMP into the printerDevice that the
 * constructor stores, and logs the device's manufacturer, model and resolved address on creation.
 * The capability flags are fixed to true, the firmware version is always empty, and the serial
 * number is left to the base class. LoadSuppliesList runs the base loading first and then sets
 * MaxCapacity per supply. LoadCountersList reads a set of usage and scan counters and passes each
 * to Statistic.AddCounter.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.FujiFilmModels
{
    public class FujiDocuPrintCM405df : FujiFilmStatistics
    {
        public FujiDocuPrintCM405df(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override void GetIsColor() => printerDevice.IsColor = true;

        public override void GetIsDuplex() => printerDevice.IsDuplex = true;

        public override void GetIsFax() => printerDevice.IsFax = true;

        public override void GetIsScan() => printerDevice.IsScan = true;

        public override void GetIsCopier() => printerDevice.IsCopier = true;

        /// <summary>
        /// No device query is made; every call returns an empty string.
        /// </summary>
        public override string GetFirmwareVersion()
        {
            return "";
        }

        public override void LoadSuppliesList()
        {
            // The base call must come first, since the loop only sees the supplies present in
            // SuppliesList when it returns.
            base.LoadSuppliesList();

            foreach (Supply supply in printerDevice.SuppliesList)
            {
                // These checks are independent ifs, not an else-if chain, and they match toner on
                // Description instead of colorant. A description containing two colour words
                // therefore gets both queries and keeps the later one; for example, "cyan/magenta"
                // ends with the magenta value.
                if (supply.Type == SupplyType.Toner && supply.Description.ToLower().Contains("cyan"))
                    supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.1", printerDevice);
                if (supply.Type == SupplyType.Toner && supply.Description.ToLower().Contains("magenta"))
                    supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.2", printerDevice);
                if (supply.Type == SupplyType.Toner && supply.Description.ToLower().Contains("yellow"))
                    supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.3", printerDevice);
                if (supply.Type == SupplyType.Toner && supply.Description.ToLower().Contains("black"))
                    supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.4", printerDevice);
                // Waste toner and fuser kit are set by type alone, whatever their description
                // says.
                if (supply.Type == SupplyType.WasteToner)
                    supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.5", printerDevice);
                if (supply.Type == SupplyType.FuserKit)
                    supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.6", printerDevice);
            }
        }

        public override void LoadCountersList()
        {
            Counter counters = new Counter(CounterType.HighVolume);
            // OidGeneral is inherited; the high-volume counter holds only a Total.
            counters.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
            Statistic.AddCounter(printerDevice, counters);

            Counter counterActualCopiesC = new Counter(CounterType.Total);
            counterActualCopiesC.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.7", printerDevice);
            counterActualCopiesC.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.29", printerDevice);
            // Total is mono plus colour; for example, 5000 and 2000 give 7000. The print counter
            // below is built the same way.
            counterActualCopiesC.Total = counterActualCopiesC.Mono + counterActualCopiesC.Color;
            Statistic.AddCounter(printerDevice, counterActualCopiesC);

            Counter counterTotalPrinted = new Counter(CounterType.Print);
            counterTotalPrinted.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.103.20.3", printerDevice);
            counterTotalPrinted.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.103.20.25", printerDevice);
            counterTotalPrinted.Total = counterTotalPrinted.Mono + counterTotalPrinted.Color;
            Statistic.AddCounter(printerDevice, counterTotalPrinted);

            Counter counterPrintedScannedDocs = new Counter(CounterType.ImageProcessedScan);
            counterPrintedScannedDocs.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.71", printerDevice);
            // Only a mono value is read for this counter, so its Total is a copy of Mono and Color
            // is never set here.
            counterPrintedScannedDocs.Total = counterPrintedScannedDocs.Mono;
            Statistic.AddCounter(printerDevice, counterPrintedScannedDocs);

            Counter counterScanned2DestinationTotal = new Counter(CounterType.ScanDestinationTotal);
            // The scan-destination counters carry only a Total; the sent count below is stored
            // under ScanMail.
            counterScanned2DestinationTotal.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.102.20.11", printerDevice);
            Statistic.AddCounter(printerDevice, counterScanned2DestinationTotal);

            Counter counterScanned2DestinationSentScan = new Counter(CounterType.ScanMail);
            counterScanned2DestinationSentScan.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.102.20.12", printerDevice);
            Statistic.AddCounter(printerDevice, counterScanned2DestinationSentScan);

            Counter counterScanned2DestinationReceivedScan = new Counter(CounterType.ImageRetreivedFax);
            // This received count is stored under the ImageRetreivedFax type, with only a Total.
            counterScanned2DestinationReceivedScan.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.104.20.13", printerDevice);
            Statistic.AddCounter(printerDevice, counterScanned2DestinationReceivedScan);
        }
    }
}
