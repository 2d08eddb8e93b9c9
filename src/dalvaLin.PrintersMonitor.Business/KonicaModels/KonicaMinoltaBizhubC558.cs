/*
 * Describes a fixed-capability Konica Minolta device: the five capability flags are set to true
 * without asking the device, while firmware, counters and the toner supply are read over SNMP
 * through SnmpHelper. The constructor stores the device in Printer, which every query uses.
 * LoadCountersList runs KonicaDefaultEngine, deletes five counter types from Printer.CountersList,
 * then rebuilds three of them from enterprise OIDs. LoadSuppliesList appends one toner entry from
 * the standard Printer MIB after the base supplies. GetFirmwareVersion returns a single
 * ¬-separated string of labelled module versions.
 */
namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KonicaModels
{
    using dalvaLin.Monitor.Business.Counters;
    using dalvaLin.Monitor.Business.Supplies;
    using FensaTra.SDK.Setup;

    using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

    /// <summary>
    ///     Konica Minolta BizHub C558
    /// </summary>
    public class KonicaMinoltaBizhubC558: KonicaStatistics
    {
        #region [ Metodos ]

        /// <summary>
        /// Printer is assigned first because the debug log dereferences it, so printerDevice must
        /// not be null.
        /// </summary>
        public KonicaMinoltaBizhubC558(Monitor.Business.PrinterDevice printerDevice)
        {
            this.Printer = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.Printer.Manufacturer}, {this.Printer.Model}, {this.Printer.IpAddressResolved}");
            
        }

        /// <summary>
        /// Each capability override just assigns true, so the device's real response never affects
        /// these flags.
        /// </summary>
        public override void GetIsColor()
        {
            this.Printer.IsColor = true;
        }

        public override void GetIsCopier()
        {
            this.Printer.IsCopier = true;
        }

        public override void GetIsDuplex()
        {
            this.Printer.IsDuplex = true;
        }

        public override void GetIsFax()
        {
            this.Printer.IsFax = true;
        }

        public override void GetIsScan()
        {
            this.Printer.IsScan = true;
        }

        /// <summary>
        /// Issues 32 separate GET requests on column 3 of the firmware table. It skips rows 15,
        /// 28–31, 34–44 and 48, and uses fixed labels rather than reading module names from the
        /// device.
        /// </summary>
        public override string GetFirmwareVersion()
        {
            // Each reply is turned into a string with ToString before it is concatenated.
            string response1 = SnmpHelpers.SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.3.1", this.Printer).ToString(); // MFP Card Version
            string response2 = SnmpHelpers.SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.3.2", this.Printer).ToString(); // MFP Controller BOOT Program
            string response3 = SnmpHelpers.SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.3.3", this.Printer).ToString(); // MFP Controller Linux Base
            string response4 = SnmpHelpers.SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.3.4", this.Printer).ToString(); // MFP Controller Kernel Program
            string response5 = SnmpHelpers.SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.3.5", this.Printer).ToString(); // MFP Controller SubSet
            string response6 = SnmpHelpers.SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.3.6", this.Printer).ToString(); // MFP Controller
            string response7 = SnmpHelpers.SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.3.7", this.Printer).ToString(); // MFP Controller System
            string response8 = SnmpHelpers.SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.3.8", this.Printer).ToString(); // MFP Controller Print Controller
            string response9 = SnmpHelpers.SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.3.9", this.Printer).ToString(); // MFP Controller Print Controller Font
            string response10 = SnmpHelpers.SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.3.10", this.Printer).ToString(); // MFP Controller Print Controller Demo Page
            string response11 = SnmpHelpers.SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.3.11", this.Printer).ToString(); // MFP Controller MIO
            string response12 = SnmpHelpers.SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.3.12", this.Printer).ToString(); // MFP Controller PIC
            string response13 = SnmpHelpers.SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.3.13", this.Printer).ToString(); // MFP Controller PIC Image Parameter
            string response14 = SnmpHelpers.SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.3.14", this.Printer).ToString(); // MFP Controller Thread Image Parameter
            string response16 = SnmpHelpers.SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.3.16", this.Printer).ToString(); // Image Reader Controller
            string response17 = SnmpHelpers.SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.3.17", this.Printer).ToString(); // Machine Controller
            string response18 = SnmpHelpers.SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.3.18", this.Printer).ToString(); // Machine Controller BOOT
            string response19 = SnmpHelpers.SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.3.19", this.Printer).ToString(); // Machine Controller Printer
            string response20 = SnmpHelpers.SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.3.20", this.Printer).ToString(); // Machine Controller Media
            string response21 = SnmpHelpers.SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.3.21", this.Printer).ToString(); // Machine Controller IO
            string response22 = SnmpHelpers.SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.3.22", this.Printer).ToString(); // Machine Controller Scanner
            string response23 = SnmpHelpers.SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.3.23", this.Printer).ToString(); // Panel CPU
            string response24 = SnmpHelpers.SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.3.24", this.Printer).ToString(); // SCB
            string response25 = SnmpHelpers.SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.3.25", this.Printer).ToString(); // Power Sub - CPU
            string response26 = SnmpHelpers.SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.3.26", this.Printer).ToString(); // SATA Controller
            string response27 = SnmpHelpers.SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.3.27", this.Printer).ToString(); // Integrated Printer Driver Version
            string response32 = SnmpHelpers.SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.3.32", this.Printer).ToString(); // Operation Panel Message Data
            string response33 = SnmpHelpers.SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.3.33", this.Printer).ToString(); // ADF
            string response45 = SnmpHelpers.SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.3.45", this.Printer).ToString(); // Movie Data
            string response46 = SnmpHelpers.SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.3.46", this.Printer).ToString(); // Dictionary Data
            string response47 = SnmpHelpers.SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.3.47", this.Printer).ToString(); // OCR Library
            string response49 = SnmpHelpers.SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.3.49", this.Printer).ToString(); // Panel Sound Data

            // Joins "label: value" pairs with ¬ and adds no trailing separator, e.g. "MFP Card
            // Version: X¬MFP Controller BOOT Program: Y¬…¬Panel Sound Data : Z".
            return "MFP Card Version: " + response1 +
                   "¬MFP Controller BOOT Program: " + response2 +
                   "¬MFP Controller Linux Base: " + response3 +
                   "¬MFP Controller Kernel Progr: " + response4 +
                   "¬MFP Controller SubSet: " + response5 +
                   "¬MFP Controller: " + response6 +
                   "¬MFP Controller System: " + response7 +
                   "¬MFP Controller Print Controller: " + response8 +
                   "¬MFP Controller Print Controller Font: " + response9 +
                   "¬MFP Controller Print Controller Demo Page: " + response10 +
                   "¬MFP Controller MIO: " + response11 +
                   "¬MFP Controller PIC: " + response12 +
                   "¬MFP Controller PIC Image Parameter: " + response13 +
                   "¬MFP Controller Thread Image Parameter: " + response14 +
                   "¬Image Reader Controller: " + response16 +
                   "¬Machine Controller: " + response17 +
                   "¬Machine Controller BOOT: " + response18 +
                   "¬Machine Controller Printer: " + response19 +
                   "¬Machine Controller Media: " + response20 +
                   "¬Machine Controller IO: " + response21 +
                   "¬Machine Controller Scanner: " + response22 +
                   "¬Panel CPU: " + response23 +
                   "¬SCB: " + response24 +
                   "¬Power Sub - CPU: " + response25 +
                   "¬SATA Controller: " + response26 +
                   "¬Integrated Printer Driver Version: " + response27 +
                   "¬Operation Panel Message Data: " + response32 +
                   "¬ADF: " + response33 +
                   "¬Movie Data: " + response45 +
                   "¬Dictionary Data: " + response46 +
                   "¬OCR Library: " + response47 +
                   "¬Panel Sound Data : " + response49;
        }

        /// <summary>
        /// The engine fills in the default counters, and this method then replaces part of them
        /// with readings taken from the device's own counter table.
        /// </summary>
        public override void LoadCountersList()
        {
            var engine = new Engines.KonicaDefaultEngine(this.Printer);
            engine.LoadCountersList();

            // ToList gives a snapshot, so Remove can change CountersList while the loop walks the
            // copy.
            foreach (var item in this.Printer.CountersList.ToList())
            {
                // Only these five types are deleted. DuplexImpressions, MediaOutputImpressions and
                // MediaFaxOutput are rebuilt below, while MediaImpressions and ImpresionsColorCopy
                // are not read again in this method.
                if (!item.Type.Equals(CounterType.DuplexImpressions)
                    && !item.Type.Equals(CounterType.MediaImpressions)
                    && !item.Type.Equals(CounterType.ImpresionsColorCopy)
                    && !item.Type.Equals(CounterType.MediaFaxOutput)
                    && !item.Type.Equals(CounterType.MediaOutputImpressions))
                    continue;
                this.Printer.CountersList.Remove(item);
            }


            // Counters OIDS
            var copyMediaout = new Counter(CounterType.DuplexImpressions)
            {
                Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.1.1", this.Printer),
                Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.2.1", this.Printer) +
                        SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.3.1", this.Printer) +
                        SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.4.1", this.Printer)
            };
            // Total is derived here rather than read: for example, Mono 1000 plus Color 200+300+50
            // = 550 gives a Total of 1550.
            copyMediaout.Total = copyMediaout.Mono + copyMediaout.Color;
            Statistic.AddCounter(Printer, copyMediaout);
            // This uses the same enterprise OIDs (indexes 14 and 15) that the C360i class reads
            // for these two counter types, and only Total is set.
            var copyMediaoutcolor = new Counter(CounterType.MediaOutputImpressions)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.14", this.Printer)
            };
            Statistic.AddCounter(Printer, copyMediaoutcolor);
            var faxMediaoutcolor = new Counter(CounterType.MediaFaxOutput)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.15", this.Printer)
            };
            Statistic.AddCounter(Printer, faxMediaoutcolor);

        }

        /// <summary>
        /// Base supplies load first, and then one toner entry is appended.
        /// </summary>
        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
            // Reads the standard Printer MIB marker-supplies entry 1.13. The description and the
            // level come from the device, and StatusRemain and Level both take column 9.
            Supply toner = new(SupplyType.TonerCartridge)
            {
                ColorantValue = "NoApply",
                //Se obtiene el nombre interno del toner que se puede poner en la impresora
                Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.13", this.Printer).ToString(),
                MaxCapacity = -2,
                StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.13", this.Printer),
                Level = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.13", this.Printer)
            };
            Statistic.AddSupply(Printer, toner);
        }
        #endregion
    }
}
