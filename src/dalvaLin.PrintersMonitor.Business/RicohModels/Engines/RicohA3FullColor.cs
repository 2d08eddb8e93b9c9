/*
 * Looks up one named counter on a Ricoh device by scanning a label column over SNMP, then reads
 * the value at the matching index. It adds that value to Statistic as an ABC2303 counter. The
 * device stored by the constructor drives every read, and supplies use the inherited
 * LoadSuppliesList because this class does not override it.
 */
using System;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using dalvaLin.Monitor.Business.Counters;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels.Engines
{

    public class RicohA3FullColor : RicohStatistics
    {

        public RicohA3FullColor(Monitor.Business.PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug("Engine: Ricoh 1 requested from printer => " + printerDevice.Model + " with ip => " + printerDevice.IpAddressResolved);
        }

        public override void LoadCountersList()
        {
            string basic = ".1.3.6.1.4.1.367.3.2.1.2.19.5.1.5.";
            string value = ".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.";
            // Indices 0 to 199 are tried, so a device without the label costs up to 200 label
            // reads and adds no counter.
            for (int i = 0; i < 200; i++)
            {
                // The comparison lowercases the label first, so any letter case on the device
                // matches the lowercase phrase.
                if (SnmpHelper.GetResponse(basic + i.ToString(), printerDevice).ToString().ToLower().Contains("total prints: full color a3"))
                {                   
                    Counter cpt2303 = new Counter(CounterType.ABC2303);
                    // The value is read at the same index as the matched label, for example label
                    // index 37 reads the value at index 37.
                    cpt2303.Total = SnmpHelper.GetResponseInt32(value + i.ToString(), printerDevice);
                    Statistic.AddCounter(printerDevice, cpt2303);
                    // Stopping at the first match means only one counter is added, even if the
                    // label appears again at a later index.
                    break;
                }
            }
        }
    }
}
