/*
 * Reads the device's general meter over SNMP into one MeterTotal counter and hands it to
 * Statistic.AddCounter. For a device that is not colour, the same figure is also copied into Mono.
 * Supply loading only forwards to the base class.
 */
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics;
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.OkidataModels
{
    /// <summary>
    /// Reports only the meter total; supplies come unchanged from the base class.
    /// </summary>
    public class Z001 : OkidataStatistics
    {
        public Z001(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override void LoadCountersList()
        {
            // Meter Total
            Counter c = new Counter(CounterType.MeterTotal);
            c.Total = SnmpHelper.GetResponseInt32(OidGeneral , printerDevice);
            // ES30 (Mono) ES40, ES30 Color
            if(!printerDevice.IsColor)
            {
                // On colour devices Mono and Color keep whatever the Counter constructor sets, so
                // only Total carries the reading.
                c.Mono = c.Total;
            }
            Statistic.AddCounter(printerDevice , c);
        }
        #region Supplies
        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
        }
        #endregion
    }
}
