/*
 * Reads two counters for one printer over SNMP and registers each through Statistic.AddCounter: a
 * Copy1 total from the base class's general OID and a Copy_Black counter from fixed row 1.
 */
using JalvaTec.Core.Net.Protocols.SNMP.SnmpV3;
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels
{
    public class XeroxPhaser6280dn : XeroxStatistics
    {
        /// <summary>
        /// Device is set before logging because the debug message reads its Manufacturer, Model and
        /// IpAddressResolved.
        /// </summary>
        public XeroxPhaser6280dn(PrinterDevice printerDevice)
        {
            Device = printerDevice;
            AgentSDK.Log.Debug(string.Format("Reading => {0}, {1}, {2}", this.Device.Manufacturer, this.Device.Model, this.Device.IpAddressResolved));
        }
        public override void LoadCountersList()
        {
            Counter CounterGeneral = new Counter(CounterType.Copy1);
            CounterGeneral.Total = SnmpHelper.GetResponseInt32(OidGeneral, Device);
            Statistic.AddCounter(Device, CounterGeneral);

            // Mono and Color are read from separate OIDs, and Total is their sum, e.g. 700 and 300
            // give 1000.
            var Counter_Execpos = new Counter(CounterType.Copy_Black);
            Counter_Execpos.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.7", Device); //Todas as impressões de mono digital
            Counter_Execpos.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.29", Device); //Todas as impressões de color digital
            Counter_Execpos.Total = Counter_Execpos.Mono + Counter_Execpos.Color;
            Statistic.AddCounter(Device, Counter_Execpos);
        }
    }
}
