/*
 * Builds eight counters for one device from SNMP integer reads and passes each to
 * Statistic.AddCounter in a fixed order: the meter total first, then colour and mono pairs from
 * the vendor table. A new Counter is assigned to c only after the previous one has been added, so
 * reusing the variable never changes a counter that was already handed over. Every counter after
 * MeterTotal gets its Total as Mono plus Color rather than from a read. The constructor stores the
 * device in the inherited printerDevice field, which every read and AddCounter call uses.
 */
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics;
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.OkidataModels
{
    /// <summary>
    /// Reads meter, duplex, format, tray and duplex-by-tray counters from the vendor .150 table.
    /// </summary>
    public class Z005 : OkidataStatistics
    {
        public Z005(PrinterDevice printerDevice)
        {
            // This assignment must happen before LoadCountersList runs, because every SNMP read
            // and every AddCounter call in this class takes the device from printerDevice.
            this.printerDevice = printerDevice;
            // The log line comes after the assignment because it reads the device's fields through
            // this.printerDevice.
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override void LoadCountersList()
        {
            // Meter Total
            Counter c = new Counter(CounterType.MeterTotal);
            // OidGeneral is inherited. Its reading stays as Total and is not recomputed from Mono
            // and Color, unlike every later counter in this method.
            c.Total = SnmpHelper.GetResponseInt32(OidGeneral , printerDevice);
            // Mono defaults to Total so mono-only devices, which lack the .130.0 counter, still
            // report a mono figure.
            c.Mono = c.Total;
            c.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.140.0",printerDevice);
            // El siguiente contador no se encuentra en todos los modelos, pero se deja para los que tienen color
            if (c.Color > 0)
            {
                // Color acts as the colour test. When the read is 0 or negative, Mono keeps the
                // Total, so Total 500 with Color 0 gives Mono 500. When Color is 120, Mono becomes
                // whatever .130.0 returns while Total stays the general meter, so Total need not
                // equal Mono plus Color.
                c.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.130.0", printerDevice);
            }

            Statistic.AddCounter(printerDevice , c);

            c = new Counter(CounterType.PrintTotalDuplex);
            // In the .150.1 table the fourth-from-last arc picks colour (3) or mono (4) and the
            // last arc the column, e.g. .3.4 and .4.4 here.
            c.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.3.4",printerDevice);
            c.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.4.4",printerDevice);
            // Total is the sum of the two reads, so colour 40 and mono 60 give 100.
            c.Total = c.Mono + c.Color;
            Statistic.AddCounter(printerDevice , c);

            c = new Counter(CounterType.PrintTotalByFormat);
            c.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.3.3",printerDevice);
            c.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.4.3",printerDevice);
            c.Total = c.Mono + c.Color;
            Statistic.AddCounter(printerDevice , c);

            // Trays use columns 2, 5, 9 and 14; the Duplex counter below sums the same column set
            // plus 3 and 4.
            c = new Counter(CounterType.PrintTray1);
            c.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.3.2",printerDevice);
            c.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.4.2",printerDevice);
            // Each tray counter follows the same pattern: colour from arc 3 and mono from arc 4 at
            // the tray's column, then their sum. For example, 15 and 35 give Total 50.
            c.Total = c.Mono + c.Color;

             Statistic.AddCounter(printerDevice , c);

            c = new Counter(CounterType.PrintTray5);
            c.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.3.5",printerDevice);
            c.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.4.5",printerDevice);            
            c.Total = c.Mono + c.Color;
             Statistic.AddCounter(printerDevice , c);

            c = new Counter(CounterType.PrintTray9); 
            c.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.3.9",printerDevice);
            c.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.4.9",printerDevice);
            c.Total = c.Mono + c.Color;
            Statistic.AddCounter(printerDevice , c);

            c = new Counter(CounterType.PrintTray14);
            c.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.3.14",printerDevice);
            c.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.4.14",printerDevice);
            c.Total = c.Mono + c.Color;
            Statistic.AddCounter(printerDevice , c);

            // Duplex colour sums arc 8 and mono sums arc 10 over columns 2, 3, 4, 5, 9 and 14;
            // with six 10s each side Total is 120.
            c = new Counter(CounterType.Duplex);
            c.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.8.2",printerDevice);
            c.Color+= SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.8.3",printerDevice);
            c.Color+= SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.8.4",printerDevice);
            c.Color+= SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.8.5",printerDevice);
            c.Color+= SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.8.9",printerDevice);
            c.Color+= SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.8.14",printerDevice);
            c.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.10.2",printerDevice);
            c.Mono+= SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.10.3",printerDevice);
            c.Mono+= SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.10.4",printerDevice);
            c.Mono+= SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.10.5",printerDevice);
            c.Mono+= SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.10.9",printerDevice);
            c.Mono+= SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.10.14",printerDevice);               
            // The sum covers twelve reads in all, six per side. With the earlier tray and format
            // counters, each column's duplex figure is counted here once.
            c.Total = c.Mono+c.Color;
            Statistic.AddCounter(printerDevice , c);
        }
        #region Supplies
        public override void LoadSuppliesList()
        {
            // The override adds nothing, so supplies for this model are exactly what the
            // OkidataStatistics load produces.
            base.LoadSuppliesList();
        }
        #endregion
    }
}
