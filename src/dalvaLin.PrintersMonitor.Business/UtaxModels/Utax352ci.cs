namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.UtaxModels
{
    using dalvaLin.Monitor.Business;
    using dalvaLin.Monitor.Business.Counters;
    using dalvaLin.Monitor.Business.Supplies;
    using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.UtaxModels.Engines;
    using FensaTra.SDK.Setup;
    using System.Linq;


    /// <summary>
    /// Statistics reader for the second model. Unlike the first model it does not call the base
    /// counter loader, so it builds its full counter set itself.
    /// </summary>
    public class Utax352ci : UtaxStatistics
    {

        #region Constructor

        /// <summary>
        /// Binds the device that all SNMP reads use and logs which device is being read.
        /// </summary>
        public Utax352ci(PrinterDevice printerDevice)
        {
            bx = printerDevice;
            AgentSDK.Log.Debug($"Reading => {bx.Manufacturer}, {bx.Model}, {bx.IpAddressResolved}");
        }
        #endregion Constructor

        #region Methods

        /// <summary>
        /// Capabilities are fixed for this model and set without querying the device.
        /// </summary>
        public override void GetIsCopier() { bx.IsCopier = true; }
        public override void GetIsDuplex() { bx.IsDuplex = true; }
        public override void GetIsColor() { bx.IsColor = true; }
        public override void GetIsFax() { bx.IsFax = true; }
        public override void GetIsScan() { bx.IsScan = true; }

        public override string GetFirmwareVersion()
        {
            // A failed or null read of any of the five entries makes the whole result empty
            // instead of partial.
            try
            {
                // Joins five firmware entries with "¬" in this fixed order. Entries 3 to 7 are
                // skipped, so consumers must split by position.
                return SnmpHelpers.SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.1", bx).ToString() + "¬" +
                       SnmpHelpers.SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.2", bx).ToString() + "¬" + 
                       SnmpHelpers.SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.8", bx).ToString() + "¬" +
                       SnmpHelpers.SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.9", bx).ToString() + "¬" +
                       SnmpHelpers.SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.10", bx).ToString();
            }
            catch { return string.Empty; }
        }

        /// <summary>
        /// Fills the supply list from the shared default model, then rewrites part numbers for
        /// every entry.
        /// </summary>
        public override void LoadSuppliesList()
        {
            new UtaxDefaultModel(bx).LoadSuppliesList();

            foreach (Supply supply in bx.SuppliesList.ToList())
            {
                // Every supply's part number becomes its description. The check below then clears
                // it again for waste entries.
                supply.PartNumber = supply.Description;
                // Waste entries end with an empty part number, whatever the default model set.
                if(supply.Type == SupplyType.Waste)
                {
                    supply.PartNumber = string.Empty;
                }
            }
        }

        /// <summary>
        /// No base call here, so Total is read from OidGeneral directly and added first.
        /// </summary>
        public override void LoadCountersList()
        {
            // Total
            Counter counterOidTotal = new Counter(CounterType.Total)
            {
                Total = SnmpHelpers.SnmpHelper.GetResponseInt32(OidGeneral, bx)
            };
            // Counters are added in the order they are read. Each counter costs one SNMP request
            // per referenced entry, so summed columns double the requests.
            Statistic.AddCounter(bx, counterOidTotal);
            // TotalImpressions
            Counter counterTotalPrints = new Counter(CounterType.TotalImpressions)
            {
                Total = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.1", bx),
                Mono = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.1.1", bx),
                Color = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.1.2", bx) + SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.1.3", bx)
            };
            Statistic.AddCounter(bx, counterTotalPrints);
            // TotalMediaMeterTotal
            Counter counterTotalCopies = new Counter(CounterType.TotalMediaMeterTotal)
            {
                Total = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.2", bx),
                Mono = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.2.1", bx),
                Color = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.2.2", bx) + SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.2.3", bx)
            };
            Statistic.AddCounter(bx, counterTotalCopies);
            // ServiceCallCount
            Counter counterServiceCall = new Counter(CounterType.ServiceCallCount)
            {
                Total = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.5.1.1.2.1", bx)
            };
            Statistic.AddCounter(bx, counterServiceCall);
            // NoOfTimesCutterOperated
            Counter counterNoOfTimesCutter = new Counter(CounterType.NoOfTimesCutterOperated)
            {
                Total = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.3.1.1.2", bx)
            };
            Statistic.AddCounter(bx, counterNoOfTimesCutter);
            // ScannerImagesScanned
            Counter counterScannedImages = new Counter(CounterType.ScannerImagesScanned)
            {
                Total = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.4.1.1.1", bx)
            };
            Statistic.AddCounter(bx, counterScannedImages);
            //TotalColorPrinted
            Counter counterTotalColor = new Counter(CounterType.TotalColorPrinted)
            {
                Total = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.1", bx),
                Mono = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.1", bx),
                Color = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.1", bx) + SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.9.1.1", bx)
            };
            Statistic.AddCounter(bx, counterTotalColor);
            //TotalMonoPrinted
            Counter counterTotalMono = new Counter(CounterType.TotalMonoPrinted)
            {
                Total = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.2", bx),
                Mono = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.2", bx),
                Color = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.2", bx) + SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.9.1.2", bx)
            };
            Statistic.AddCounter(bx, counterTotalMono); 
            //CopyTotal
            Counter counterCopyTotal = new Counter(CounterType.CopyTotal)
            {
                Total = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.3", bx),
                Mono = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.3", bx),
                Color = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.3", bx) + SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.9.1.3", bx)
            };
            Statistic.AddCounter(bx, counterCopyTotal); 
            //PrintPageTotal
            Counter counterPrintTotal = new Counter(CounterType.PrintPageTotal)
            {
                Total = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.4", bx),
                Mono = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.4", bx),
                Color = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.4", bx) + SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.9.1.4", bx)
            };
            Statistic.AddCounter(bx, counterPrintTotal); 
            //ScanTotal
            Counter counterScanTotal = new Counter(CounterType.ScanTotal)
            {
                Total = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.5", bx),
                Mono = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.5", bx),
                Color = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.5", bx) + SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.9.1.5", bx)
            };
            Statistic.AddCounter(bx, counterScanTotal);
            //FaxSentTotal
            Counter counterFaxSentTotal = new Counter(CounterType.FaxSentTotal)
            {
                Total = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.6", bx),
                Mono = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.6", bx),
                Color = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.6", bx) + SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.9.1.6", bx)
            };
            Statistic.AddCounter(bx, counterFaxSentTotal); 
            //FaxReceiveTotal
            Counter counterFaxReceiveTotal = new Counter(CounterType.FaxReceiveTotal)
            {
                Total = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.7", bx),
                Mono = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.7", bx),
                Color = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.7", bx) + SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.9.1.7", bx)
            };
            Statistic.AddCounter(bx, counterFaxReceiveTotal);
            //PrintPaperFeedKBTotal
            Counter counterPrintPaperFeedKBTotal = new Counter(CounterType.PrintPaperFeedKBTotal)
            {
                Total = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.8", bx) + SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.9", bx),
                Mono = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.8", bx) + SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.9", bx),
                Color = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.8", bx) + SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.9", bx)
            };
            Statistic.AddCounter(bx, counterPrintPaperFeedKBTotal); 
            //CopyPaperFeedKbTotal
            Counter counterCopyPaperFeedKbTotal = new Counter(CounterType.CopyPaperFeedKbTotal)
            {
                Total = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.10", bx) + SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.11", bx),
                Mono = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.10", bx) + SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.11", bx),
                Color = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.10", bx) + SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.11", bx)
            };
            Statistic.AddCounter(bx, counterCopyPaperFeedKbTotal);
        }
        #endregion Methods

    }//Class_end

}//Referencer_end
