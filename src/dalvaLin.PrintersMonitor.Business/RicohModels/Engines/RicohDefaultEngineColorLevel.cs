/*
 * Extends the RicohDefaultEngine counter set with three more counters, reading all values through
 * one RicohDefaultHelper and registering each with Statistic.AddCounter. The flow is the same as
 * in that engine: build the helper, which walks the device's counter table, then query counters by
 * type ID and derive any missing Total or Mono values. Last, for a device not flagged as color, it
 * sets Mono to Total on every counter in printerDevice.CountersList except the two scan send
 * counters.
 */
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels.Engines
{
    public class RicohDefaultEngineColorLevel : RicohStatistics
    {
        
        public RicohDefaultEngineColorLevel(PrinterDevice printerDevice) 
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug("Engine: Ricoh 5 requested from printer => " + this.printerDevice.Model + " with ip => " + this.printerDevice.IpAddressResolved);
        }

        public override void LoadCountersList()
        {
            // One helper per call, so the SNMP walk in its constructor happens once per
            // LoadCountersList; unknown IDs give 0.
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
            // Derived total: Mono 120 plus Color 30 gives Total 150.
            counter3.Total = counter3.Mono + counter3.Color;
            Statistic.AddCounter(printerDevice, counter3);

            var counter13 = new Counter(CounterType.SentFaxTotal);
            // The chained assignment puts the fax value in both Total and Mono.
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

            var counter23 = new Counter(CounterType.SentCopyColorA3D);
            // IDs 854 to 856 each fill one counter whose Color is copied from Total; Mono is not
            // set by this code.
            counter23.Total = helper.GetCounter(854);
            counter23.Color = counter23.Total;
            Statistic.AddCounter(printerDevice, counter23);

            var counter24 = new Counter(CounterType.SentCopyColorA4D);
            counter24.Total = helper.GetCounter(855);
            counter24.Color = counter24.Total;
            Statistic.AddCounter(printerDevice, counter24);

            var counter25 = new Counter(CounterType.SentCopyColorB4D);
            counter25.Total = helper.GetCounter(856);
            counter25.Color = counter25.Total;
            Statistic.AddCounter(printerDevice, counter25);

            var counter5 = new Counter(CounterType.PageSiteCountLarge);
            counter5.Total = helper.GetCounter(700);
            counter5.Color = helper.GetCounter(610);
            // Total 500 and Color 180 give Mono 320; the check below clears Mono and Color when
            // the subtraction goes negative, keeping Total.
            counter5.Mono = counter5.Total - counter5.Color;
            if (counter5.Mono < 0) {
                counter5.Mono = 0; // sanity
                counter5.Color = 0;
            }
            Statistic.AddCounter(printerDevice, counter5);

            var counter12 = new Counter(CounterType.DuplexPrintPages);
            counter12.Total = helper.GetCounter(701);
            Statistic.AddCounter(printerDevice, counter12);


            // Runs last, over whatever printerDevice.CountersList holds at that point. On a mono
            // device it also overwrites Mono on the three counters from IDs 854 to 856 with their
            // Total, while Color keeps its copied value.
            if (printerDevice.IsColor == false)
            {
                foreach (var contador in printerDevice.CountersList)
                {
                    // Scan send counters keep their own Mono and Color split, since their Total
                    // was built from those two values.
                    if (!contador.Type.Equals(CounterType.scan_send_total))
                    {
                        if(!contador.Type.Equals(CounterType.scan_send_color))
                        {
                            contador.Mono = contador.Total;
                        }
                    }   
                }
            }

        }





    }
}
