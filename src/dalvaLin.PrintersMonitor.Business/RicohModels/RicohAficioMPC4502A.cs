/*
 * Reads statistics for a Ricoh color model. It reads every counter directly from Ricoh-specific
 * SNMP OIDs and extends the firmware string with two more values. Each counter is built, filled
 * and passed to Statistic.AddCounter in turn. A counter where only a total and a mono value are
 * read has its color part derived by subtraction. A counter read as separate color and mono values
 * has its total derived by addition.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using static dalvaLin.PrintersMonitor.Business.SnmpHelpers.SnmpHelper;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels
{
    public class RicohAficioMPC4502A : RicohStatistics
    {
        public RicohAficioMPC4502A(PrinterDevice printerDevice)
        {
            _device = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {_device.Manufacturer}, {_device.Model}, {_device.IpAddressResolved}");
        }

        public override string GetFirmwareVersion()
        {
            // The base firmware string and two extra SNMP values are joined with "¬". There is no
            // try block, so a failed read throws out of this method.
            return base.GetFirmwareVersion() + "¬" + GetResponse(
                ".1.3.6.1.4.1.367.3.2.1.2.20.1.2.1.1.2",
                 _device).ToString() + "¬" + GetResponse(
                ".1.3.6.1.2.1.43.15.1.1.6.1.6",
                 _device).ToString();
        }

        public override void LoadCountersList()
        {
            Counter counter = new Counter(CounterType.A4_Size_Equivalent_Prints);
            // OidGeneral comes from the base class. The color share is derived as Total minus
            // Mono, so a total of 1000 and a mono count of 700 give 300 color.
            counter.Total = GetResponseInt32(OidGeneral, _device);
            counter.Mono = GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.22", _device);
            counter.Color = counter.Total - counter.Mono;
            Statistic.AddCounter(_device, counter);

            counter = new Counter(CounterType.PrintJobs);
            counter.Color = GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.19", _device);
            counter.Mono = GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.20", _device);
            // Print jobs, copies and scans read color and mono separately and add them, so 40
            // color and 60 mono give a total of 100.
            counter.Total = counter.Mono + counter.Color;
            Statistic.AddCounter(_device, counter);

            counter = new Counter(CounterType.Copies);
            counter.Color = GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.17", _device);
            counter.Mono = GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.18", _device);
            counter.Total = counter.Mono + counter.Color;
            Statistic.AddCounter(_device, counter);

            counter = new Counter(CounterType.Monochrome);
            counter.Total = GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.6", _device);
            counter.Mono = GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.7", _device);
            // This counter also derives Color as Total minus Mono, in the same way as the
            // A4-equivalent counter.
            counter.Color = counter.Total - counter.Mono;
            Statistic.AddCounter(_device, counter);

            counter = new Counter(CounterType.Duplex);
            // Duplex, fax transmission and ADF duplex scan counters have only a Total; their Mono
            // and Color are not set here.
            counter.Total = GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.47", _device);
            Statistic.AddCounter(_device, counter);

            counter = new Counter(CounterType.Scans);
            counter.Color = GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.74", _device);
            counter.Mono = GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.75", _device);
            counter.Total = counter.Mono + counter.Color;
            Statistic.AddCounter(_device, counter);

            counter = new Counter(CounterType.FaxTransmissions);
            counter.Total = GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.46", _device);
            Statistic.AddCounter(_device, counter);

            counter = new Counter(CounterType.ScannerAdfDuplex);
            counter.Total = GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.23", _device);
            Statistic.AddCounter(_device, counter);
        }
    }
}
