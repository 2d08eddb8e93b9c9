/*
 * Reads a colour multifunction model whose capability flags are fixed constants. Its general
 * counters come from a default engine, and its three scan counters are read by number through a
 * helper. Supplies are left exactly as the base class loads them.
 */
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.Monitor.Business;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels
{
    public class RicohSPC361SFNw : RicohStatistics
    {
        public RicohSPC361SFNw(PrinterDevice printerDevice)
        {
            printer = printerDevice;
            AgentSDK.Log.Debug($"Reading => {printer.Manufacturer}, {printer.Model}, {printer.IpAddressResolved}");
        }

        public override void GetIsCopier()
        {
            printer.IsCopier = true;
        }

        public override void GetIsFax()
        {
            printer.IsFax = true;
        }

        public override void GetIsColor()
        {
            printer.IsColor = true;
        }

        public override void GetIsDuplex()
        {
            printer.IsDuplex = true;
        }

        public override void GetIsScan()
        {
            printer.IsScan = true;
        }

        public override string GetFirmwareVersion()
        {
            // This SNMP read is not guarded, so a failure propagates to the caller.
            return SnmpHelper.GetResponse(".1.3.6.1.4.1.367.3.2.1.1.1.2.0", printer).ToString();
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
        }

        public override void LoadCountersList()
        {
            // The default engine fills the standard counters here instead of
            // base.LoadCountersList.
            new RicohDefaultEngine(printer).LoadCountersList();

            RicohDefaultHelper helper = new RicohDefaultHelper(printer);

            Counter counter = new Counter(CounterType.ColorScan);

            // For each scan counter, Color is copied from Total and Mono is never set, so a report
            // of Color equal to Total is expected here.
            counter.Total = helper.GetCounter(854);
            counter.Color = counter.Total;

            Statistic.AddCounter(printer, counter);

            counter = new Counter(CounterType.MonochromaticScan);

            counter.Total = helper.GetCounter(855);
            counter.Color = counter.Total;

            Statistic.AddCounter(printer, counter);

            counter = new Counter(CounterType.EletronicScan);

            counter.Total = helper.GetCounter(856);
            counter.Color = counter.Total;

            Statistic.AddCounter(printer, counter);
        }
    }
}
