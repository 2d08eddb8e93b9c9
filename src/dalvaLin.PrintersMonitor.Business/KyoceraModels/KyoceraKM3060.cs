/*
 * Polls a Kyocera KM3060 over SNMP and registers the replies as Counter objects with Statistic,
 * all against the printerDevice held in the base class. The constructor stores that device, and
 * LoadCountersList then reads four totals, calls the inherited GetSpecificScans, and reads one
 * Bandeja counter per row index from 1 to 10. It then folds rows 11 and 12 into a single
 * OtrosTamaños counter. Each value comes from its own GetResponseInt32 call, so printerDevice has
 * to be set before LoadCountersList runs. Supplies are left entirely to KyoceraStatistics.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KyoceraModels
{
   public class KyoceraKM3060 :  KyoceraStatistics 
   
    {
        /// <summary>
        /// Stores the device that every SNMP query in this class targets, so printerDevice must be set before
        /// LoadCountersList runs.
        /// </summary>
        public KyoceraKM3060(PrinterDevice printerDevice) 
        {
            this.printerDevice = printerDevice;

            // The log line is written at construction, before LoadCountersList sends any request,
            // and reads Manufacturer, Model and IpAddressResolved from the device just stored.
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        } 

        /// <summary>
        /// Each counter group starts from a new Counter assigned to the same local variable.
        /// Assignments made after an AddCounter call therefore change only the next counter, never
        /// one already handed to Statistic. Counters are registered in the order they are built
        /// below.
        /// </summary>
        public override void LoadCountersList()
        {
            Counter counter = new Counter(CounterType.Total);

            // OidGeneral is inherited from the base class. The overall total uses that shared OID,
            // while every other query in this method uses a literal OID.
            counter.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);

            // For the four totals Mono is a copy of Total and Color is never assigned here, so
            // these counters carry no mono/colour split of their own.
            counter.Mono = counter.Total;
            Statistic.AddCounter(printerDevice, counter);

            //Digitalizaciones
            counter = new Counter(CounterType.TotalScan);

            // The three total OIDs differ only in their last arc: .2 is read for TotalScan, .1 for
            // TotalCopy and .4 for TotalPrint.
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.2", printerDevice);

            counter.Mono = counter.Total;
            Statistic.AddCounter(printerDevice, counter);

            //Copias
            counter = new Counter(CounterType.TotalCopy);

            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.1", printerDevice);

            counter.Mono = counter.Total;
            Statistic.AddCounter(printerDevice, counter);

            //Impresiones
            counter = new Counter(CounterType.TotalPrint);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.4", printerDevice);
          
            counter.Mono = counter.Total;
            Statistic.AddCounter(printerDevice, counter);


            // The inherited call runs after the four totals are registered and before any row
            // counter is built, so anything it adds to Statistic lands between those two groups.
            GetSpecificScans();

            //Fotocopias - Monocromo
            //Fotocopias Nivel 1
            counter = new Counter(CounterType.Bandeja1);
            // Row layout used from here on: column .6 feeds Total, column .7 feeds Mono and column
            // .8 feeds Color. The final arc is the row index, 1 for Bandeja1 up to 10 for
            // Bandeja10.
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.1", printerDevice);

            counter.Mono = counter.Total;
            // Mono ends up holding the column .7 reading for the row, read independently of the
            // column .6 Total.
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.1", printerDevice);
            //Fotocopias Nivel 2
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.1", printerDevice);

            // Each row becomes its own counter; nothing is summed across rows until OtrosTamaños.
            Statistic.AddCounter(printerDevice, counter);


            counter = new Counter(CounterType.Bandeja2);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.2", printerDevice);

            counter.Mono = counter.Total;
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.2", printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.2", printerDevice);

            Statistic.AddCounter(printerDevice, counter);


            counter = new Counter(CounterType.Bandeja3);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.3", printerDevice);

            counter.Mono = counter.Total;
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.3", printerDevice); ;
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.3", printerDevice);

            Statistic.AddCounter(printerDevice, counter);


            counter = new Counter(CounterType.Bandeja4);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.4", printerDevice);

            counter.Mono = counter.Total;
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.4", printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.4", printerDevice);

            Statistic.AddCounter(printerDevice, counter);


            counter = new Counter(CounterType.Bandeja05);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.5", printerDevice);

            counter.Mono = counter.Total;
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.5", printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.5", printerDevice);

            Statistic.AddCounter(printerDevice, counter);


            counter = new Counter(CounterType.Bandeja06);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.6", printerDevice);

            counter.Mono = counter.Total;
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.6", printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.6", printerDevice);

            Statistic.AddCounter(printerDevice, counter);

            //**NUEVA BANDEJA**//
            counter = new Counter(CounterType.Bandeja07);
            // Rows 7 to 10 repeat the same three-column pattern; only the CounterType and the last
            // arc change.
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.7", printerDevice);

            counter.Mono = counter.Total;
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.7", printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.7", printerDevice);

            Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(CounterType.Bandeja08);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.8", printerDevice);

            counter.Mono = counter.Total;
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.8", printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.8", printerDevice);

            Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(CounterType.Bandeja09);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.9", printerDevice);

            counter.Mono = counter.Total;
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.9", printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.9", printerDevice);

            Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(CounterType.Bandeja10);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.10", printerDevice);

            counter.Mono = counter.Total;
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.10", printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.10", printerDevice);

            Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(CounterType.OtrosTamaños);
            // Rows 11 and 12 are summed in each column. With Total 40 and 5, Mono 30 and 4, and
            // Color 10 and 1, the counter ends with Total 45, Mono 34 and Color 11.
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.11", printerDevice);
            counter.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.12", printerDevice);
            counter.Mono = counter.Total;
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.11", printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.11", printerDevice);
            // The += lines must stay after the plain assignments for row 11. If they were moved
            // above, those assignments would overwrite the row 12 part.
            counter.Mono += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.12", printerDevice);
            counter.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.12", printerDevice);

            Statistic.AddCounter(printerDevice, counter);
        }

        public override void LoadSuppliesList()
        {



  
            // No model-specific supply reading is done; the base implementation handles it all.
            base.LoadSuppliesList();

        }

    }
}
