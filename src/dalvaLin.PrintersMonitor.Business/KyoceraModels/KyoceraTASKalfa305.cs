/*
 * Reads page, size and job counters and black toner part numbers from a Kyocera TASKalfa 305 over
 * SNMP and records them against one PrinterDevice. The constructor stores the device, and every
 * later SNMP query in LoadCountersList and LoadSuppliesList is addressed to it. Each counter is
 * built the same way: create a Counter for one CounterType, fill Total, Mono and Color from
 * SnmpHelper reads, then hand it to Statistic.AddCounter before the variable is reused for the
 * next type. Supplies start from whatever the base KyoceraStatistics step leaves on the device,
 * and only black toner entries are then changed here.
 */
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

using System;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KyoceraModels
{
    /// <summary>
    /// Entity that represents a Kyocera TASKalfa 305.
    /// </summary>
    public class KyoceraTASKalfa305 : KyoceraStatistics
    {
        #region Base Constructor

        /// <summary>
        /// Constructor that require a new instance of PrinterDevice.
        /// </summary>
        /// <param name="printerDevice">Printer device instance.</param>
        public KyoceraTASKalfa305(PrinterDevice printerDevice)
        {
            // The device is stored before anything else because every counter and supply read in
            // this class goes through this.printerDevice; a null here fails on the log line below.
            this.printerDevice = printerDevice;

            // Debug trace naming the manufacturer, model and resolved address, so SNMP failures
            // that appear later in the log can be tied to this printer.
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        #endregion Base Constructor

        #region Public Methods

        /// <summary>
        /// Get the counters from Kyocera TASKalfa 305 printer.
        /// </summary>
        public override void LoadCountersList()
        {
            // One Counter variable is reused throughout; each block assigns a fresh instance
            // before filling it, so no block carries values over from the counter recorded before
            // it.
            Counter counterStats;

            counterStats = new Counter(CounterType.DeviceProtocolPageCount);
            // OidGeneral is inherited from the base class; this overall page count sets only
            // Total, leaving Mono and Color as the Counter constructor leaves them.
            counterStats.Total = SnmpHelper.GetResponseInt32(OidGeneral, this.printerDevice);

            Statistic.AddCounter(this.printerDevice, counterStats);

            //Larga
            counterStats = new Counter(CounterType.DeviceProtocolA3Count);
            // The three paper size counters each read a single OID and copy it into Mono, so they
            // are recorded as monochrome only; the OIDs differ only in their last index (.2 here,
            // .1 for A4, .4 for A5).
            counterStats.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.2", this.printerDevice);
            counterStats.Mono = counterStats.Total;

            Statistic.AddCounter(this.printerDevice, counterStats);

            //Small
            counterStats = new Counter(CounterType.DeviceProtocolA4Count);
            counterStats.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.1", this.printerDevice);
            counterStats.Mono = counterStats.Total;

            Statistic.AddCounter(this.printerDevice, counterStats);

            //Executive
            counterStats = new Counter(CounterType.DeviceProtocolA5Count);
            counterStats.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.4", this.printerDevice);
            counterStats.Mono = counterStats.Total;

            Statistic.AddCounter(this.printerDevice, counterStats);

            //Especiales
            this.GetSpecificScans();

            //Total Impresiones
            counterStats = new Counter(CounterType.PrintTotal);
            // From here each job counter reads three sibling OIDs that differ only in the column
            // before the last two parts: column 6 feeds Total, 7 feeds Mono and 8 feeds Color,
            // while the final index picks the job type (1 here, 2 for copies, on up to 12).
            counterStats.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.1", this.printerDevice);
            counterStats.Mono = counterStats.Total;
            // The Mono value that is kept is this column 7 reading; the copy of Total made on the
            // previous line is replaced.
            counterStats.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.1", this.printerDevice);
            counterStats.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.1", this.printerDevice);

            Statistic.AddCounter(this.printerDevice, counterStats);

            //Impresion Copia
            counterStats = new Counter(CounterType.Copyjobs);
            // Same three-column pattern with index 2; only the last index and the CounterType
            // change from block to block.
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
            // Faxjobs (lower-case j) is the CounterType used for this job-type row.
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

            // OtherPrint folds two job types into one counter: indexes 11 and 12 are added in
            // every column. Example: Total readings of 40 and 2 give Total 42; Mono readings 30
            // and 1 give Mono 31.
            counterStats.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.11", this.printerDevice);
            counterStats.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.12", this.printerDevice);
            counterStats.Mono = counterStats.Total;

            counterStats.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.11", this.printerDevice);
            counterStats.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.11", this.printerDevice);
            // These additions rely on the plain assignments just above having run first; reversed,
            // index 12 would be added onto the Total copy instead of onto the index 11 reading.
            counterStats.Mono += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.12", this.printerDevice);
            counterStats.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.12", this.printerDevice);

            Statistic.AddCounter(this.printerDevice, counterStats);
        }

        /// <summary>
        /// Get the supplies from Kyocera TASKalfa 305
        /// </summary>
        public override void LoadSuppliesList()
        {
            // The base supply step runs first; the loop below only edits entries already in
            // this.printerDevice.SuppliesList and never adds or removes any.
            base.LoadSuppliesList();

            foreach(var supply in this.printerDevice.SuppliesList)
            {
                // Only toner entries whose colorant is black are touched; ToLower makes the match
                // ignore case, so "Black" and "BLACK" both qualify.
                if (supply.Type == SupplyType.Toner && supply.ColorantValue.ToLower() == "black")
                {
                    // The part number comes from one fixed OID ending in .1.1, so every matching
                    // entry receives the same string, and the OID is queried again for each match.
                    supply.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.1", this.printerDevice).ToString();
                }
            }
        }

        #endregion Public Methods

    }
}
