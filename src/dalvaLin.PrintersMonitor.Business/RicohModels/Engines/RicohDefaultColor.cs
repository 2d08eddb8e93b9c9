/*
 * Reads a fixed set of Ricoh page counters over SNMP for one printer and registers each as a
 * Counter on that device. LoadCountersList builds a single RicohDefaultHelper, whose constructor
 * walks the device's counter table once. It then asks the helper for values by counter type ID and
 * hands each filled Counter, with the device, to Statistic.AddCounter. Some counters take Total,
 * Mono and Color straight from the device, while others derive Total as Mono plus Color or Mono as
 * Total minus Color. Unlike the two sibling engines, it never forces Mono to Total on mono
 * devices.
 */
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;


namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels.Engines
{
    public class RicohDefaultColor : RicohStatistics
    {
        
        public RicohDefaultColor(PrinterDevice printerDevice) 
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug("Engine: Ricoh 2 requested from printer => " + this.printerDevice.Model + " with ip => " + this.printerDevice.IpAddressResolved);
        }

        public override void LoadCountersList()
        {
            // Creating the helper performs the SNMP walk, so it is built once here and reused for
            // every GetCounter call below; an ID the walk did not find yields 0.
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
            // Total is derived rather than read: Mono 120 and Color 30 give Total 150.
            counter3.Total = counter3.Mono + counter3.Color;
            Statistic.AddCounter(printerDevice, counter3);

            var counter13 = new Counter(CounterType.SentFaxTotal);
            // The chained assignment gives Total and Mono the same value; Color is not set here.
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
            // Mono is the remainder after color: Total 500 and Color 180 give Mono 320.
            counter5.Mono = counter5.Total - counter5.Color;
            // If Color exceeds Total, e.g. Total 50 and Color 80 giving -30, both Mono and Color
            // are reset to 0 while Total keeps the read value.
            if (counter5.Mono < 0) {
                counter5.Mono = 0; // sanity
                counter5.Color = 0;
            }
            Statistic.AddCounter(printerDevice, counter5);

            var counter12 = new Counter(CounterType.DuplexPrintPages);
            counter12.Total = helper.GetCounter(701);
            Statistic.AddCounter(printerDevice, counter12);
            
        }





    }
}
