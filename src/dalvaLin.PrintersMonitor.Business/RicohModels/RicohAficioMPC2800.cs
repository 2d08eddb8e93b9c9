/*
 * Builds counters from RicohDefaultModel and adds a CopiedPagesFromUIScript total. It then
 * replaces every Printed counter with one whose color and mono come from vendor rows and whose
 * total is their sum. Firmware is the system string alone, and all capability flags are set to
 * true without querying the device.
 */
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System.Linq;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels
{
    public class RicohAficioMPC2800 : RicohStatistics
    {
        public RicohAficioMPC2800(dalvaLin.Monitor.Business.PrinterDevice printerDevice)
        {
            PrinterDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {PrinterDevice.Manufacturer}, {PrinterDevice.Model}, {PrinterDevice.IpAddressResolved}");
        }

        public override string GetFirmwareVersion()
        {
            // Only the system string is returned, with none of the '¬' joining used by the other
            // models.
            return SnmpHelper.GetResponse(".1.3.6.1.4.1.367.3.2.1.1.1.2.0", PrinterDevice).ToString();
        }

        public override void GetIsColor()
        {
            PrinterDevice.IsColor = true;
        }

        public override void GetIsCopier()
        {
            PrinterDevice.IsCopier = true;
        }

        public override void GetIsDuplex()
        {
            PrinterDevice.IsDuplex = true;
        }

        public override void GetIsFax()
        {
            PrinterDevice.IsFax = true;
        }

        public override void GetIsScan()
        {
            PrinterDevice.IsScan = true;
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
        }

        public override void LoadCountersList()
        {
            new RicohDefaultModel(PrinterDevice).LoadCountersList();

            Counter counter = new Counter(CounterType.CopiedPagesFromUIScript){ Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.23", PrinterDevice)};
            Statistic.AddCounter(PrinterDevice, counter);

            // ToList takes a snapshot, so items can be removed from CountersList during the loop.
            // Every Printed counter is removed, not just the first.
            foreach (Counter c in PrinterDevice.CountersList.ToList())
            {
                if (c.Type.Equals(CounterType.Printed))
                {
                    PrinterDevice.CountersList.Remove(c);
                }
            }

            // The new Printed counter sums its two reads, so color 200 and mono 800 give Total
            // 1000.
            counter = new Counter(CounterType.Printed);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.17", PrinterDevice);
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.18", PrinterDevice);
            counter.Total = counter.Color + counter.Mono;
            Statistic.AddCounter(PrinterDevice, counter);
        }
    }
}
