/*
 * Extends the base counters with a CopiedPagesFromUIScript total, and zeroes Mono and Color on
 * every Copy_Mono counter while keeping its Total. All capability overrides set their flag to true
 * without querying the device.
 */
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels
{
    public class RicohAficioMPC2050 : RicohStatistics
    {
        public RicohAficioMPC2050(dalvaLin.Monitor.Business.PrinterDevice printerDevice)
        {
            PrinterDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {PrinterDevice.Manufacturer}, {PrinterDevice.Model}, {PrinterDevice.IpAddressResolved}");

        }

        public override void LoadCountersList()
        {
            base.LoadCountersList();
            // Only Total is read for this counter.
            Counter c = new Counter(CounterType.CopiedPagesFromUIScript);
            c.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.23", PrinterDevice);
            Statistic.AddCounter(PrinterDevice, c);

            foreach (Counter item in PrinterDevice.CountersList)
            {
                // Total is kept, so a Copy_Mono counter with Total 800 ends with Mono 0, Color 0
                // and Total 800.
                if (item.Type == CounterType.Copy_Mono)
                {
                    item.Mono = 0;
                    item.Color = 0;
                }
            }


        }

        /// <summary>
        /// The flags are fixed for this model rather than read from the device.
        /// </summary>
        public override void GetIsCopier()
        {
            PrinterDevice.IsCopier = true;
        }

        public override void GetIsDuplex()
        {
            PrinterDevice.IsDuplex = true;
        }

        public override void GetIsColor()
        {
            PrinterDevice.IsColor = true;
        }

        public override void GetIsFax()
        {
            PrinterDevice.IsFax = true;
        }

        public override void GetIsScan()
        {
            PrinterDevice.IsScan = true;
        }
    }
}
