using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KyoceraModels
{
    /// <summary>
    /// Counter reader for the FS-C5200DN. Its Print counter comes from the mono/colour pair, while
    /// the per-function counters use the 6/7/8 columns.
    /// </summary>
    public class KyoceraFSC5200DN: KyoceraStatistics
    {
        public KyoceraFSC5200DN(PrinterDevice printerDevice)
        {
            // bx must be set before any read, because every SNMP query and AddCounter call below
            // uses it as the target device.
            bx = printerDevice;
            AgentSDK.Log.Debug($"Reading => {bx.Manufacturer}, {bx.Model}, {bx.IpAddressResolved}");
        }

        public override void LoadCountersList()
        {
            /*********** General **********/
            Counter counter = new(CounterType.Counter)
            {
                Total = SnmpHelper
                    .GetResponseInt32(OidGeneral, bx)
            };
            Statistic.AddCounter(bx, counter);

            //**************** FUNÇÕES totais, coloridas e monocromáticas **********
            
            counter = new Counter(CounterType.Print)
            {
                Mono  = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.2.1.1.3.1.1", bx),
                Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.2.1.1.3.1.2", bx)
            };
            // Print total is derived as the sum of the two reads, e.g. 800 mono + 200 colour gives
            // 1000. Nothing here catches a failed read.
            counter.Total = counter.Mono + counter.Color;
            Statistic.AddCounter(bx, counter);

            //***************** FUNÇÕES  **********
            //Pritn total
            counter = new Counter(CounterType.PrintTotal)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.1", bx),
                Mono  = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.1", bx),
                Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.1", bx),                
            };
            // The fallback fills Mono only for non-colour devices where both split columns read
            // zero. Colour devices keep the zeros as reported.
            if (!PrinterDevice.IsColor && counter.Mono == 0 && counter.Color == 0)
                counter.Mono = counter.Total;
            Statistic.AddCounter(bx, counter);

            //Copy
            counter = new Counter(CounterType.Copy)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.2", bx),
                Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.2", bx),
                Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.2", bx)
            };
            // The other functions take Total, Mono and Color exactly as read, with no fallback.
            Statistic.AddCounter(bx, counter);

            //FaxSend  //FaxRecv
            counter = new Counter(CounterType.Fax)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.3", bx),
                Mono  = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.3", bx),
                Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.3", bx)
            };            
            Statistic.AddCounter(bx, counter);

            //Scan
            counter = new Counter(CounterType.Scan)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.4", bx),
                Mono  = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.4", bx),
                Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.4", bx)
            };            
            Statistic.AddCounter(bx, counter);

            // Other
            counter = new Counter(CounterType.Other)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.5", bx),
                Mono  = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.5", bx),
                Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.5", bx)
            };            
            Statistic.AddCounter(bx, counter);

            // FW Mode
            counter = new Counter(CounterType.FWMode)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.6", bx),
                Mono  = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.6", bx),
                Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.6", bx)
            };            
            Statistic.AddCounter(bx, counter);
            
            // ScrAdf
            counter = new Counter(CounterType.ScrAdf)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.7", bx),
                Mono  = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.7", bx),
                Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.7", bx)
            };
            Statistic.AddCounter(bx, counter);

            // ScrFw
            counter = new Counter(CounterType.ScrFw)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.8", bx)
            };
            // ScrFw merges indexes 8 and 9 in each of the three columns into one counter.
            counter.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.9", bx);

            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.8", bx);
            counter.Mono += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.9", bx);

            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.8", bx);
            counter.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.9", bx);
            Statistic.AddCounter(bx, counter);
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            // This loop must follow the base call, since it fills part numbers only on supplies
            // that the base loader created.
            foreach (Supply item in bx.SuppliesList)
            {
                // A description holding "tk" in any case becomes the part number, and only when
                // the part number is null or empty.
                if (item.Description.ToLower().Contains("tk") && string.IsNullOrEmpty(item.PartNumber))
                {
                    item.PartNumber = item.Description;
                }
            }
            
        }
    }
}
