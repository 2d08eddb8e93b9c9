/*
 * Reads one device's page counters over SNMP and records each one as a typed Counter through
 * Statistic.AddCounter, aimed at the device that the constructor stores. The constructor must run
 * first, because LoadCountersList queries that stored device. Each counter block builds a fresh
 * Counter, fills it from one or two OID reads and adds it before the next block reassigns the
 * variable. Apart from the two-part print split, every function counter copies Total into Mono, so
 * all function pages count as monochrome. Supplies come straight from the base statistics class
 * with no changes.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KyoceraModels
{
    public class KyoceraFSC5015N: KyoceraStatistics
    {
        public KyoceraFSC5015N(PrinterDevice printerDevice)
        {
            // printerDevice must be set before any read, because every SNMP query and AddCounter call below
            // uses it as the target device.
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// Adds counters in a fixed order: the general counter, the print split, then one counter
        /// for each function index 1 to 7 and 9 under the 6.1 branch. Index 8 is never read, which
        /// matches the note below that marks it blank.
        /// </summary>
        public override void LoadCountersList()
        {
            /*********** General **********/
            Counter counter = new(CounterType.Counter)
            {
                Total = SnmpHelper
                    .GetResponseInt32(OidGeneral, printerDevice)
            };
            // The general counter carries only Total; Mono and Color keep whatever the Counter
            // constructor gives them.
            Statistic.AddCounter(printerDevice, counter);

            //***************** FUNÇÕES totais, coloridas e monocromáticas **********            
            
            counter = new Counter(CounterType.Print)
            {
                Mono = SnmpHelper
                .GetResponseInt32(".1.3.6.1.4.1.1347.42.2.2.1.1.3.1.1", printerDevice),

                Color = SnmpHelper
                .GetResponseInt32(".1.3.6.1.4.1.1347.42.2.2.1.1.3.1.2", printerDevice),
            };
            // Total is computed here, not read from the device: with Mono 1200 and Color 300 the
            // Print counter records 1500.
            counter.Total = counter.Mono + counter.Color;
            Statistic.AddCounter(printerDevice, counter);

            /***************** FUNÇÕES  **********
             * Father: 1.3.6.1.4.1.1347.42.2.1.1.1.     
             * 6.1.1 = _totalPrintPages;
             * 6.1.2 = _totalCopyPages;
             * 6.1.3 = _totalFaxPages;
             * 6.1.4 = _totalScanPages;
             * 6.1.5 = _totalOtherPages;
             * 6.1.6 = _totalFwMode;
             * 6.1.7 = _totalSrcAdf;
             * 6.1.8 = blank
             * 6.1.9 = totalSrcFw;
            */
            //Print Total
            counter = new Counter(CounterType.PrintTotal)
            {
                Total = SnmpHelper.GetResponseInt32 (".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.1", printerDevice)
            };
            counter.Mono = counter.Total; // o modelo n tem desinição de página so cor logo tudo é preto e branco 
            Statistic.AddCounter(printerDevice, counter);

            // Copy
            counter = new Counter(CounterType.Copy)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.2", printerDevice)
            };
            // The same Total-to-Mono copy follows every function read below, so each of these
            // counters shows Mono equal to Total and leaves Color untouched.
            counter.Mono = counter.Total;
            Statistic.AddCounter(printerDevice, counter);

            // //FaxSend  //FaxRecv
            counter = new Counter(CounterType.Fax)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.3", printerDevice)
            };
            counter.Mono = counter.Total;
            Statistic.AddCounter(printerDevice, counter);

            // //Scan
            counter = new Counter(CounterType.Scan)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.4", printerDevice)
            };
            counter.Mono = counter.Total;
            Statistic.AddCounter(printerDevice, counter);

            // // Other
            counter = new Counter(CounterType.Other)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.5", printerDevice)
            };
            counter.Mono = counter.Total;
            Statistic.AddCounter(printerDevice, counter);

            // FW Mode
            counter = new Counter(CounterType.FWMode)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.6", printerDevice)
            };
            counter.Mono = counter.Total;
            Statistic.AddCounter(printerDevice, counter);
            
            // ScrAdf
            counter = new Counter(CounterType.ScrAdf)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.7", printerDevice)
            };
            counter.Mono = counter.Total;
            Statistic.AddCounter(printerDevice, counter);

            // ScrFw
            counter = new Counter(CounterType.ScrFw)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.9", printerDevice)
            };
            // Only index 9 is read here, so the ScrFw counter holds a single reading and not a sum
            // with index 8.
            counter.Mono = counter.Total;
            Statistic.AddCounter(printerDevice, counter);
        }

        public override void LoadSuppliesList()
        {
            // This override only delegates, so this model has no part-number patching of its
            // supplies.
            base.LoadSuppliesList();
        }
    }
}
