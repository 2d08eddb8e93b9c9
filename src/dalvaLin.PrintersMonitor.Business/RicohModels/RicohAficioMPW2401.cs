/*
 * Reads statistics for a Ricoh monochrome wide-format model that also copies, faxes and scans.
 * Counters start from the plotter engine, then fax and scan counters are added through
 * RicohDefaultHelper counter codes. Finally the A4-equivalent counter is forced to the general
 * SNMP total with Mono set to 0. Supplies come from the base reader, and waste toner is then
 * marked as having no colorant.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels
{
    public class RicohAficioMPW2401 : RicohStatistics
    {
        public RicohAficioMPW2401(PrinterDevice printerDevice)
        {
            _device = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {_device.Manufacturer}, {_device.Model}, {_device.IpAddressResolved}");
        }

        public override void GetIsCopier()
        {
            _device.IsCopier = true;
        }

        public override void GetIsDuplex()
        {
            _device.IsDuplex = false;
        }

        public override void GetIsColor()
        {
            _device.IsColor = false;
        }

        public override void GetIsFax()
        {
            _device.IsFax = true;
        }

        public override void GetIsScan()
        {
            _device.IsScan = true;
        }

        public override string GetFirmwareVersion()
        {
            try
            {
                // The base firmware string and one extra SNMP value are joined with "¬".
                return base.GetFirmwareVersion() + "¬" + SnmpHelper.GetResponse(
                ".1.3.6.1.4.1.367.3.2.1.1.1.2.0",
                _device).ToString();
            }
            catch
            {
                // Any failure, including one inside the base call, makes the whole firmware string
                // empty.
                return System.String.Empty;
            }
        }

        public override void LoadCountersList()
        {
            // The plotter engine fills _device.CountersList first; the code below then adds to it
            // or changes it.
            new RicohPlotter(_device).LoadCountersList();

            RicohDefaultHelper helper = new RicohDefaultHelper(_device);

            Counter counter = new Counter(CounterType.Fax);
            counter.Mono = helper.GetCounter(871);
            counter.Color = helper.GetCounter(870);
            // Fax and scan totals are the sum of the two helper codes read for each, so 5 mono and
            // 0 color give a total of 5.
            counter.Total = counter.Mono + counter.Color;
            Statistic.AddCounter(_device, counter);

            counter = new Counter(CounterType.Scans);
            counter.Mono = helper.GetCounter(874);
            counter.Color = helper.GetCounter(873);
            counter.Total = counter.Mono + counter.Color;
            Statistic.AddCounter(_device, counter);

            // This value replaces whatever the plotter engine stored for the A4-equivalent
            // counter.
            int copierJobs = SnmpHelper.GetResponseInt32(OidGeneral, _device);
            // If the engine already created an A4-equivalent counter, every matching counter gets
            // this Total and a Mono of 0, and its Color is left as it was. If not, a new counter
            // is added with the same values.
            if (_device.CountersList.Exists(counter => counter.Type == CounterType.A4_Size_Equivalent_Prints))
            {
                foreach (var c in _device.CountersList)
                {
                    if (c.Type == CounterType.A4_Size_Equivalent_Prints)
                    {
                        c.Total = copierJobs;
                        c.Mono = 0;
                    }
                }
            }
            else
            {
                counter = new Counter(CounterType.A4_Size_Equivalent_Prints);
                counter.Total = copierJobs;
                counter.Mono = 0;
                Statistic.AddCounter(_device, counter);
            }
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
            foreach (var supply in _device.SuppliesList)
            {
                if (supply.Type == SupplyType.WasteToner)
                {
                    // Waste toner is not tied to a colorant, so its colorant value from the base
                    // reader is replaced with "NoApply".
                    supply.ColorantValue = "NoApply";
                }
            }
        }
    }
}
