/*
 * Polls a Kyocera KM3530 over SNMP and registers the replies as Counter objects with Statistic for
 * the stored printerDevice. LoadCountersList first reads six totals: overall, copy, scan, fax,
 * fax-sent and network scan. It then probes row 11 of the column .6 table to choose between two
 * row layouts. When that probe parses as an integer, rows 1 to 10 map straight onto Bandeja1 to
 * Bandeja10, and rows 11 and 12 are summed into OtrosTamaños. Otherwise rows 1 to 7 are shifted
 * onto other Bandeja types and rows 8 and 9 are summed. As in KyoceraKM3060, the constructor must
 * set printerDevice before any query runs.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KyoceraModels
{
    public class KyoceraKM3530 : KyoceraStatistics
    {
        /// <summary>
        /// The constructor stores the device that every SNMP query in this class targets and logs
        /// its manufacturer, model and resolved address. Nothing is read from the printer at this
        /// point.
        /// </summary>
        public KyoceraKM3530(PrinterDevice printerDevice) 
        {
            this.printerDevice = printerDevice;

            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// Counters reach Statistic in the order they are built. Each group starts from a new
        /// Counter, so reusing the local variable never alters a counter already registered.
        /// </summary>
        public override void LoadCountersList()
        {
            Counter counter = new Counter(CounterType.Total);

            // Only Total is set for the overall counter. Unlike KyoceraKM3060, the value is not
            // copied into Mono.
            counter.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
          
            Statistic.AddCounter(printerDevice, counter);

            //Copias
            counter = new Counter(CounterType.TotalCopy);
            // The chained assignment lets a single SNMP query fill both Total and Mono with the
            // same value.
            counter.Total = counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.1", printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            //Digitalizaciones
            counter = new Counter(CounterType.TotalScan);
            counter.Total = counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.2", printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            //Faxes
            counter = new Counter(CounterType.TotalFaxSend);
            // This is the same one-query pattern with Mono written first. The order does not
            // matter, because both fields receive the value of the one GetResponseInt32 call.
            counter.Mono = counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.3", printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            //Lee los faxes enviados
            counter = new Counter(CounterType.TotalFaxSentOk);
            // This value comes from the .3.1.4 branch instead of .3.1.1, and only Total is
            // assigned. Mono and Color are left untouched for this counter.
            counter.Total= SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.4.1.1.1", printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(CounterType.ScanNetwork);
            // This reads index .4 of the .3.1.3 branch and, like the fax-sent counter, sets only
            // Total.
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.3.1.1.4", printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            // intValue receives the parsed number, but only the success flag of TryParse steers
            // the branch below.
            var intValue = 0;
            // The probe reads row 11 of column .6 with GetResponse, converts the reply to text and
            // tries it as an int. Text that int.TryParse accepts selects the twelve-row layout.
            // Any text it rejects selects the shorter layout in the else branch, where rows 11 and
            // 12 are never read.
            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.11", printerDevice).ToString(), out intValue))
            {
                //Fotocopias - Monocromo

                //Bandeja 01
                counter = new Counter(CounterType.Bandeja1);
                // In this layout the last arc n maps to Bandeja n. Column .6 feeds Total, column
                // .7 feeds Mono and column .8 feeds Color.
                counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.1", printerDevice);
                counter.Mono = counter.Total;
                // Mono ends up holding the column .7 reading, read independently of the column .6
                // Total.
                counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.1", printerDevice);
                counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.1", printerDevice);

                Statistic.AddCounter(printerDevice, counter);

                //Bandeja 02
                counter = new Counter(CounterType.Bandeja2);
                counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.2", printerDevice);
                counter.Mono = counter.Total;
                counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.2", printerDevice);
                counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.2", printerDevice);

                Statistic.AddCounter(printerDevice, counter);

                //Bandeja 03
                counter = new Counter(CounterType.Bandeja3);
                counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.3", printerDevice);
                counter.Mono = counter.Total;
                counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.3", printerDevice);
                counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.3", printerDevice);
                Statistic.AddCounter(printerDevice, counter);

                //Bandeja 04
                counter = new Counter(CounterType.Bandeja4);
                counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.4", printerDevice);
                counter.Mono = counter.Total;
                counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.4", printerDevice);
                counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.4", printerDevice);

                Statistic.AddCounter(printerDevice, counter);

                //Bandeja 05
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
                // Rows 7 to 10 follow the same pattern, with only the CounterType and the final
                // arc changing.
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
                // Rows 11 and 12 are summed per column. With Total 100 and 20, Mono 70 and 15, and
                // Color 30 and 5, OtrosTamaños gets Total 120, Mono 85 and Color 35.
                counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.11", printerDevice);
                counter.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.12", printerDevice);
                counter.Mono = counter.Total;
                counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.11", printerDevice);
                counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.11", printerDevice);
                // These += lines depend on the row 11 assignments above them. Putting them first
                // would let the plain assignments discard the row 12 part.
                counter.Mono += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.12", printerDevice);
                counter.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.12", printerDevice);

                // The numeric branch registers eleven counters: ten single rows plus the summed
                // OtrosTamaños.
                Statistic.AddCounter(printerDevice, counter);
            }
            else
            {
                //Fotocopias - Monocromo
                //Bandeja 03
                counter = new Counter(CounterType.Bandeja3);
                // In this layout row 1 is reported as Bandeja3, row 2 as Bandeja4, and so on.
                // Bandeja1 and Bandeja2 receive no counter in this branch. Mono is read directly
                // from column .7 without first copying Total.
                counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.1", printerDevice);
                counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.1", printerDevice);
                counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.1", printerDevice);

                Statistic.AddCounter(printerDevice, counter);

                //Bandeja 04
                counter = new Counter(CounterType.Bandeja4);
                counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.2", printerDevice);
                counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.2", printerDevice);
                counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.2", printerDevice);

                Statistic.AddCounter(printerDevice, counter);

                //Bandeja 05
                counter = new Counter(CounterType.Bandeja05);
                counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.3", printerDevice);
                counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.3", printerDevice);
                counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.3", printerDevice);

                Statistic.AddCounter(printerDevice, counter);

                //Bandeja 06
                counter = new Counter(CounterType.Bandeja06);
                counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.4", printerDevice);
                counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.4", printerDevice);
                counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.4", printerDevice);

                Statistic.AddCounter(printerDevice, counter);

                // The mapping passes over Bandeja07. Row 5 goes to Bandeja08, row 6 to Bandeja09
                // and row 7 to Bandeja10.
                counter = new Counter(CounterType.Bandeja08);
                counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.5", printerDevice);
                counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.5", printerDevice);
                counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.5", printerDevice);

                Statistic.AddCounter(printerDevice, counter);

                counter = new Counter(CounterType.Bandeja09);
                counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.6", printerDevice);
                counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.6", printerDevice);
                counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.6", printerDevice);

                Statistic.AddCounter(printerDevice, counter);

                counter = new Counter(CounterType.Bandeja10);
                counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.7", printerDevice);
                counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.7", printerDevice);
                counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.7", printerDevice);

                Statistic.AddCounter(printerDevice, counter);

                counter = new Counter(CounterType.OtrosTamaños);
                // Here OtrosTamaños sums rows 8 and 9 instead of 11 and 12. For example, Total 12
                // and 3 gives 15, Mono 9 and 2 gives 11, and Color 3 and 1 gives 4. In each column
                // the plain assignment for row 8 has to stay before the += for row 9.
                counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.8", printerDevice);
                counter.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.9", printerDevice);
                counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.8", printerDevice);
                counter.Mono += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.9", printerDevice);
                counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.8", printerDevice);
                counter.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.9", printerDevice);

                // The else branch registers eight counters, against eleven in the numeric branch.
                // Both branches follow the six totals already added before the probe.
                Statistic.AddCounter(printerDevice, counter);
            }
        }
    }
}
