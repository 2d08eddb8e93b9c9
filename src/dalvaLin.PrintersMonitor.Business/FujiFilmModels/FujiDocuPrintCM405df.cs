using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.FujiFilmModels
{
    /// <summary>
    /// Colour duplex multifunction model with fixed capability flags and per-colour capacity OIDs.
    /// </summary>
    public class FujiDocuPrintCM405df : FujiFilmStatistics
    {
        public FujiDocuPrintCM405df(PrinterDevice printerDevice)
        {
            bx = printerDevice;
            AgentSDK.Log.Debug($"Reading => {bx.Manufacturer}, {bx.Model}, {bx.IpAddressResolved}");
        }

        public override void GetIsColor() => bx.IsColor = true;

        public override void GetIsDuplex() => bx.IsDuplex = true;

        public override void GetIsFax() => bx.IsFax = true;

        public override void GetIsScan() => bx.IsScan = true;

        public override void GetIsCopier() => bx.IsCopier = true;

        /// <summary>
        /// Firmware is always reported as empty for this model.
        /// </summary>
        public override string GetFirmwareVersion()
        {
            return "";
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            foreach (Supply supply in bx.SuppliesList)
            {
                // The index order here (cyan 1, magenta 2, yellow 3, black 4) differs from the
                // Apeos mapping, so the OIDs can't be shared between the two models. The checks
                // are independent ifs, so if a description names two colours, the last match wins.
                if (supply.Type == SupplyType.Toner && supply.Description.ToLower().Contains("cyan"))
                    supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.1", bx);
                if (supply.Type == SupplyType.Toner && supply.Description.ToLower().Contains("magenta"))
                    supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.2", bx);
                if (supply.Type == SupplyType.Toner && supply.Description.ToLower().Contains("yellow"))
                    supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.3", bx);
                if (supply.Type == SupplyType.Toner && supply.Description.ToLower().Contains("black"))
                    supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.4", bx);
                // Every waste toner entry gets the same capacity, whatever its colour.
                if (supply.Type == SupplyType.WasteToner)
                    supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.5", bx);
                if (supply.Type == SupplyType.FuserKit)
                    supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.6", bx);
            }
        }

        public override void LoadCountersList()
        {
            Counter counters = new Counter(CounterType.HighVolume);
            counters.Total = SnmpHelper.GetResponseInt32(OidGeneral, bx);
            Statistic.AddCounter(bx, counters);

            Counter counterActualCopiesC = new Counter(CounterType.Total);
            counterActualCopiesC.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.7", bx);
            counterActualCopiesC.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.29", bx);
            // Total is the sum of mono and colour, e.g. 3000 + 700 = 3700.
            counterActualCopiesC.Total = counterActualCopiesC.Mono + counterActualCopiesC.Color;
            Statistic.AddCounter(bx, counterActualCopiesC);

            Counter counterTotalPrinted = new Counter(CounterType.Print);
            counterTotalPrinted.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.103.20.3", bx);
            counterTotalPrinted.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.103.20.25", bx);
            counterTotalPrinted.Total = counterTotalPrinted.Mono + counterTotalPrinted.Color;
            Statistic.AddCounter(bx, counterTotalPrinted);

            Counter counterPrintedScannedDocs = new Counter(CounterType.ImageProcessedScan);
            counterPrintedScannedDocs.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.71", bx);
            // Only mono is read, and it is copied into Total.
            counterPrintedScannedDocs.Total = counterPrintedScannedDocs.Mono;
            Statistic.AddCounter(bx, counterPrintedScannedDocs);

            Counter counterScanned2DestinationTotal = new Counter(CounterType.ScanDestinationTotal);
            counterScanned2DestinationTotal.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.102.20.11", bx);
            Statistic.AddCounter(bx, counterScanned2DestinationTotal);

            Counter counterScanned2DestinationSentScan = new Counter(CounterType.ScanMail);
            counterScanned2DestinationSentScan.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.102.20.12", bx);
            Statistic.AddCounter(bx, counterScanned2DestinationSentScan);

            // This value is read from a different OID branch than the two scan-to-destination
            // counters above it.
            Counter counterScanned2DestinationReceivedScan = new Counter(CounterType.ImageRetreivedFax);
            counterScanned2DestinationReceivedScan.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.104.20.13", bx);
            Statistic.AddCounter(bx, counterScanned2DestinationReceivedScan);
        }
    }
}
