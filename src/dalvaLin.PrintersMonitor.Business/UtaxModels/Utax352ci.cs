/*
 * Reads one multifunction device model over SNMP and fills the shared device object that every
 * method writes to. The constructor must run first, because it sets the inherited printerDevice
 * field that the capability setters, firmware reader, supply loader and counter loader all use.
 * Capability flags are written as constants. Firmware entries are joined into one
 * separator-delimited string. Supplies come from the default model and are then edited in place.
 * Counters are each built from one or more integer reads and handed to Statistic.AddCounter one by
 * one.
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
            // Every override in the class reads this field. If the device passed in is null, the
            // log line below throws when it reads Manufacturer.
            this.printerDevice = printerDevice;
            // The message is built from the field just assigned, so it reports the device that all
            // later reads will target.
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }
        #endregion Constructor

        #region Methods

        /// <summary>
        /// Capabilities are fixed for this model and set without querying the device.
        /// </summary>
        public override void GetIsCopier() { printerDevice.IsCopier = true; }
        /// <summary>
        /// Each setter writes only its own flag, and none depends on another, so the order in which
        /// callers invoke them does not matter.
        /// </summary>
        public override void GetIsDuplex() { printerDevice.IsDuplex = true; }
        public override void GetIsColor() { printerDevice.IsColor = true; }
        public override void GetIsFax() { printerDevice.IsFax = true; }
        public override void GetIsScan() { printerDevice.IsScan = true; }

        /// <summary>
        /// Evaluation runs left to right, so the first read that throws skips the remaining
        /// requests. When all five succeed, the result always has four separators; values a, b, c,
        /// d and e give "a¬b¬c¬d¬e". Entry 2 here is the same entry the first model appends last.
        /// </summary>
        public override string GetFirmwareVersion()
        {
            // A failed or null read of any of the five entries makes the whole result empty
            // instead of partial.
            try
            {
                // Joins five firmware entries with "¬" in this fixed order. Entries 3 to 7 are
                // skipped, so consumers must split by position.
                return SnmpHelpers.SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.1", printerDevice).ToString() + "¬" +
                       SnmpHelpers.SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.2", printerDevice).ToString() + "¬" + 
                       SnmpHelpers.SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.8", printerDevice).ToString() + "¬" +
                       SnmpHelpers.SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.9", printerDevice).ToString() + "¬" +
                       SnmpHelpers.SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.10", printerDevice).ToString();
            }
            catch { return string.Empty; }
        }

        /// <summary>
        /// Fills the supply list from the shared default model, then rewrites part numbers for
        /// every entry.
        /// </summary>
        public override void LoadSuppliesList()
        {
            // A new default-model instance is created on the same device for each call. The list
            // it fills is the one edited below.
            new UtaxDefaultModel(printerDevice).LoadSuppliesList();

            // The snapshot holds the same Supply objects as the device list, so each assignment
            // reaches the device's entries. An empty list leaves the loop with nothing to change.
            foreach (Supply supply in printerDevice.SuppliesList.ToList())
            {
                // Every supply's part number becomes its description. The check below then clears
                // it again for waste entries.
                supply.PartNumber = supply.Description;
                // Waste entries end with an empty part number, whatever the default model set.
                if(supply.Type == SupplyType.Waste)
                {
                    // For example, a drum entry keeps its description as its part number, while a
                    // waste entry ends with an empty one.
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
                Total = SnmpHelpers.SnmpHelper.GetResponseInt32(OidGeneral, printerDevice)
            };
            // Counters are added in the order they are read. Each counter costs one SNMP request
            // per referenced entry, so summed columns double the requests.
            Statistic.AddCounter(printerDevice, counterOidTotal);
            // TotalImpressions
            Counter counterTotalPrints = new Counter(CounterType.TotalImpressions)
            {
                Total = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.1", printerDevice),
                Mono = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.1.1", printerDevice),
                Color = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.1.2", printerDevice) + SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.1.3", printerDevice)
            };
            // Color adds indexes 2 and 3 of the second table, while Mono uses index 1 alone. Reads
            // of 400 and 100 give a Color of 500.
            Statistic.AddCounter(printerDevice, counterTotalPrints);
            // TotalMediaMeterTotal
            Counter counterTotalCopies = new Counter(CounterType.TotalMediaMeterTotal)
            {
                Total = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.2", printerDevice),
                Mono = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.2.1", printerDevice),
                Color = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.2.2", printerDevice) + SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.2.3", printerDevice)
            };
            // Uses the same layout as the impressions counter, but reads row 2 of each table
            // instead of row 1.
            Statistic.AddCounter(printerDevice, counterTotalCopies);
            // ServiceCallCount
            Counter counterServiceCall = new Counter(CounterType.ServiceCallCount)
            {
                Total = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.5.1.1.2.1", printerDevice)
            };
            // Single-value counters set only Total. Mono and Color keep whatever the Counter
            // constructor gives them.
            Statistic.AddCounter(printerDevice, counterServiceCall);
            // NoOfTimesCutterOperated
            Counter counterNoOfTimesCutter = new Counter(CounterType.NoOfTimesCutterOperated)
            {
                Total = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.3.1.1.2", printerDevice)
            };
            Statistic.AddCounter(printerDevice, counterNoOfTimesCutter);
            // ScannerImagesScanned
            Counter counterScannedImages = new Counter(CounterType.ScannerImagesScanned)
            {
                Total = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.4.1.1.1", printerDevice)
            };
            // The cutter and scanner counters are also single reads, so each costs one request.
            Statistic.AddCounter(printerDevice, counterScannedImages);
            //TotalColorPrinted
            Counter counterTotalColor = new Counter(CounterType.TotalColorPrinted)
            {
                Total = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.1", printerDevice),
                Mono = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.1", printerDevice),
                Color = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.1", printerDevice) + SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.9.1.1", printerDevice)
            };
            // In this model the last index maps differently than in the first model: index 1 is
            // TotalColorPrinted here, whereas there it is PrintTotal. Entries cannot be copied
            // between the two files without remapping. Color also adds a ninth column, so column 8
            // at 120 and column 9 at 30 give a Color of 150.
            Statistic.AddCounter(printerDevice, counterTotalColor);
            //TotalMonoPrinted
            Counter counterTotalMono = new Counter(CounterType.TotalMonoPrinted)
            {
                Total = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.2", printerDevice),
                Mono = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.2", printerDevice),
                Color = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.2", printerDevice) + SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.9.1.2", printerDevice)
            };
            // Index 2 of the same table supplies the mono counter, using the same four-read
            // pattern.
            Statistic.AddCounter(printerDevice, counterTotalMono); 
            //CopyTotal
            Counter counterCopyTotal = new Counter(CounterType.CopyTotal)
            {
                Total = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.3", printerDevice),
                Mono = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.3", printerDevice),
                Color = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.3", printerDevice) + SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.9.1.3", printerDevice)
            };
            // Index 3 maps to copies here. The first model reads index 3 as TotalColorPrinted and
            // index 5 as copies.
            Statistic.AddCounter(printerDevice, counterCopyTotal); 
            //PrintPageTotal
            Counter counterPrintTotal = new Counter(CounterType.PrintPageTotal)
            {
                Total = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.4", printerDevice),
                Mono = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.4", printerDevice),
                Color = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.4", printerDevice) + SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.9.1.4", printerDevice)
            };
            // Index 4 supplies print pages. This index is not read by the first model at all.
            Statistic.AddCounter(printerDevice, counterPrintTotal); 
            //ScanTotal
            Counter counterScanTotal = new Counter(CounterType.ScanTotal)
            {
                Total = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.5", printerDevice),
                Mono = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.5", printerDevice),
                Color = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.5", printerDevice) + SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.9.1.5", printerDevice)
            };
            // Index 5 is scans here, whereas it is copies in the first model.
            Statistic.AddCounter(printerDevice, counterScanTotal);
            //FaxSentTotal
            Counter counterFaxSentTotal = new Counter(CounterType.FaxSentTotal)
            {
                Total = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.6", printerDevice),
                Mono = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.6", printerDevice),
                Color = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.6", printerDevice) + SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.9.1.6", printerDevice)
            };
            // Index 6 is faxes sent. Indexes 5 to 7 follow the same per-column pattern as indexes
            // 1 to 4.
            Statistic.AddCounter(printerDevice, counterFaxSentTotal); 
            //FaxReceiveTotal
            Counter counterFaxReceiveTotal = new Counter(CounterType.FaxReceiveTotal)
            {
                Total = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.7", printerDevice),
                Mono = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.7", printerDevice),
                Color = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.7", printerDevice) + SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.9.1.7", printerDevice)
            };
            // Index 7 is faxes received. It is the last counter whose Color adds column 9.
            Statistic.AddCounter(printerDevice, counterFaxReceiveTotal);
            //PrintPaperFeedKBTotal
            Counter counterPrintPaperFeedKBTotal = new Counter(CounterType.PrintPaperFeedKBTotal)
            {
                Total = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.8", printerDevice) + SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.9", printerDevice),
                Mono = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.8", printerDevice) + SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.9", printerDevice),
                Color = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.8", printerDevice) + SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.9", printerDevice)
            };
            // The paper-feed counters sum two indexes per column instead of adding column 9. Here
            // Total is index 8 plus index 9; values of 50 and 20 give 70. Columns 7 and 8 are
            // handled the same way.
            Statistic.AddCounter(printerDevice, counterPrintPaperFeedKBTotal); 
            //CopyPaperFeedKbTotal
            Counter counterCopyPaperFeedKbTotal = new Counter(CounterType.CopyPaperFeedKbTotal)
            {
                Total = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.10", printerDevice) + SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.11", printerDevice),
                Mono = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.10", printerDevice) + SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.11", printerDevice),
                Color = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.10", printerDevice) + SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.11", printerDevice)
            };
            // This is the fifteenth and last AddCounter call. Counting every referenced entry, one
            // call of this method makes 52 SNMP requests: 1 for Total, 4 each for impressions and
            // media meter, 3 for the single reads, 28 for indexes 1 to 7, and 12 for the two
            // paper-feed counters.
            Statistic.AddCounter(printerDevice, counterCopyPaperFeedKbTotal);
        }
        #endregion Methods

    }//Class_end

}//Referencer_end
