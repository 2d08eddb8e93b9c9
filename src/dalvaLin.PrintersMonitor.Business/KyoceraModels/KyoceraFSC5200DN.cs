/*
 * Reads one device's counters over SNMP and records each as a Counter through
 * Statistic.AddCounter, aimed at the device set in the constructor. The Print counter reads mono
 * and color from a separate table under the 2.2 subtree and adds them together for its Total. The
 * function counters read the 6.1, 7.1 and 8.1 branches of the 2.1 subtree for total, mono and
 * color at indexes 1 to 7, and ScrFw sums indexes 8 and 9. After the base supply load, any supply
 * whose description contains "tk" and that has no part number gets the description as its part
 * number.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KyoceraModels
{
    public class KyoceraFSC5200DN: KyoceraStatistics
    {
        public KyoceraFSC5200DN(PrinterDevice printerDevice)
        {
            // printerDevice must be set before any read, because every SNMP query and AddCounter call below
            // uses it as the target device.
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// Counters are added in a fixed order: general, the print split, then one per function.
        /// Each block builds a new Counter, so reassigning the variable leaves counters already
        /// added unchanged.
        /// </summary>
        public override void LoadCountersList()
        {
            /*********** General **********/
            Counter counter = new(CounterType.Counter)
            {
                Total = SnmpHelper
                    .GetResponseInt32(OidGeneral, printerDevice)
            };
            // The general counter sets only Total, which is read from OidGeneral.
            Statistic.AddCounter(printerDevice, counter);

            //**************** FUNÇÕES totais, coloridas e monocromáticas **********
            
            counter = new Counter(CounterType.Print)
            {
                Mono  = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.2.1.1.3.1.1", printerDevice),
                Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.2.1.1.3.1.2", printerDevice)
            };
            // Total is the sum of the two reads, not a device reading: Mono 2000 and Color 800
            // give 2800. It need not equal the PrintTotal value read from 6.1.1 below.
            counter.Total = counter.Mono + counter.Color;
            Statistic.AddCounter(printerDevice, counter);

            //***************** FUNÇÕES  **********
            //Pritn total
            counter = new Counter(CounterType.PrintTotal)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.1", printerDevice),
                Mono  = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.1", printerDevice),
                Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.1", printerDevice),                
            };
            // When the device is not flagged as color and both mono and color read 0, Total is
            // copied into Mono. No other function counter below gets this fallback.
            if (!PrinterDevice.IsColor && counter.Mono == 0 && counter.Color == 0)
                counter.Mono = counter.Total;
            Statistic.AddCounter(printerDevice, counter);

            //Copy
            counter = new Counter(CounterType.Copy)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.2", printerDevice),
                Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.2", printerDevice),
                Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.2", printerDevice)
            };
            Statistic.AddCounter(printerDevice, counter);

            //FaxSend  //FaxRecv
            counter = new Counter(CounterType.Fax)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.3", printerDevice),
                Mono  = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.3", printerDevice),
                Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.3", printerDevice)
            };            
            Statistic.AddCounter(printerDevice, counter);

            //Scan
            counter = new Counter(CounterType.Scan)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.4", printerDevice),
                Mono  = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.4", printerDevice),
                Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.4", printerDevice)
            };            
            Statistic.AddCounter(printerDevice, counter);

            // Other
            counter = new Counter(CounterType.Other)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.5", printerDevice),
                Mono  = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.5", printerDevice),
                Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.5", printerDevice)
            };            
            Statistic.AddCounter(printerDevice, counter);

            // FW Mode
            counter = new Counter(CounterType.FWMode)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.6", printerDevice),
                Mono  = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.6", printerDevice),
                Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.6", printerDevice)
            };            
            Statistic.AddCounter(printerDevice, counter);
            
            // ScrAdf
            counter = new Counter(CounterType.ScrAdf)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.7", printerDevice),
                Mono  = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.7", printerDevice),
                Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.7", printerDevice)
            };
            Statistic.AddCounter(printerDevice, counter);

            // ScrFw
            counter = new Counter(CounterType.ScrFw)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.8", printerDevice)
            };
            // Each branch is set from index 8 and then increased by index 9. For example, totals
            // of 40 and 10 give a ScrFw Total of 50.
            counter.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.9", printerDevice);

            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.8", printerDevice);
            counter.Mono += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.9", printerDevice);

            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.8", printerDevice);
            counter.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.9", printerDevice);
            Statistic.AddCounter(printerDevice, counter);
        }

        public override void LoadSuppliesList()
        {
            // The patching loop runs after the base load, so it sees printerDevice.SuppliesList as
            // the base step leaves it.
            base.LoadSuppliesList();

            foreach (Supply item in printerDevice.SuppliesList)
            {
                // ToLower makes "TK" in any case match. Supplies that already have a part number
                // are not touched.
                if (item.Description.ToLower().Contains("tk") && string.IsNullOrEmpty(item.PartNumber))
                {
                    item.PartNumber = item.Description;
                }
            }
            
        }
    }
}
