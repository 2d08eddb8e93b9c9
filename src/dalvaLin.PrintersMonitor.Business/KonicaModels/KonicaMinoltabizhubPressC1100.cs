/*
 * Builds the counter list directly over SNMP instead of through an engine, reading each value and
 * adding it as its own counter. Whether the copy counters also get a Mono value depends on
 * printerDevice.IsColor. That flag therefore has to be set before this method runs.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KonicaModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KonicaModels
{
    public class KonicaMinoltabizhubPressC1100 : KonicaStatistics
    {
        public KonicaMinoltabizhubPressC1100(PrinterDevice printerDevice) : base()
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override void LoadCountersList()
        {
            //Impressoes
            Counter Total = new Counter((CounterType)20);
            // OidGeneral is inherited from the base class.
            Total.Total = SnmpHelper.GetResponseInt32(OidGeneral, this.printerDevice);
            Statistic.AddCounter(this.printerDevice, Total);

            //Copias
            Counter Copy = new Counter((CounterType)10);
            Copy.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.1.2.0", this.printerDevice);
            // On a device flagged as color, Mono stays unset and only Total is filled.
            if (!this.printerDevice.IsColor)
            {
                Copy.Mono = Copy.Total;
            }
            Statistic.AddCounter(this.printerDevice, Copy);

            //Copias Color
            Copy = new Counter((CounterType)12);
            Copy.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.1.3.0", this.printerDevice);
            if (!this.printerDevice.IsColor)
            {
                Copy.Mono = Copy.Total;
            }
            Statistic.AddCounter(this.printerDevice, Copy);

            //Folhas Digitalizadas
            Copy = new Counter((CounterType)4);
            Copy.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.1.5.0", this.printerDevice);
            Statistic.AddCounter(this.printerDevice, Copy);

            //Paginas impressas mono
            Copy = new Counter((CounterType)1);
            Copy.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.1.2", this.printerDevice);
            Copy.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.2.2", this.printerDevice);
            // Total is the sum of the two reads. For example, 1000 mono plus 250 color gives 1250.
            Copy.Total = Copy.Mono + Copy.Color;
            Statistic.AddCounter(this.printerDevice, Copy);

            //Paginas impressas color
            Copy = new Counter((CounterType)5);
            Copy.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.1.2", this.printerDevice);
            Copy.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.2.2", this.printerDevice);
            // Uses the same summing as the type 1 counter, but reads a different column of the
            // same table.
            Copy.Total = Copy.Mono + Copy.Color;
            Statistic.AddCounter(this.printerDevice, Copy);
        }
    }
}
