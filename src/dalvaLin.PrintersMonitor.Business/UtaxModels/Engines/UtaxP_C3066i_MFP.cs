/*
 * Reads one colour copier model over SNMP and writes the results into the shared PrinterDevice.
 * The constructor first replaces the device's Model with the text the device reports. The
 * capability overrides set fixed flags, and the firmware version joins two vendor readings.
 * Supplies come from UtaxDefaultModel, which fills this device's SuppliesList, and then the first
 * toner is given a part number. Counters start with the base class's list, and ten model-specific
 * counters are then added through Statistic.AddCounter.
 */
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System.Linq;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.UtaxModels.Engines
{
    /// <summary>
    /// Model reader that takes its supply list from UtaxDefaultModel and adds its own counters.
    /// </summary>
    public class UtaxP_C3066i_MFP : UtaxStatistics
    {
        public UtaxP_C3066i_MFP(Monitor.Business.PrinterDevice printerDevice)
        {
            // This field must be set before the model read below, because that call passes
            // this.printerDevice to SnmpHelper.
            this.printerDevice = printerDevice;
            // The model string is read from the device, so any later check for "series printer"
            // uses the device's own text.
            printerDevice.Model = SnmpHelper.GetResponse(OidModel, this.printerDevice).ToString();

            // The log line runs after Model is overwritten, so it shows the device-reported model
            // rather than the one passed in.
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// The capability methods read nothing from the device: every flag is set to true for this
        /// model.
        /// </summary>
        override public void GetIsCopier()
        {
            printerDevice.IsCopier = true;
        }

        override public void GetIsDuplex()
        {
            printerDevice.IsDuplex = true;
        }

        override public void GetIsColor()
        {
            printerDevice.IsColor = true;
        }

        override public void GetIsFax()
        {
            printerDevice.IsFax = true; ;
        }

        override public void GetIsScan()
        {
            printerDevice.IsScan = true;
        }

        override public string GetFirmwareVersion()
        {
            try
            {
                // The result has the form first¬second. If either read fails, the result is an
                // empty string.
                return $"{SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.1", printerDevice).ToString()}¬{SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.2", printerDevice).ToString()}";
            }
            catch
            {
                // Even if the first read succeeded, a failure in the second gives an empty string
                // rather than a half-built value.
                return string.Empty;
            }
        }

        #region SUPPLIES/CONTADORES
        public override void LoadSuppliesList()
        {
            // The generic engine writes straight into the same device's SuppliesList, so the
            // supplies it loads are kept here.
            UtaxDefaultModel ut = new UtaxDefaultModel(printerDevice);
            // The default engine reads table rows from 1 upward until a read fails, then fills
            // colorant, capacity, type and level for each row it added.
            ut.LoadSuppliesList();

            // The loop walks a snapshot copy of the list, so the live list could change without
            // breaking the foreach. The Type tested here is the one the default engine's last pass
            // read from the type column, or unknown if that read failed.
            foreach (Supply s in this.printerDevice.SuppliesList.ToList())
            {
                //Caso seja do tipo toner
                if (s.Type == SupplyType.toner)
                {
                    //O Nº de Série(PartNumber) está na descrição
                    s.PartNumber = s.Description;
                    // Only the first toner found gets its description as a part number, because
                    // the loop stops there. Any other toners keep theirs unchanged.
                    break;
                }
            }
        }
        #endregion SUPPLIES/CONTADORES

        #region COUNTERS
        /// <summary>
        /// The ten counters below are added after whatever the base class adds.
        /// </summary>
        public override void LoadCountersList()
        {
            //Contadores de Pagina
            base.LoadCountersList();

            // Each counter value comes from its own separate read. A read failure is handled
            // inside SnmpHelper, not in this method.
            Counter TotalPage = new Counter(CounterType.TotalPage);
            // Total, Mono and Color are separate readings, so Total is never worked out from the
            // other two and need not equal their sum.
            TotalPage.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.1", this.printerDevice);
            TotalPage.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.1.1", this.printerDevice);
            TotalPage.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.1.2", this.printerDevice);
            Statistic.AddCounter(this.printerDevice, TotalPage);


            Counter FaxPage = new Counter(CounterType.FaxPage);
            FaxPage.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.2", this.printerDevice);
            FaxPage.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.2.1", this.printerDevice);
            FaxPage.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.2.2", this.printerDevice);
            Statistic.AddCounter(this.printerDevice, FaxPage);


            // Scan, ScanT and TotalDoubleSide get only a Total. Their Mono and Color stay at
            // whatever Counter starts them with.
            Counter Scan = new Counter(CounterType.Scan);
            Scan.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.5.1.1.2.1", this.printerDevice);
            Statistic.AddCounter(this.printerDevice, Scan);


            Counter ScanT = new Counter(CounterType.scanTPaperFeederADF);
            ScanT.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.3.1.1.2", this.printerDevice);
            Statistic.AddCounter(this.printerDevice, ScanT);


            Counter TotalDoubleSide = new Counter(CounterType.TotalDoubleSide);
            TotalDoubleSide.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.4.1.1.1", this.printerDevice);
            Statistic.AddCounter(this.printerDevice, TotalDoubleSide);


            // Print, Copy, Fax and Report share one table. Column 6 gives Total, column 7 Mono and
            // column 8 Color, and the last number picks the row: 1 for print, 3 for copy, 5 for
            // fax and 6 for report.
            Counter Print = new Counter(CounterType.Print);
            Print.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.1", this.printerDevice);
            Print.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.1", this.printerDevice);
            Print.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.1", this.printerDevice);
            Statistic.AddCounter(this.printerDevice, Print);


            Counter Copy = new Counter(CounterType.Copy);
            Copy.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.3", this.printerDevice);
            Copy.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.3", this.printerDevice);
            Copy.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.3", this.printerDevice);
            Statistic.AddCounter(this.printerDevice, Copy);


            Counter Fax = new Counter(CounterType.Fax);
            Fax.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.5", this.printerDevice);
            Fax.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.5", this.printerDevice);
            Fax.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.5", this.printerDevice);
            Statistic.AddCounter(this.printerDevice, Fax);


            Counter Report = new Counter(CounterType.Report);
            Report.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.6", this.printerDevice);
            Report.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.6", this.printerDevice);
            Report.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.6", this.printerDevice);
            Statistic.AddCounter(this.printerDevice, Report);


            Counter MaintenanceKit = new Counter(CounterType.MaintenanceKitCount);
            // Two device rows are added together for each maintenance value. For example, 800 and
            // 200 give 1000.
            MaintenanceKit.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.8", this.printerDevice) +
                                   SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.9", this.printerDevice);

            // Mono uses the same rows 8 and 9, but from the Mono column (7).
            MaintenanceKit.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.8", this.printerDevice) +
                                  SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.9", this.printerDevice);

            // Color adds rows 8 and 9 from column 8 in the same way.
            MaintenanceKit.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.8", this.printerDevice) +
                                   SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.9", this.printerDevice);

            // The counter is added only once, after all three sums have been set.
            Statistic.AddCounter(this.printerDevice, MaintenanceKit);
        }
        #endregion


    }
}
