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
            bx = printerDevice;
            AgentSDK.Log.Debug($"Reading => {bx.Manufacturer}, {bx.Model}, {bx.IpAddressResolved}");
        }

        public override void LoadCountersList()
        {
            // Meter Total
            Counter c = new Counter(CounterType.MeterTotal);
            c.Total = SnmpHelper.GetResponseInt32(OidGeneral , bx);
            // Mono defaults to Total so mono-only devices, which lack the .130.0 counter, still
            // report a mono figure.
            c.Mono = c.Total;
            c.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.140.0",bx);
            // El siguiente contador no se encuentra en todos los modelos, pero se deja para los que tienen color
            if (c.Color > 0)
            {
                c.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.130.0", bx);
            }

            Statistic.AddCounter(bx , c);

            c = new Counter(CounterType.PrintTotalDuplex);
            // In the .150.1 table the fourth-from-last arc picks colour (3) or mono (4) and the
            // last arc the column, e.g. .3.4 and .4.4 here.
            c.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.3.4",bx);
            c.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.4.4",bx);
            c.Total = c.Mono + c.Color;
            Statistic.AddCounter(bx , c);

            c = new Counter(CounterType.PrintTotalByFormat);
            c.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.3.3",bx);
            c.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.4.3",bx);
            c.Total = c.Mono + c.Color;
            Statistic.AddCounter(bx , c);

            // Trays use columns 2, 5, 9 and 14; the Duplex counter below sums the same column set
            // plus 3 and 4.
            c = new Counter(CounterType.PrintTray1);
            c.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.3.2",bx);
            c.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.4.2",bx);
            c.Total = c.Mono + c.Color;

             Statistic.AddCounter(bx , c);

            c = new Counter(CounterType.PrintTray5);
            c.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.3.5",bx);
            c.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.4.5",bx);            
            c.Total = c.Mono + c.Color;
             Statistic.AddCounter(bx , c);

            c = new Counter(CounterType.PrintTray9); 
            c.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.3.9",bx);
            c.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.4.9",bx);
            c.Total = c.Mono + c.Color;
            Statistic.AddCounter(bx , c);

            c = new Counter(CounterType.PrintTray14);
            c.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.3.14",bx);
            c.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.4.14",bx);
            c.Total = c.Mono + c.Color;
            Statistic.AddCounter(bx , c);

            // Duplex colour sums arc 8 and mono sums arc 10 over columns 2, 3, 4, 5, 9 and 14;
            // with six 10s each side Total is 120.
            c = new Counter(CounterType.Duplex);
            c.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.8.2",bx);
            c.Color+= SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.8.3",bx);
            c.Color+= SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.8.4",bx);
            c.Color+= SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.8.5",bx);
            c.Color+= SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.8.9",bx);
            c.Color+= SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.8.14",bx);
            c.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.10.2",bx);
            c.Mono+= SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.10.3",bx);
            c.Mono+= SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.10.4",bx);
            c.Mono+= SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.10.5",bx);
            c.Mono+= SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.10.9",bx);
            c.Mono+= SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.10.14",bx);               
            c.Total = c.Mono+c.Color;
            Statistic.AddCounter(bx , c);
        }
        #region Supplies
        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
        }
        #endregion
    }
}
