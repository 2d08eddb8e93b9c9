/*
 * Fallback Ricoh reader that registers four total-only counters over SNMP and reuses the base
 * supplies logic. On monochrome devices (IsColor false), the first three counters copy Total into
 * Mono, so a mono printer reporting 1234 gets Mono 1234. Colour devices get only Total filled.
 */
namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels
{
    using dalvaLin.Monitor.Business;
    using dalvaLin.Monitor.Business.Counters;
    using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

    public class General : RicohStatistics
    {
        public General(PrinterDevice pd)
        {
            this.PrinterDevice = pd;
        }

        public override void LoadCountersList()
        {
            var counter = new Counter(CounterType.CounterMachineTotal);
            // OidGeneral is inherited, not defined here; Ricoh2030 reads its machine total from it
            // as well.
            counter.Total = SnmpHelper.GetResponseInt32(OidGeneral, this.PrinterDevice);
            if (!this.PrinterDevice.IsColor)
                counter.Mono = counter.Total;
            Statistic.AddCounter(this.PrinterDevice, counter);

            counter = new Counter(CounterType.CounterCopiesTotal);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.3", this.PrinterDevice);
            if (!this.PrinterDevice.IsColor)
                counter.Mono = counter.Total;
            Statistic.AddCounter(this.PrinterDevice, counter);

            counter = new Counter(CounterType.CounterPrintmonochrome);  
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.5", this.PrinterDevice);
            if (!this.PrinterDevice.IsColor)
                counter.Mono = counter.Total;
            Statistic.AddCounter(this.PrinterDevice, counter);

            counter = new Counter(CounterType.CounterPrinterTotal);
            // This counter never gets Mono, even on a monochrome device, unlike the three before
            // it.
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.10", this.PrinterDevice);
            Statistic.AddCounter(this.PrinterDevice, counter);
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
        }
    }
}
