/*
 * Reads one Ricoh device's usage counters over SNMP and hands each one to Statistic as a
 * RicohStatistics engine. The constructor stores the device in the inherited printerDevice field,
 * which every read in LoadCountersList uses, so the object must be built before counters are
 * loaded. Each counter is created, filled from one or two reads, completed by subtraction, and
 * then added before the next one starts. Supplies are loaded exactly as the base class does.
 */
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using dalvaLin.Monitor.Business.Counters;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels.Engines
{
    public class CounterType23 : RicohStatistics
    {

        public CounterType23(Monitor.Business.PrinterDevice printerDevice)
        {
            // The inherited field must be set here because every SNMP read in LoadCountersList
            // takes it as the target device.
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug("Engine: Ricoh 33 requested from printer => " + printerDevice.Model + " with ip => " + printerDevice.IpAddressResolved);
            
        }

        public override void LoadCountersList()
        {

            Counter cpt20 = new Counter(CounterType.Total);
            cpt20.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
            cpt20.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.3", printerDevice);
            // Colour is derived rather than read: Total 5000 and Mono 3200 give Color 1800.
            // Nothing clamps the result, so a Mono reading above Total gives a negative colour
            // count.
            cpt20.Color = cpt20.Total - cpt20.Mono;
            Statistic.AddCounter(printerDevice, cpt20);

            Counter cpt1 = new Counter(CounterType.PagesCount);
            cpt1.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.2", printerDevice);
            cpt1.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.12", printerDevice);
            cpt1.Color = cpt1.Total - cpt1.Mono;
            Statistic.AddCounter(printerDevice, cpt1);

            Counter cpt5 = new Counter(CounterType.Fax);
            cpt5.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.28", printerDevice);
            cpt5.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.15", printerDevice);
            // This is the reverse of the counters above: the colour part is read and mono is
            // derived, so Total 300 and Color 20 give Mono 280.
            cpt5.Mono = cpt5.Total - cpt5.Color;
            Statistic.AddCounter(printerDevice, cpt5);

            Counter cpt12 = new Counter(CounterType.Scanned);
            // Only Total is filled for scans; Mono and Color keep whatever the Counter constructor
            // leaves.
            cpt12.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.29", printerDevice);
            Statistic.AddCounter(printerDevice, cpt12);
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
        }

    }
}
