/*
 * Reads the same counter set with the same derivations as RicohDefaultColor, through
 * RicohDefaultHelper and Statistic.AddCounter. A final pass then rewrites counters when the device
 * is not flagged as color. That pass walks printerDevice.CountersList, so it changes every counter
 * present in that list when it runs, not only those built here, and it leaves both scan send
 * counters untouched.
 */
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels.Engines
{
    public class RicohDefaultEngine : RicohStatistics
    {
        
        public RicohDefaultEngine(PrinterDevice printerDevice) 
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug("Engine: Ricoh 3 requested from printer => " + this.printerDevice.Model + " with ip => " + this.printerDevice.IpAddressResolved);
        }

        public override void LoadCountersList()
        {
            // The helper constructor walks the device's counter table once, so each GetCounter
            // below is a map lookup plus a single SNMP get; IDs absent from that walk return 0.
            var helper = new RicohDefaultHelper(printerDevice);

            var counter20 = new Counter(CounterType.PageSiteCountTotal);
            counter20.Total = helper.GetCounter(10);
            counter20.Mono = helper.GetCounter(609);
            counter20.Color = helper.GetCounter(608);
            Statistic.AddCounter(printerDevice, counter20);

            var counter1 = new Counter(CounterType.SentCopyTotal);
            counter1.Total = helper.GetCounter(400);
            counter1.Mono = helper.GetCounter(607);
            counter1.Color = helper.GetCounter(606);
            Statistic.AddCounter(printerDevice, counter1);

            var counter2 = new Counter(CounterType.SentCopyBlack);
            counter2.Total = helper.GetCounter(200);
            counter2.Mono = helper.GetCounter(605);
            counter2.Color = helper.GetCounter(604);
            Statistic.AddCounter(printerDevice, counter2);

            var counter3 = new Counter(CounterType.SentCopyColor);
            counter3.Mono = helper.GetCounter(300);
            counter3.Color = helper.GetCounter(361);
            // Total is Mono plus Color, e.g. 120 + 30 = 150.
            counter3.Total = counter3.Mono + counter3.Color;
            Statistic.AddCounter(printerDevice, counter3);

            var counter13 = new Counter(CounterType.SentFaxTotal);
            // Both Total and Mono receive the fax value; Color stays unset.
            counter13.Total = counter13.Mono = helper.GetCounter(872);
            Statistic.AddCounter(printerDevice, counter13);

            var counter110 = new Counter(CounterType.scan_send_total);
            counter110.Mono = helper.GetCounter(871);
            counter110.Color = helper.GetCounter(870);
            counter110.Total = counter110.Mono + counter110.Color;
            Statistic.AddCounter(printerDevice, counter110);

            var counter4 = new Counter(CounterType.scan_send_color);
            counter4.Mono = helper.GetCounter(874);
            counter4.Color = helper.GetCounter(873);
            counter4.Total = counter4.Mono + counter4.Color;
            Statistic.AddCounter(printerDevice, counter4);

            var counter5 = new Counter(CounterType.PageSiteCountLarge);
            counter5.Total = helper.GetCounter(700);
            counter5.Color = helper.GetCounter(610);
            // Example: Total 500 and Color 180 leave Mono 320; if Color is larger, the next block
            // zeroes Mono and Color and keeps Total.
            counter5.Mono = counter5.Total - counter5.Color;
            if (counter5.Mono < 0) {
                counter5.Mono = 0; // sanity
                counter5.Color = 0;
            }
            Statistic.AddCounter(printerDevice, counter5);

            var counter12 = new Counter(CounterType.DuplexPrintPages);
            counter12.Total = helper.GetCounter(701);
            Statistic.AddCounter(printerDevice, counter12);

            // Must run after every AddCounter call so the pass sees all counters in
            // printerDevice.CountersList; on a mono device Mono then equals Total.
            if (printerDevice.IsColor == false)
            {
                foreach (var contador in printerDevice.CountersList)
                {
                    // The two scan send counters are skipped so their separately read Mono and
                    // Color split survives. For every other counter Mono is overwritten with
                    // Total, e.g. Total 900 with Mono 700 becomes Mono 900, and Color is left as
                    // read.
                    if (!contador.Type.Equals(CounterType.scan_send_total))
                    {
                        if (!contador.Type.Equals(CounterType.scan_send_color))
                        {
                            contador.Mono = contador.Total;
                        }
                    }
                }
            }
        }





    }
}
