/*
 * Reads a printer's supplies and usage counters over SNMP for one PrinterDevice. LoadSuppliesList
 * runs the base supply loading and then marks some of the device's supplies by setting their
 * MaxCapacity to -2. LoadCountersList registers each Counter through Statistic.AddCounter, most of
 * them as color and mono reads summed into Total. The duplex counter is derived from the
 * TotalImpressions parts built just before it, so those two blocks must stay in that order. Every
 * counter read passes 0 as the extra argument to GetResponseInt32.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.OkidataModels
{
    public class C910 : OkidataStatistics
    {
        public C910(PrinterDevice printerDevice)
        {
            // Set before logging because the message and every later SNMP call read this device.
            _printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {_printerDevice.Manufacturer}, {_printerDevice.Model}, {_printerDevice.IpAddressResolved}");


        }
        public override void LoadSuppliesList()
        {
            // Runs first so the loop below works on whatever supplies the base method left in
            // _printerDevice.SuppliesList.
            base.LoadSuppliesList();
            foreach (Supply supply in _printerDevice.SuppliesList)
            {
                // A supply changes only if both tests pass. Any PrintCartridge keeps its
                // MaxCapacity whatever its Unit, and so does any supply whose Unit is 7.
                if (supply.Unit != 7 && supply.Type != SupplyType.PrintCartridge)
                {
                    supply.MaxCapacity = -2;
                }
            }
        }
        public override void LoadCountersList()
        {
            // Total adds the same two 150.1.x.100 OIDs that TotalImpressions reads as color and
            // mono below. They are queried separately, so the two totals come from distinct SNMP
            // requests.
            Counter counter2 = new Counter(CounterType.PagesPrintedSinceInstallation);
            counter2.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.3.100", _printerDevice, 0);
            counter2.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.4.100", _printerDevice, 0);
            Statistic.AddCounter(_printerDevice, counter2);

            // TotalImpressions
            Counter counter = new Counter(CounterType.TotalImpressions);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.3.100", _printerDevice, 0);
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.4.100", _printerDevice, 0);
            counter.Total = counter.Mono + counter.Color;
            Statistic.AddCounter(_printerDevice, counter);

            // Duplex
            counter2 = new Counter(CounterType.DuplexCounter);
            counter2.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.7.100", _printerDevice, 0);
            counter2.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.8.100", _printerDevice, 0);
            // Replaces the two summed reads with twice their shortfall from the TotalImpressions
            // color part. For example, 500 color impressions with reads of 150 and 100 give (500 -
            // 250) * 2 = 500; Mono is derived the same way.
            counter2.Color = (counter.Color - counter2.Color) * 2;
            counter2.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.9.100", _printerDevice, 0);
            counter2.Mono += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.10.100", _printerDevice, 0);
            counter2.Mono = (counter.Mono - counter2.Mono) * 2;
            counter2.Total = counter2.Mono + counter2.Color;
            Statistic.AddCounter(_printerDevice, counter2);

            // Use Counters
            counter = new Counter(CounterType.PrintCoverages);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.2.1", _printerDevice, 0);
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.4.1", _printerDevice, 0);
            counter.Total = counter.Mono + counter.Color;
            Statistic.AddCounter(_printerDevice, counter);
            // The counters from here read 170.1 OIDs ending in .1, each pairing one color read
            // with one mono read before summing.
            counter2 = new Counter(CounterType.PrintCoveragesLargeFormat);
            counter2.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.3.1", _printerDevice, 0);
            counter2.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.5.1", _printerDevice, 0);
            counter2.Total = counter2.Mono + counter2.Color;
            Statistic.AddCounter(_printerDevice, counter2);
            counter2 = new Counter(CounterType.FdcCounter);
            counter2.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.6.1", _printerDevice, 0);
            counter2.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.7.1", _printerDevice, 0);
            counter2.Total = counter2.Mono + counter2.Color;
            Statistic.AddCounter(_printerDevice, counter2);
            counter2 = new Counter(CounterType.FuserCounter);
            counter2.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.14.1", _printerDevice, 0);
            counter2.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.16.1", _printerDevice, 0);
            counter2.Total = counter2.Mono + counter2.Color;
            Statistic.AddCounter(_printerDevice, counter2);
            counter2 = new Counter(CounterType.ManualFeedCounter);
            counter2.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.15.1", _printerDevice, 0);
            counter2.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.17.1", _printerDevice, 0);
            counter2.Total = counter2.Mono + counter2.Color;
            Statistic.AddCounter(_printerDevice, counter2);
            // BeltUnitCounter and TransferUnitCounter are read in this class only, not in C831.
            counter2 = new Counter(CounterType.BeltUnitCounter);
            counter2.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.18.1", _printerDevice, 0);
            counter2.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.20.1", _printerDevice, 0);
            counter2.Total = counter2.Mono + counter2.Color;
            Statistic.AddCounter(_printerDevice, counter2);
            counter2 = new Counter(CounterType.TransferUnitCounter);
            counter2.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.19.1", _printerDevice, 0);
            counter2.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.21.1", _printerDevice, 0);
            counter2.Total = counter2.Mono + counter2.Color;
            Statistic.AddCounter(_printerDevice, counter2);

            // Cover-open, test-print and paper-jam counters each set only Total from a single
            // read.
            counter = new Counter(CounterType.CoverOpenCounter);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.22.1", _printerDevice, 0);
            Statistic.AddCounter(_printerDevice, counter);

            counter = new Counter(CounterType.TestPrintCounter);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.23.1", _printerDevice, 0);
            Statistic.AddCounter(_printerDevice, counter);

            // TotalPaperJams
            counter = new Counter(CounterType.TotalPaperJams);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.24.1", _printerDevice, 0);
            Statistic.AddCounter(_printerDevice, counter);

        }


    }



}
