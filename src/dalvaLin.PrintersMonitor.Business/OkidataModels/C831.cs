/*
 * Reads a printer's firmware string and usage counters over SNMP for one PrinterDevice and
 * registers each counter through Statistic.AddCounter. The constructor stores the device in the
 * inherited _printerDevice field, and every later SNMP call is addressed to it, so it must be set
 * before GetFirmwareVersion or LoadCountersList runs. LoadCountersList builds most Counters from
 * color and mono reads and sets Total to their sum. The two duplex counters are instead derived
 * from the parts of a counter built earlier in the method, so the order of those blocks matters.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.OkidataModels
{
    internal class C831 : OkidataStatistics
    {
        public C831(PrinterDevice printerDevice)
        {
            // Assigned before the log line because the message reads the manufacturer, model and
            // resolved address from this device.
            _printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {_printerDevice.Manufacturer}, {_printerDevice.Model}, {_printerDevice.IpAddressResolved}");

        }

        public override string GetFirmwareVersion()
        {
            // The response object is turned into text with ToString, so the firmware string is
            // whatever string form the helper's result gives.
            return SnmpHelper.GetResponse(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.51.1.3.2", _printerDevice).ToString();
        }

        public override void LoadCountersList()
        {
            // Color sums two reads and Mono sums two others; the same four OIDs are read again
            // near the end as the parts of PrintCoverages and PrintCoveragesLargeFormat.
            Counter counter = new Counter(CounterType.TotalImpressions);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.2.3", _printerDevice);
            counter.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.3.3", _printerDevice);
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.4.3", _printerDevice);
            counter.Mono += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.5.3", _printerDevice);
            counter.Total = counter.Mono + counter.Color;

            Statistic.AddCounter(_printerDevice, counter);

            Counter counter2 = new Counter(CounterType.PagesPrintedSinceInstallation);
            // Uses the same sum as the TotalImpressions Total, taken from its parts rather than
            // from new SNMP reads.
            counter2.Total = counter.Mono + counter.Color;
            Statistic.AddCounter(_printerDevice, counter2);

            // Attach Duplex
            counter2 = new Counter(CounterType.DuplexCounter);
            counter2.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.7.100", _printerDevice, 0);
            counter2.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.8.100", _printerDevice, 0);
            // Replaces the summed reads with twice their shortfall from the TotalImpressions color
            // part. For example, 1000 color impressions and reads of 400 and 200 give (1000 - 600)
            // * 2 = 800; Mono below follows the same steps.
            counter2.Color = (counter.Color - counter2.Color) * 2;
            counter2.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.9.100", _printerDevice, 0);
            counter2.Mono += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.10.100", _printerDevice, 0);
            counter2.Mono = (counter.Mono - counter2.Mono) * 2;
            counter2.Total = counter2.Mono + counter2.Color;
            Statistic.AddCounter(_printerDevice, counter2);

            counter = new Counter(CounterType.PrintCoverages);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.3.3", _printerDevice, 0);
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.4.3", _printerDevice, 0);
            counter.Total = counter.Mono + counter.Color;
            counter2 = new Counter(CounterType.Duplex);
            counter2.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.7.3", _printerDevice, 0);
            counter2.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.8.3", _printerDevice, 0);
            // Uses the same doubling as DuplexCounter, but measured against the base counter above
            // instead of TotalImpressions. If the two reads add up to more than the base, the
            // result is negative.
            counter2.Color = (counter.Color - counter2.Color) * 2;
            counter2.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.9.3", _printerDevice, 0);
            counter2.Mono += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.10.3", _printerDevice, 0);
            counter2.Mono = (counter.Mono - counter2.Mono) * 2;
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

            counter2 = new Counter(CounterType.CoverOpenCounter);
            // Single-value counters set only Total from one read.
            counter2.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.22.1", _printerDevice, 0);
            Statistic.AddCounter(_printerDevice, counter2);
            counter2 = new Counter(CounterType.TestPrintCounter);
            counter2.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.23.1", _printerDevice, 0);
            Statistic.AddCounter(_printerDevice, counter2);
            counter2 = new Counter(CounterType.TotalPaperJams);
            counter2.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.24.1", _printerDevice, 0);
            Statistic.AddCounter(_printerDevice, counter2);
            // This is the PrintCoverages counter that gets registered. Its parts repeat the first
            // color and mono reads behind TotalImpressions.
            counter2 = new Counter(CounterType.PrintCoverages);
            counter2.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.2.3", _printerDevice, 0);
            counter2.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.4.3", _printerDevice, 0);
            counter2.Total = counter2.Mono + counter2.Color;
            Statistic.AddCounter(_printerDevice, counter2);
            counter2 = new Counter(CounterType.PrintCoveragesLargeFormat);
            counter2.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.3.3", _printerDevice, 0);
            counter2.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.5.3", _printerDevice, 0);
            counter2.Total = counter2.Mono + counter2.Color;
            Statistic.AddCounter(_printerDevice, counter2);
        }



    }

}
