/*
 * Reports capabilities, firmware, the toner part number and a wide set of page counters for a
 * monochrome Ecosys model. The capability methods set fixed flags. GetFirmwareVersion joins seven
 * SNMP strings, and LoadSuppliesList tags the first toner with one SNMP value. LoadCountersList
 * does not call the base loader. It builds each counter itself from one or two SNMP integer reads
 * and passes it to Statistic.AddCounter together with PrinterDevice.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KyoceraModels
{
    public class KyoceraEcosysPA5500x : KyoceraStatistics
    {
        /// <summary>
        /// Stores the device that every overridden method reads from and writes to, and logs the
        /// manufacturer, model and resolved address at debug level.
        /// </summary>
        public KyoceraEcosysPA5500x(PrinterDevice printerDevice)
        {
            this.PrinterDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.PrinterDevice.Manufacturer}, {this.PrinterDevice.Model}, {this.PrinterDevice.IpAddressResolved}");
        }
        public override void GetIsCopier()
        {
            this.PrinterDevice.IsCopier = false;
        }

        public override void GetIsFax()
        {
            this.PrinterDevice.IsFax = false;
        }

        /// <summary>
        /// IsColor is false, and the counters below fill only Total and Mono, never Color.
        /// </summary>
        public override void GetIsColor()
        {
            this.PrinterDevice.IsColor = false;
        }

        public override void GetIsDuplex()
        {
            this.PrinterDevice.IsDuplex = true;
        }

        public override void GetIsScan()
        {
            this.PrinterDevice.IsScan = false;
        }

        public override string GetFirmwareVersion()
        {
            try
            {
                // Parts 1 to 7 are read in order and joined with the ¬ separator, which puts six
                // separators between the seven values.
                return SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.1", this.PrinterDevice).ToString() + "¬" + SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.2", this.PrinterDevice).ToString() + "¬"
                    + SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.3", this.PrinterDevice).ToString() + "¬" + SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.4", this.PrinterDevice).ToString()
                    + "¬" + SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.5", this.PrinterDevice).ToString() + "¬" + SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.6", this.PrinterDevice).ToString()
                    + "¬" + SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.7", this.PrinterDevice).ToString();
            }
            catch
            {
                // An exception from any of the seven reads discards the parts already read and
                // yields an empty version string.
                return string.Empty;
            }
        }

         public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            foreach (var supply in PrinterDevice.SuppliesList)
            {
                // Only the first toner in the list gets a part number, read from index 1 of the
                // supplies OID. The break leaves any later toner untouched.
                if (supply.Type == Monitor.Business.Supplies.SupplyType.Toner)
                {
                    supply.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.1", this.PrinterDevice).ToString();
                    break;
                }
            }
        }

        public override void LoadCountersList()
        {
            //QUANTIDADE DE PAGINAS QUE O EQUIPAMENTO JÁ IMPRIMIU AO TODO(MONO OU COR) - Impressões Globais
            var cntStatistic1 = new Counter(CounterType.Prints);
            // Unlike the counters below, this Prints counter sets only Total and leaves Mono
            // unassigned.
            cntStatistic1.Total = SnmpHelper.GetResponseInt32(OidGeneral, this.PrinterDevice);
            Statistic.AddCounter(this.PrinterDevice, cntStatistic1);

            //QUANTIDADE DE PAGINAS QUE O EQUIPAMENTO JÁ IMPRIMIU AO TODO(MONO OU COR)
            var cntStatistic2 = new Counter(CounterType.PrintedPages);
            // The chained assignment stores the same read in Mono and in Total, so a reading of
            // 5000 gives Total 5000 and Mono 5000.
            cntStatistic2.Total = cntStatistic2.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.5.1.1.3.1", this.PrinterDevice);

            Statistic.AddCounter(this.PrinterDevice, cntStatistic2);

            //PAGINAS IMPRESSAS DESCARTADAS POR ESTOUR DE BUFFER
            var cntStatistic3 = new Counter(CounterType.JamPages);
            // JamPages reads a different OID branch from the table below but follows the same
            // pattern, with Total equal to Mono.
            cntStatistic3.Total = cntStatistic3.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.5.1.1.2.1", this.PrinterDevice);
            Statistic.AddCounter(this.PrinterDevice, cntStatistic3);

            //Impressão TODAS
            var cntStatistic4 = new Counter(CounterType.AllPrints);
            // Indexes 1 to 10 of this table each feed one counter type below, mostly in the same
            // chained Total and Mono form. The exception is indexes 8 and 9, which are summed into
            // a single counter.
            cntStatistic4.Total = cntStatistic4.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.1", this.PrinterDevice);
            Statistic.AddCounter(this.PrinterDevice, cntStatistic4);

            //Imprimir Copiar - Fotocópia
            var cntStatistic5 = new Counter(CounterType.CopyCopy);
            cntStatistic5.Total = cntStatistic5.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.2", this.PrinterDevice);
            Statistic.AddCounter(this.PrinterDevice, cntStatistic5);

            //Imprimir Impressão - Impressão
            var cntStatistic6 = new Counter(CounterType.PrintPrint);
            cntStatistic6.Total = cntStatistic6.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.3", this.PrinterDevice);
            Statistic.AddCounter(this.PrinterDevice, cntStatistic6);

            //Imprimir Impressão - Rastrea
            var cntStatistic7 = new Counter(CounterType.ReportsPagesPrinted);
            cntStatistic7.Total = cntStatistic7.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.4", this.PrinterDevice);
            Statistic.AddCounter(this.PrinterDevice, cntStatistic7);

            //Impromir Impressurde - Cópia
            var cntStatistic8 = new Counter(CounterType.PrintCopy);
            cntStatistic8.Total = cntStatistic8.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.5", this.PrinterDevice);
            Statistic.AddCounter(this.PrinterDevice, cntStatistic8);

            //Dobras
            var cntStatistic9 = new Counter(CounterType.PrintFolds);
            cntStatistic9.Total = cntStatistic9.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.6", this.PrinterDevice);
            Statistic.AddCounter(this.PrinterDevice, cntStatistic9);

            //Outros Mandrinais
            var cntStatistic10 = new Counter(CounterType.LittlePrint);
            cntStatistic10.Total = cntStatistic10.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.7", this.PrinterDevice);
            Statistic.AddCounter(this.PrinterDevice, cntStatistic10);

            //Impressão Prnscr
            var cntStatistic11 = new Counter(CounterType.PrnscrPrint);
            cntStatistic11.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.8", this.PrinterDevice);
            // The two reads are added, so 40 and 15 give a Total of 55, and Mono is then copied
            // from that sum.
            cntStatistic11.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.9", this.PrinterDevice);
            cntStatistic11.Mono = cntStatistic11.Total;
            Statistic.AddCounter(this.PrinterDevice, cntStatistic11);

            //Outros Prnscr+copi
            var cntStatistic12 = new Counter(CounterType.OthersPrnscrCopy);
            // Index 10 alone feeds this counter, and Mono is copied from Total afterwards.
            cntStatistic12.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.10", this.PrinterDevice);
            cntStatistic12.Mono = cntStatistic12.Total;
            Statistic.AddCounter(this.PrinterDevice, cntStatistic12);
        }
    }
}
