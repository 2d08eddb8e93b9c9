/*
 * Reads one printer model's SNMP statistics and records them on the PrinterDevice given to the
 * constructor. The capability methods set fixed flags without querying the device. The firmware
 * method joins seventeen OID responses with "¬". Supplies are loaded by a default-model helper,
 * then one drum entry is adjusted. Counters start with the base class's set, then add
 * model-specific counters read from vendor OIDs through Statistic.AddCounter.
 */
namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.UtaxModels
{
    using dalvaLin.Monitor.Business;
    using dalvaLin.Monitor.Business.Counters;
    using dalvaLin.Monitor.Business.Supplies;
    using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.UtaxModels.Engines;
    using FensaTra.SDK.Setup;
    using System.Linq;


    /// <summary>
    /// Every member reads or writes the printerDevice field, which the constructor assigns, so
    /// results exist only on that device object and are not returned.
    /// </summary>
    public class Utax2508ci : UtaxStatistics
    {

        #region Constructor

        /// <summary>
        /// Storing the device must come first, because every override below queries SNMP through it
        /// and writes its results back onto it.
        /// </summary>
        public Utax2508ci(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        #endregion Constructor

        #region Methods

        /// <summary>
        /// All five capability flags are set to true unconditionally for this model, with no SNMP
        /// request.
        /// </summary>
        public override void GetIsCopier() { printerDevice.IsCopier = true; }
        public override void GetIsDuplex() { printerDevice.IsDuplex = true; }
        public override void GetIsColor() { printerDevice.IsColor = true; }
        public override void GetIsFax() { printerDevice.IsFax = true; }
        public override void GetIsScan() { printerDevice.IsScan = true; }

        /// <summary>
        /// The value is sixteen entries from one table, indexes 1 through 16 in order, followed by
        /// one value from a separate branch. That gives seventeen "¬"-separated fields with sixteen
        /// separators, so a reader can split by position.
        /// </summary>
        public override string GetFirmwareVersion()
        {
            // Any exception while reading or converting any of the seventeen values drops the
            // whole result, so the method returns an empty string rather than a partial version
            // list.
            try
            {
                return SnmpHelpers.SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.11.1.3.1", printerDevice).ToString() + "¬" +
                       SnmpHelpers.SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.11.1.3.2", printerDevice).ToString() + "¬" +
                       SnmpHelpers.SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.11.1.3.3", printerDevice).ToString() + "¬" +
                       SnmpHelpers.SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.11.1.3.4", printerDevice).ToString() + "¬" +
                       SnmpHelpers.SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.11.1.3.5", printerDevice).ToString() + "¬" +
                       SnmpHelpers.SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.11.1.3.6", printerDevice).ToString() + "¬" +
                       SnmpHelpers.SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.11.1.3.7", printerDevice).ToString() + "¬" +
                       SnmpHelpers.SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.11.1.3.8", printerDevice).ToString() + "¬" +
                       SnmpHelpers.SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.11.1.3.9", printerDevice).ToString() + "¬" +
                       SnmpHelpers.SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.11.1.3.10", printerDevice).ToString() + "¬" +
                       SnmpHelpers.SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.11.1.3.11", printerDevice).ToString() + "¬" +
                       SnmpHelpers.SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.11.1.3.12", printerDevice).ToString() + "¬" +
                       SnmpHelpers.SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.11.1.3.13", printerDevice).ToString() + "¬" +
                       SnmpHelpers.SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.11.1.3.14", printerDevice).ToString() + "¬" +
                       SnmpHelpers.SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.11.1.3.15", printerDevice).ToString() + "¬" +
                       SnmpHelpers.SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.11.1.3.16", printerDevice).ToString() + "¬" +
                       SnmpHelpers.SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.2", printerDevice).ToString();
            }
            catch { return string.Empty; }
        }

        /// <summary>
        /// The shared default model fills the supply list first, and this override then only
        /// patches entries already in that list.
        /// </summary>
        public override void LoadSuppliesList()
        {
            new UtaxDefaultModel(printerDevice).LoadSuppliesList();

            // ToList iterates over a copy, so the loop does not enumerate SuppliesList directly
            // while its items are modified.
            foreach (Supply supply in printerDevice.SuppliesList.ToList())
            {
                // Only the first DrumCyan supply has its Description copied into PartNumber. If no
                // such supply exists, the list is left as the default model produced it.
                if (supply.Type == SupplyType.DrumCyan)
                {
                    supply.PartNumber = supply.Description;
                    break;
                }
            }
        }

        public override void LoadCountersList()
        {
            // Base counters are added before the model-specific ones below, so both sets end up on
            // the device.
            base.LoadCountersList();

            //PrintTotal
            Counter counterTotalColor = new Counter(CounterType.PrintTotal)
            {
                Total = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.1", printerDevice),
                Mono = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.1", printerDevice),
                Color = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.1", printerDevice)
            };
            // In the 42.2.1.1.1 table, column 6 gives Total, 7 Mono and 8 Color, and the final
            // index selects the row. Here row 1 is PrintTotal, then row 3 is TotalColorPrinted, 5
            // CopyTotal, 8 ScanTotal, 9 FaxSentTotal and 11 plus 12 FaxPrintTotal. The local
            // variable names do not match these types; the CounterType given to each constructor
            // is what identifies the counter.
            Statistic.AddCounter(printerDevice, counterTotalColor);

            //TotalColorPrinted
            Counter counterTotalMono = new Counter(CounterType.TotalColorPrinted)
            {
                Total = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.3", printerDevice),
                Mono = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.3", printerDevice),
                Color = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.3", printerDevice)
            };
            Statistic.AddCounter(printerDevice, counterTotalMono);

            //CopyTotal
            Counter counterCopyTotal = new Counter(CounterType.CopyTotal)
            {
                Total = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.5", printerDevice),
                Mono = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.5", printerDevice),
                Color = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.5", printerDevice)
            };
            Statistic.AddCounter(printerDevice, counterCopyTotal);

            //ScanTotal
            Counter counterPrintCopyTotal = new Counter(CounterType.ScanTotal)
            {
                Total = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.8", printerDevice),
                Mono = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.8", printerDevice),
                Color = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.8", printerDevice)
            };
            Statistic.AddCounter(printerDevice, counterPrintCopyTotal);

            //FaxSentTotal
            Counter counterScanTotals = new Counter(CounterType.FaxSentTotal)
            {
                Total = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.9", printerDevice),
                Mono = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.9", printerDevice),
                Color = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.9", printerDevice)
            };
            Statistic.AddCounter(printerDevice, counterScanTotals);

            //FaxPrintTotal
            Counter counterFaxPrintTotal = new Counter(CounterType.FaxPrintTotal)
            {
                Total = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.11", printerDevice) + SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.12", printerDevice),
                Mono = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.11", printerDevice) + SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.12", printerDevice),
                Color = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.11", printerDevice) + SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.12", printerDevice)
            };
            // FaxPrintTotal adds rows 11 and 12 for each column, so Total values of 40 and 15 give
            // 55, and Mono and Color are summed the same way.
            Statistic.AddCounter(printerDevice, counterFaxPrintTotal); 

            //ServiceCallCount
            Counter counterServiceCallCount = new Counter(CounterType.ServiceCallCount)
            {
                Total = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.5.1.1.2.1", printerDevice)
            };
            // Only Total is assigned here, from a separate branch, so Mono and Color keep whatever
            // defaults the Counter constructor gives.
            Statistic.AddCounter(printerDevice, counterServiceCallCount);

            //TotalImpressions
            Counter counterTotalPages = new Counter(CounterType.TotalImpressions)
            {
                Total = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.1", printerDevice),
                Mono = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.1.1", printerDevice),
                Color = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.1.2", printerDevice) + SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.1.3", printerDevice)
            };
            Statistic.AddCounter(printerDevice, counterTotalPages);

            //TotalMediaMeterTotal
            Counter counterTotalMediaMeterTotal = new Counter(CounterType.TotalMediaMeterTotal)
            {
                Total = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.2", printerDevice),
                Mono = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.2.1", printerDevice),
                Color = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.2.2", printerDevice) + SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.2.3", printerDevice)
            };
            // This counter follows the same layout as TotalImpressions but uses sub-index 2
            // instead of 1. Mono is row 1, and Color is the sum of rows 2 and 3.
            Statistic.AddCounter(printerDevice, counterTotalMediaMeterTotal);

            //NoOfTimesCutterOperated
            Counter counterNoOfTimesCutterOperated = new Counter(CounterType.NoOfTimesCutterOperated)
            {
                Total = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.3.1.1.2", printerDevice)
            };
            // The cutter count is a single Total value; no mono or color split is read.
            Statistic.AddCounter(printerDevice, counterNoOfTimesCutterOperated);

            //ScannerImagesScanned
            Counter counterScannerImagesScanned = new Counter(CounterType.ScannerImagesScanned)
            {
                Total = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.4.1.1.1", printerDevice)
            };
            Statistic.AddCounter(printerDevice, counterScannerImagesScanned);
        }
        #endregion Methods

    }//Class_end

}//Referencer_end
