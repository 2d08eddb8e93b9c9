/*
 * Reads this model's usage counters over SNMP and records each one on the device through
 * Statistic.AddCounter. The constructor must store the device first, because every read in
 * LoadCountersList queries it. All OIDs use fixed subunits 1, 102, 103 and 104 of the
 * 253.8.53.13.2.1.6 table, with nothing discovered at run time. Where a mono and colour pair is
 * read, Total is their sum.
 */
using JalvaTec.Core.Net.Protocols.SNMP.SnmpV3;
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels
{
    /// <summary>
    /// Counter-only variant; its supplies come from the base class.
    /// </summary>
    public class XeroxPhaser6180MFP_D : XeroxStatistics
    {
        /// <summary>
        /// Device is assigned before the log call because the message reads Manufacturer, Model and
        /// IpAddressResolved from it.
        /// </summary>
        public XeroxPhaser6180MFP_D(PrinterDevice printerDevice)
        {
            Device = printerDevice;
            AgentSDK.Log.Debug(string.Format("Reading => {0}, {1}, {2}", this.Device.Manufacturer, this.Device.Model, this.Device.IpAddressResolved));
        }
        public override void LoadCountersList()
        {
            // Copy1 holds only the base class's general counter as its Total, with no mono or
            // colour split.
            Counter CounterGeneral = new Counter(CounterType.Copy1);
            CounterGeneral.Total = SnmpHelper.GetResponseInt32(OidGeneral, Device);
            Statistic.AddCounter(Device, CounterGeneral);

            // Mono comes from column 7 and colour from column 29 on subunit 1; for example, 800
            // mono and 200 colour give a Total of 1000.
            var Counter_Execpos = new Counter(CounterType.Copy_Black);
            Counter_Execpos.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.7", Device);

            Counter_Execpos.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.29", Device); //Todas as impressões de color digital
            Counter_Execpos.Total = Counter_Execpos.Mono + Counter_Execpos.Color;
            Statistic.AddCounter(Device, Counter_Execpos);

            // The print pair is read from subunit 103 rather than 1.
            var Counter_Imp = new Counter(CounterType.Print_Black);
            Counter_Imp.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.103.20.3", Device); //Todas as impressões de mono digital
            Counter_Imp.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.103.20.25", Device); //Todas as impressões de color digital
            Counter_Imp.Total = Counter_Imp.Mono + Counter_Imp.Color;

            Statistic.AddCounter(Device, Counter_Imp);

            // Print_Total and the following Total are single readings from subunit 104, columns 13
            // and 14, with no mono or colour split.
            var Counter_Digz = new Counter(CounterType.Print_Total);
            Counter_Digz.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.104.20.13", Device);
            Statistic.AddCounter(Device, Counter_Digz);

            var Counter_Total = new Counter(CounterType.Total);
            // This total uses column 6 of the table, like other models.
            Counter_Total.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.104.20.14", Device);
            Statistic.AddCounter(Device, Counter_Total);

            // Column 11 and 12 readings on subunit 102 are summed into a Print_Color counter.
            var Counter_Digz2 = new Counter(CounterType.Print_Color); //Total Fax Impressões.
            Counter_Digz2.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.102.20.11", Device);
            Counter_Digz2.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.102.20.12", Device);
            Statistic.AddCounter(Device, Counter_Digz2);
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
        }
    }
}
