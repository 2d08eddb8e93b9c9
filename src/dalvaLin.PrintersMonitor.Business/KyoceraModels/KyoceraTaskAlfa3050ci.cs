/*
 * Reads page, size, ADF, fax and job counters from a Kyocera TASKalfa 3050ci over SNMP and records
 * each against one PrinterDevice through Statistic.AddCounter. The constructor stores the device,
 * and LoadCountersList addresses every query to it. Unlike the TASKalfa 305 class, each size
 * counter is split into mono and color, and Total is computed as their sum. A4 falls back to
 * another OID when that sum is zero. The job-type counters are added only when a probe value
 * parses as an integer. LoadSuppliesList leaves supplies exactly as the base class produces them.
 */
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;


namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KyoceraModels
{
    /// <summary>
    /// Entity that represents a Kyocera TASKalfa 3050ci.
    /// </summary>
    public class KyoceraTaskAlfa3050ci : KyoceraStatistics
    {
        #region Base Constructor

        /// <summary>
        /// Constructor that require a new instance of PrinterDevice.
        /// </summary>
        /// <param name="printerDevice">Printer device instance.</param>
        public KyoceraTaskAlfa3050ci(PrinterDevice printerDevice)
        {
            // All reads in this class use this.printerDevice, so it must be set before the log line and
            // before any Load call.
            this.printerDevice = printerDevice;

            // Debug trace naming the manufacturer, model and resolved address so later SNMP
            // failures can be matched to this printer.
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        #endregion Base Constructor

        #region Public Methods

        /// <summary>
        /// Get the counters from Kyocera TASKalfa 3050ci printer.
        /// </summary>
        public override void LoadCountersList()
        {
            // A single Counter variable is reused; every block assigns a new instance before
            // filling it, so values never carry over between counter types.
            Counter counterStats;
            #region Paginas Impresas

            counterStats = new Counter(CounterType.DeviceProtocolPageCount);
            // OidGeneral comes from the base class; this overall page count fills only Total.
            counterStats.Total = SnmpHelper.GetResponseInt32(OidGeneral, this.printerDevice);

            Statistic.AddCounter(this.printerDevice, counterStats);

            counterStats = new Counter(CounterType.DeviceProtocolA4Count);
            //Correccion para varios modelos que no oidces para estas impresiones, asignar unas por el total general
            counterStats.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.1.1", this.printerDevice);
            // For each size, Mono reads the OID ending .1 and Color adds the readings ending .3
            // and .2; the index before them selects the size (1 for A4, 2 for A3, 3 for A5).
            // Example: Mono 100 plus color readings 30 and 20 gives Color 50.
            counterStats.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.1.3", this.printerDevice);
            counterStats.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.1.2", this.printerDevice);
            // Total is derived rather than read, so it equals Mono + Color; in the example above
            // that is 100 + 50 = 150.
            counterStats.Total = counterStats.Mono+counterStats.Color;
            // Only A4 has this fallback. When Mono and Color sum to zero, Total is read from a
            // different OID and copied into Mono, and Color keeps its summed value. Example:
            // readings of 0, 0 and 0 with a fallback value of 500 give Total 500 and Mono 500.
            if (counterStats.Total == 0)
            {
                counterStats.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.43.18.4.1.2.1.1", this.printerDevice);
                counterStats.Mono = counterStats.Total;
            }
            Statistic.AddCounter(this.printerDevice, counterStats);

            // A3 uses the same split as A4 but has no fallback, so a model without these OIDs
            // records whatever the two sums come to.
            counterStats = new Counter(CounterType.DeviceProtocolA3Count);
            counterStats.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.2.1", this.printerDevice);
            counterStats.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.2.3", this.printerDevice);
            counterStats.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.2.2", this.printerDevice);
            counterStats.Total = counterStats.Mono + counterStats.Color;
            Statistic.AddCounter(this.printerDevice, counterStats);

            // A5 follows the same rule as A3, also with no fallback.
            counterStats = new Counter(CounterType.DeviceProtocolA5Count);
            counterStats.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.3.1", this.printerDevice);
            counterStats.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.3.3", this.printerDevice);
            counterStats.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.3.2", this.printerDevice);
            counterStats.Total = counterStats.Mono + counterStats.Color; 
            Statistic.AddCounter(this.printerDevice, counterStats);


           
            #endregion

            #region ADF Original Counter
            counterStats = new Counter(CounterType.AdfAcquiredOriginals);
            // The ADF originals counter fills only Total, from a single OID.
            counterStats.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.3.1.1.2", this.printerDevice);

            Statistic.AddCounter(this.printerDevice, counterStats);

            #endregion

            #region Add FAX statistics

            //General
            counterStats = new Counter(CounterType.FaxJobs);
            // FaxJobs (capital J) is a different CounterType from the Faxjobs used in the job-type
            // block below, so both can be recorded in the same pass.
            counterStats.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.4.1.1.3", this.printerDevice);

            Statistic.AddCounter(this.printerDevice, counterStats);

            #endregion

            #region Especiales
            int valor;
            // Gate for the job-type counters. The raw response for index 11 in column 6 is turned
            // into a string and tried as an int. If it does not parse, none of the eleven counters
            // below are added, while every counter above has already been recorded. The same OID
            // is read again inside the block for OtherPrint.
            if(int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.11", this.printerDevice).ToString(), out valor))
            {               
                //Total Impresiones
                counterStats = new Counter(CounterType.PrintTotal);
                // Each job-type counter reads three sibling OIDs: column 6 feeds Total, 7 feeds
                // Mono and 8 feeds Color, and the final index picks the job type, from 1 here up
                // to 12.
                counterStats.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.1", this.printerDevice);
                counterStats.Mono = counterStats.Total;
                // The Mono value that is kept is this column 7 reading; the copy of Total on the
                // previous line is replaced.
                counterStats.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.1", this.printerDevice);
                counterStats.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.1", this.printerDevice);

                Statistic.AddCounter(this.printerDevice, counterStats);


                //Impresion Copia
                counterStats = new Counter(CounterType.Copyjobs);
                // Same three-column pattern with index 2; only the last index and the CounterType
                // change in the blocks that follow.
                counterStats.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.2", this.printerDevice);
                counterStats.Mono = counterStats.Total;
                counterStats.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.2", this.printerDevice);
                counterStats.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.2", this.printerDevice);

                Statistic.AddCounter(this.printerDevice, counterStats);

                //Impresion Impresora
                counterStats = new Counter(CounterType.PrintJobs);
                counterStats.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.3", this.printerDevice);
                counterStats.Mono = counterStats.Total;
                counterStats.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.3", this.printerDevice);
                counterStats.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.3", this.printerDevice);

                Statistic.AddCounter(this.printerDevice, counterStats);

                //Impresiones de Ficheros
                counterStats = new Counter(CounterType.PrintFileJobs);
                counterStats.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.4", this.printerDevice);
                counterStats.Mono = counterStats.Total;
                counterStats.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.4", this.printerDevice);
                counterStats.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.4", this.printerDevice);

                Statistic.AddCounter(this.printerDevice, counterStats);

                //Impresion Clase Fax
                counterStats = new Counter(CounterType.Faxjobs);
                // Faxjobs (lower-case j) is the job-type row, separate from the FaxJobs total
                // recorded earlier from another OID.
                counterStats.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.5", this.printerDevice);
                counterStats.Mono = counterStats.Total;
                counterStats.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.5", this.printerDevice);
                counterStats.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.5", this.printerDevice);

                Statistic.AddCounter(this.printerDevice, counterStats);

                //Impresion a Documento guardado en memoria de masa
                counterStats = new Counter(CounterType.DmsHddprint_BulkPrint_prints);
                counterStats.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.6", this.printerDevice);
                counterStats.Mono = counterStats.Total;
                counterStats.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.6", this.printerDevice);
                counterStats.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.6", this.printerDevice);

                Statistic.AddCounter(this.printerDevice, counterStats);

                //Impresion Sobres
                counterStats = new Counter(CounterType.RideOutEnvelopes);
                counterStats.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.7", this.printerDevice);
                counterStats.Mono = counterStats.Total;
                counterStats.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.7", this.printerDevice);
                counterStats.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.7", this.printerDevice);

                Statistic.AddCounter(this.printerDevice, counterStats);

                //Impresion a Buzon Personal
                counterStats = new Counter(CounterType.RideOutJobBox);
                counterStats.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.8", this.printerDevice);
                counterStats.Mono = counterStats.Total;
                counterStats.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.8", this.printerDevice);
                counterStats.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.8", this.printerDevice);

                Statistic.AddCounter(this.printerDevice, counterStats);

                //Impresion Informe
                counterStats = new Counter(CounterType.RideOutListPrint);
                counterStats.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.9", this.printerDevice);
                counterStats.Mono = counterStats.Total;
                counterStats.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.9", this.printerDevice);
                counterStats.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.9", this.printerDevice);

                Statistic.AddCounter(this.printerDevice, counterStats);

                //Impresion desde USB
                counterStats = new Counter(CounterType.UsbPrint);
                counterStats.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.10", this.printerDevice);
                counterStats.Mono = counterStats.Total;
                counterStats.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.10", this.printerDevice);
                counterStats.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.10", this.printerDevice);

                Statistic.AddCounter(this.printerDevice, counterStats);


                //Impresion a Otros
                counterStats = new Counter(CounterType.OtherPrint);

                // OtherPrint merges job types 11 and 12 by adding their readings in every column.
                // Example: Total readings of 40 and 2 give 42, and Color readings of 5 and 0 give
                // 5.
                counterStats.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.11", this.printerDevice);
                counterStats.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.12", this.printerDevice);
                counterStats.Mono = counterStats.Total;

                counterStats.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.11", this.printerDevice);
                counterStats.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.11", this.printerDevice);
                // These += lines must follow the plain assignments above; reordered, index 12
                // would be added onto the Total copy instead of onto the index 11 reading.
                counterStats.Mono += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.12", this.printerDevice);
                counterStats.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.12", this.printerDevice);

                Statistic.AddCounter(this.printerDevice, counterStats);
                #endregion
            }                 
               
                
        }


        /// <summary>
        /// Get the supplies from Kyocera TASKalfa 3050ci
        /// </summary>
        public override void LoadSuppliesList()
        {
            // Supplies come entirely from the base class. Unlike the TASKalfa 305 class, no toner
            // part number is filled in here.
            base.LoadSuppliesList();            
        }

        #endregion Public Methods

    }
}
